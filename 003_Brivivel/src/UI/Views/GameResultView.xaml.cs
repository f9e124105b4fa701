using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AudioLibrary;
using Common;
using Brivivel.Setting;
using Brivivel.Services;
using Brivivel.UI.ViewManagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.Controls;
using Brivivel.Utilities;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.Event;
using Model.Event.Enum;
using Model.PlayerData;

namespace Brivivel.UI.Views
{
    /// <summary>
    /// ゲームの試合結果の表示を行うクラスです。
    /// </summary>
    /// <seealso cref="ContentView" />
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class GameResultView : ContentView, IView, IDisposable
    {
        #region プロパティ
        /// <summary>
        /// 対象となる試合のゲームデータを取得または設定します。
        /// </summary>
        /// <value>
        /// 対象となる試合のゲームデータ。
        /// </value>
        private GameData GameData { get; set; } = null!;

        /// <summary>
        /// 現在のモードを取得または設定します。
        /// </summary>
        /// <value>
        /// 現在のモード。
        /// </value>
        private ModeKind CurrentMode { get; set; }

        /// <summary>
        /// ユーザーチームのモードか否かを判定します。
        /// </summary>
        /// <value>
        ///   <c>true</c> ユーザーチームのモードの場合。
        ///   <c>false</c> 対戦相手のモードの場合。
        /// </value>
        private bool IsUserTeamMode =>
               CurrentMode == ModeKind.UserTeamFielder
            || CurrentMode == ModeKind.UserTeamPitcher
            || CurrentMode == ModeKind.Score;

        /// <summary>
        /// 投手のモードか否かを判定します。
        /// </summary>
        /// <value>
        ///   <c>true</c> 投手のモードの場合。
        ///   <c>false</c> 野手のモードの場合。
        /// </value>
        private bool IsPitcherMode =>
               CurrentMode == ModeKind.UserTeamPitcher
            || CurrentMode == ModeKind.ComTeamPitcher;
        #endregion

        #region コンストラクタ
#if false // repeat of the constructor in GameResultView.BattingTemplate.xaml.cs, which also sets up the batting list template
        /// <summary>
        /// <see cref="GameResultView"/>クラスの新しいインスタンスを生成します。
        /// </summary>
        public GameResultView()
        {
            InitializeComponent();
        }
#endif

        /// <summary>
        /// リソースの解放をします。
        /// </summary>
        public void Dispose()
        {
            // ItemsSource is set to null so the grid no longer references the game members.
            this.GameData = null!;
            this._FielderGrid.ItemsSource = null!;
        }
        #endregion

        #region IView の実装
        /// <summary>
        /// 終了デリゲートイベント。
        /// </summary>
        public event CloseViewDelegate Close = null!;
        /// <summary>
        /// 終了デリゲートイベント。
        /// </summary>
        public event AsyncCloseViewDelegate CloseAsync = null!;

        /// <summary>
        /// ビューの種類を取得します。
        /// </summary>
        /// <returns>ビューの種類。</returns>
        public ViewType GetViewType => ViewType.GameResultView;
        #endregion

        /// <summary>
        /// ビューを終了します。
        /// </summary>
        /// <param name="result">結果。</param>
        /// <returns>終了処理の<see cref="Task"/>。</returns>
        private async Task CloseView(bool result = true)
        {
            this.IsVisible = false;
            // Close always receives true. Only the async handlers get the result argument.
            this.Close?.Invoke(true);
            if (this.CloseAsync != null)
            {
                // Handlers are called one by one from the invocation list and awaited together,
                // because invoking an async multicast delegate directly would return only the last
                // handler's task.
                await Task.WhenAll(
                    this.CloseAsync.GetInvocationList().
                    OfType<AsyncCloseViewDelegate>().
                    Select(async x => await x(result)));
            }
        }

        /// <summary>
        /// 初期化処理。
        /// </summary>
        /// <param name="gameData">ゲームデータ。</param>
        public void Initialize(GameData gameData)
        {
            this.GameData = gameData;
            var gameCountInfo = string.Empty;

            // 何年目かの情報の設定
            if (EVManager.Instance.IsScenarioMode)
            {
                // The season prefix is added only in scenario mode.
                gameCountInfo = $"{EVManager.Instance.SeasonCount}年目 ";
            }
            this._CupInfo.Text = gameCountInfo + EVManager.Instance.CurrentCupOrUserKoshienInfo;
            if (EVManager.Instance.IsScenarioMode && EVManager.Instance.IsEasyMode)
            {
                this._CupInfo.Text += "(EasyMode)";
            }

            // 現在のチーム状態の情報の設定
            this._StatusLabel.IsVisible = false;

            // データ送信を行う旨の設定
            this._NeedSendingSaveData = false;

            // 勝利・敗北・引き分けの表記
            if (gameData.IsEnd)
            {
                if (gameData.ExistUserTeam)
                {
                    // A draw leaves the current BGM untouched. Only a win can turn on the
                    // send-data prompt.
                    if (this.GameData.RunScoreDeltaForUser > 0)
                    {
                        SoundManager.PlayBGM(SoundBGMKind.FanFare);
                        this._WinOrLoseText.Text = "勝利";
                        this.SetNeedSendingSaveData();
                    }
                    else if (this.GameData.RunScoreDeltaForUser < 0)
                    {
                        SoundManager.PlayBGM(SoundBGMKind.Defeat);
                        this._WinOrLoseText.Text = "敗北";
                    }
                    else
                    {
                        this._WinOrLoseText.Text = "引き分け";
                    }

                    // The team status line appears only from the second season on, and only for
                    // games with a user team.
                    if (EVManager.Instance.SeasonCount >= 2)
                    {
                        this._StatusLabel.IsVisible = true;
                        var teamData = EVManager.Instance.TeamSetting;
                        var battingResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Batting_);
                        var runResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Run_);
                        var defenseResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Defense_);
                        var wisdomResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Wisdom_);
                        var pitchingResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Pitching_);
                        var benchResult = AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Bench_);
                        var hittingResult = battingResult + runResult + defenseResult + wisdomResult + pitchingResult + benchResult;
                        // "なし" stands in when there is no such player.
                        var episodeInfo = EVManager.Instance.EpisodePlayerInHigherGrade?.SpecialAbilityString ?? "なし";
                        var evCreationInfo = EVManager.Instance.AllGPlayerInHigherGrade?.Player.CreationTypeString ?? "なし";
                        _StatusLabel.Text = $"[チームデータ] 総合力:{AbilityValueHelper.ConvertAbilityValueToAlphabet(teamData.Total_)}　打走守智投層:{hittingResult}　評判:{EVManager.Instance.SchoolGradeString}　育成方針:{EVManager.Instance.TrainingPolicyKind}　エピソード選手:{episodeInfo}　オールG:{evCreationInfo}";
                    }
                }
                else
                {
                    // With no user team, a positive delta means the top team leads. Either winner
                    // gets the fanfare, and a draw plays no BGM.
                    if (this.GameData.RunScoreDelta > 0)
                    {
                        SoundManager.PlayBGM(SoundBGMKind.FanFare);
                        this._WinOrLoseText.Text = "先行勝利";
                    }
                    else if (this.GameData.RunScoreDelta < 0)
                    {
                        SoundManager.PlayBGM(SoundBGMKind.FanFare);
                        this._WinOrLoseText.Text = "後攻勝利";
                    }
                    else
                    {
                        this._WinOrLoseText.Text = "引き分け";
                    }
                }
            }
            else
            {
                this._WinOrLoseText.Text = string.Empty;
            }

            // チーム名の表記
            if (gameData.ExistUserTeam)
            {
                this._UserTeamName.Text = this.GameData.UserTeamSetting.Name;
                this._ComTeamName.Text = this.GameData.ComTeamSetting.Name;
                this._UserScore.Text = this.GameData.UserTeamRunScore.ToString();
                this._ComScore.Text = this.GameData.ComTeamRunScore.ToString();
            }
            else
            {
                this._UserTeamName.Text = this.GameData.TopTeamSetting.Name;
                this._ComTeamName.Text = this.GameData.BottomTeamSetting.Name;
                this._UserScore.Text = this.GameData.TopTeamRunScore.ToString();
                this._ComScore.Text = this.GameData.BottomTeamRunScore.ToString();
            }

            // スコアボードの初期化と表示項目のクリア
            this._ScoreBoard1.Initialize(this.GameData);
            this._ScoreBoard1.Update(this.GameData, false);
            // The second board is shown only once the game has gone past inning 10.
            if (this.GameData.CurrentInning <= 10)
            {
                this._ScoreBoard2.IsVisible = false;
            }
            else
            {
                this._ScoreBoard2.IsVisible = true;
                this._ScoreBoard2.Initialize(this.GameData);
                this._ScoreBoard2.Update(this.GameData);
            }

            // The collections are created once and then reused. Dispose nulls the fielder source,
            // and this check recreates it on the next Initialize.
            if (this._PitcherGrid.ItemsSource == null)
            {
                this._PitcherGrid.ItemsSource = new ObservableCollection<GameMember>();
            }

            if (this._FielderGrid.ItemsSource == null)
            {
                this._FielderGrid.ItemsSource = new ObservableCollection<GameMember>();
            }

            this.ChangeMode(ModeKind.Score);
            this.IsVisible = true;
        }

        /// <summary>
        /// 保存データ送信の要否を管理するための変数。
        /// </summary>
        private bool _NeedSendingSaveData;

        /// <summary>
        /// 野手及び投手グリッドに設定したTeamSettingの値(キャッシュ)を保持する、本クラスのインスタンス変数。
        /// </summary>
        private TeamSetting? _TeamSettingForFielderGrid;
        private TeamSetting? _TeamSettingForPitcherGrid;

        public void ClearCacheData()
        {
            _TeamSettingForFielderGrid = null;
            _TeamSettingForPitcherGrid = null;
        }

        /// <summary>
        /// 試合終了の処理をします。
        /// </summary>
        /// <param name="sender">イベント元。</param>
        /// <param name="e">イベント引数。</param>
        private async Task OKButton_Click(object sender, EventArgs e)
        {
            // While this flag is set, the button only shows the send dialog. Either choice clears
            // the flag, so the next press goes on to record the result.
            if (this._NeedSendingSaveData)
            {
                this.SendSaveData();
                return;
            }

            // An unfinished game closes without touching season data, the result list or saves.
            if (!this.GameData.IsEnd)
            {
                await this.CloseView();
                return;
            }


            // The grids rebuild only when the cached TeamSetting reference changes. Clearing it
            // before results are applied lets the next game refill them even if the same instance
            // comes back.
            this.ClearCacheData();

            // ユーザチーム有りの場合はEVManagerにデータ送信
            // ユーザチーム無しの場合はUserKoshienSettingにデータ送信
            if (this.GameData.ExistUserTeam)
            {
                var winningInning = 0;
                // A win by 10 or more runs before the 9th inning records the inning it ended in.
                // For example, a 12-run lead in inning 7 passes 7, and any other outcome passes 0.
                if (this.GameData.RunScoreDeltaForUser >= Model.Constants.CalledGameRun &&
                    this.GameData.CurrentInning < Model.Constants.LastInning)
                {
                    winningInning = this.GameData.CurrentInning;
                }

                var win = this.GameData.RunScoreDeltaForUser > 0 ? "○" :
                    (this.GameData.RunScoreDeltaForUser < 0 ? "×" : "△");
                var result = $"{EVManager.Instance.SchoolGradeString} {EVManager.Instance.SeasonCount}年目 " +
                    $"総合:{EVManager.Instance.TeamSetting.Total:F1} " +
                    $"{EVManager.Instance.CurrentCupStatus} {win} " +
                    $"{this.GameData.UserTeamRunScore} - {this.GameData.ComTeamRunScore} " +
                    $"{this.GameData.ComTeamSetting.Name}";

                EVManager.Instance.GameResultList.Add(result);
                // The history is capped at 300 entries, and the oldest is dropped first.
                if (EVManager.Instance.GameResultList.Count > 300)
                {
                    EVManager.Instance.GameResultList.RemoveAt(0);
                }

                // A lineup under nine members is only logged with the current stack trace.
                // Recording still goes ahead.
                if (EVManager.Instance.TeamSetting.CurrentGameMembers.Count < 9)
                {
                    var stackTrace = Environment.StackTrace;
                    FirebaseService.Instance.WriteInfoLog($"スキップバグ：{stackTrace}");
                }

                // This always holds inside this branch.
                Common.Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");

                var schoolGradeKind = this.GameData.ComTeamSetting.SchoolGradeKindByTotal;
                var teamNumber = this.GameData.ComTeamSetting.TeamNumber;

                if (this.GameData.RunScoreDeltaForUser > 0)
                {
                    EVManager.Instance.ApplyGameResult(GameResultKind.Win, schoolGradeKind, teamNumber,
                        winningInning, this.GameData.ComTeamRunScore);
                    // PlayedSeveralYears is set and saved once, on a win after at least one
                    // Koshien appearance, and never cleared here.
                    if (EVManager.Instance.SumKoshienCount > 0 &&
                        !SystemSetting.Instance.PlayedSeveralYears)
                    {
                        SystemSetting.Instance.PlayedSeveralYears = true;
                        SaveManager.SaveSystemSetting();
                    }

                }
                else if (this.GameData.RunScoreDeltaForUser < 0)
                {
                    EVManager.Instance.ApplyGameResult(GameResultKind.Lose, schoolGradeKind, teamNumber);
                }
                else
                {
                    EVManager.Instance.ApplyGameResult(GameResultKind.Draw, schoolGradeKind, teamNumber);
                }

                if (this.GameData.IsTutorialGame)
                {
                    // The tutorial flag is saved to system settings separately from the EV
                    // auto-save that follows.
                    SystemSetting.Instance.PlayedTutorialGame = true;
                    SaveManager.SaveSystemSetting();
                }
                SaveManager.AutoSaveEVManager();
            }
            else
            {
                // A draw between two non-user teams is not reported to UserKoshienSetting.
                if (this.GameData.RunScoreDelta != 0)
                {
                    EVManager.Instance.UserKoshienSetting.ApplyGameResult(this.GameData.RunScoreDelta > 0);
                }
            }

            await CloseView();
        }

        /// <summary>
        /// 戻るボタン押下時の処理をします。
        /// </summary>
        /// <param name="sender">イベント元。</param>
        /// <param name="e">イベント引数。</param>
        private async Task BackButton_Click(object? sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope("BackButton_Click"))
            {
                await scope.ShowIndicator();

                // The wrap-around assumes ModeKind values run contiguously from 0, with
                // ComTeamPitcher the highest.
                var index = (int)this.CurrentMode;
                index--;
                if (index < 0)
                {
                    index = (int)ModeKind.ComTeamPitcher;
                }
                var modeKind = (ModeKind)index;
                this.ChangeMode(modeKind);
            }
        }

        /// <summary>
        /// 次へボタン押下時の処理をします。
        /// </summary>
        /// <param name="sender">イベント元。</param>
        /// <param name="e">イベント引数。</param>
        private async Task NextButton_Click(object sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope("NextButton_Click"))
            {
                await scope.ShowIndicator();

                // Same wrap rule as going back: stepping past ComTeamPitcher returns to value 0.
                var index = (int)this.CurrentMode;
                index++;
                if (index > (int)ModeKind.ComTeamPitcher)
                {
                    index = 0;
                }
                var modeKind = (ModeKind)index;
                this.ChangeMode(modeKind);
            }
        }

        /// <summary>
        /// 例外が発生する場合があるため、tryで囲います。
        /// </summary>
        /// <param name="modeKind">モード種別。</param>
        private void ChangeMode(ModeKind modeKind)
        {
            try
            {
                this.ChangeModeInternal(modeKind);
            }
            catch (Exception)
            {
                // Recovery re-runs Initialize, which ends by switching to Score mode. That path
                // touches only _ScoreGroup, so the retry does not re-enter grid code. It also
                // replays the result BGM and re-evaluates the send flag.
                this.Initialize(this.GameData);
            }
        }

        /// <summary>
        /// 画面のモードを切り替えます。
        /// </summary>
        /// <param name="modeKind">モード種別。</param>
        private void ChangeModeInternal(ModeKind modeKind)
        {
            this.CurrentMode = modeKind;

            // Score mode shows the score group and leaves the grids and cached team settings as
            // they are.
            if (this.CurrentMode == ModeKind.Score)
            {
                this._ScoreGroup.IsVisible = true;
                return;
            }
            this._ScoreGroup.IsVisible = false;

            var teamSetting = this.GetCurrentTeamSetting();

            if (this.IsPitcherMode)
            {
                this._ModeName.Text = "投手成績";
                // The comparison is by reference. The shared collection is cleared and refilled
                // only when the shown team changes, so paging back and forth keeps existing rows.
                if (this._TeamSettingForPitcherGrid != teamSetting)
                {
                    this._TeamSettingForPitcherGrid = teamSetting;
                    var obs = this._PitcherGrid.ItemsSource as ObservableCollection<GameMember>;
                    obs?.Clear();
                    foreach (var gameMember in teamSetting.CurrentPitchedMembers)
                    {
                        obs?.Add(gameMember);
                    }
                }

                this._PitcherGrid.IsVisible = true;
            }
            else
            {
                this._ModeName.Text = "野手成績";
                if (this._TeamSettingForFielderGrid != teamSetting)
                {
                    this._TeamSettingForFielderGrid = teamSetting;
                    var obs = this._FielderGrid.ItemsSource as ObservableCollection<GameMember>;
                    obs?.Clear();
                    foreach (var gameMember in teamSetting.CurrentPlayedMembers)
                    {
                        // The order column: the batting slot, which a member who left kept from TeamSetting.ChangeMember.
                        var order = teamSetting.CurrentPlayingMembers.IndexOf(gameMember);
                        if (order >= 0)
                        {
                            gameMember.OrderNumber = order + 1;
                        }

                        obs?.Add(gameMember);
                    }
                }

                // Fielder mode only hides the pitcher grid. The fielder grid's visibility is not
                // changed here.
                this._PitcherGrid.IsVisible = false;
            }
        }

        /// <summary>
        /// 現在のチーム種別を取得します。
        /// </summary>
        /// <returns>現在のチーム種別。</returns>
        private TeamSetting GetCurrentTeamSetting()
        {
            TeamSetting teamSetting;
            if (this.GameData.ExistUserTeam)
            {
                // IsUserTeamMode includes Score, but Score mode returns before this is called.
                // Only the four grid modes reach this branch.
                if (this.IsUserTeamMode)
                {
                    this._TeamName.Text = this.GameData.UserTeamSetting.Name;
                    teamSetting = this.GameData.UserTeamSetting;
                }
                else
                {
                    this._TeamName.Text = this.GameData.ComTeamSetting.Name;
                    teamSetting = this.GameData.ComTeamSetting;
                }
            }
            else
            {
                if (this.IsUserTeamMode)
                {
                    this._TeamName.Text = this.GameData.TopTeamSetting.Name;
                    teamSetting = this.GameData.TopTeamSetting;
                }
                else
                {
                    this._TeamName.Text = this.GameData.BottomTeamSetting.Name;
                    teamSetting = this.GameData.BottomTeamSetting;
                }
            }
            return teamSetting;
        }

        /// <summary>
        /// データ送信の要否を設定します。
        /// </summary>
        private void SetNeedSendingSaveData()
        {
            // The send offer needs all of these together: today on or before the limit date, the
            // start-version check passing, and the Summer Koshien cup at round 4. It is only
            // reached from a user win.
            if (DateTime.Today <= EventConstants.SendSaveDataLimit &&
                VersionUtility.Compare(EVManager.Instance.StartVersion, "0.9.11") &&
                EVManager.Instance.CurrentCup == CupKind.SummerKoshien &&
                EVManager.Instance.GameRound == 4)
            {
                this._NeedSendingSaveData = true;
            }
        }

        /// <summary>
        /// データを送信します。
        /// </summary>
        private void SendSaveData()
        {
            UIUtility.ShowMessageWindowWithAnotherButton(
                $"たった{EVManager.Instance.SeasonCount}年で、夏の甲子園決勝進出するなんて、素晴らしいプレイぶりです。\r\n" +
                "開発の参考とするために、ぜひ現在のセーブデータを作者に送信していただきたいです。OKボタンで送信できます。\r\n" +
                "送っていただけた場合、NPを20ポイント加算させていただきます。",
                "なんと素晴らしいプレイ！",
                "OK(送信)",
                () => 
                {
                    // The upload runs on a background task and is not awaited. The dialog callback
                    // returns right away.
                    Task.Factory.StartNew(() => SaveManager.SendSaveData(true));
                    this._NeedSendingSaveData = false;
                },
                "NG",
                () => this._NeedSendingSaveData = false);
        }
    }
}

using Model.Game.Data;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Syncfusion.SfDataGrid.XForms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AudioLibrary;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using Model.Event.Enum;
using Model.Event;
using Brivivel.Resources.Strings;
using Common;

namespace Brivivel.UI.Views
{
    /// <summary>
    /// 現在の登録選手
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamDataView : ContentView, IView, IDisposable
    {

        // 特殊能力の場所
        private const int PitcherColumnIndex = 42;
        /// <summary>
        /// Only PitcherColumnIndex is annotated. The constant below it has no shown use in this
        /// file.
        /// </summary>
        private const int PersonalityColumnIndex = 61;

        /// <summary>
        /// 監督チーム
        /// </summary>
        private TeamSetting _TeamSetting;

        /// <summary>
        /// 表示モード（前へ・次へボタンはこの並びで±1ずつ切り替えます）
        /// </summary>
        private enum ModeKind
        {
            TeamData,
            FielderData,
            PitcherData,
            SuccessiveGenerationsFielderData,
            SuccessiveGenerationsPitcherData
        }

        private ModeKind _ModeKind;

        private IList<GameMember> _SourceMembers;

        private bool _CaptureMode;

        private readonly SKDataGridDrawer _SKDataGridDrawer = new SKDataGridDrawer(18, 28, 28, GradientColor.LightBlueBrush);

        private int _HeaderPageNum = 1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
#if false // repeat of the constructor in TeamDataView.Layout.xaml.cs, beside its code-built InitializeComponent
        public TeamDataView()
        {
            InitializeComponent();
        }
#endif

        public void Dispose()
        {
            // The cobweb chart is disposed here, but it was set up in Initialize. Dispose should
            // follow Initialize.
            _CurrentCobwebChart.Dispose();
            _TeamSetting = null;
        }

        private bool GenerationsMode
               => _ModeKind == ModeKind.SuccessiveGenerationsFielderData
               || _ModeKind == ModeKind.SuccessiveGenerationsPitcherData;

        public event CloseViewDelegate Close;

        public ViewType GetViewType => ViewType.TeamDataView;

        /// <summary>
        /// メインビューを閉じます。
        /// </summary>
        private void CloseView()
        {
            IsVisible = false;
            Close?.Invoke(true);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="teamSetting"></param>
        public void Initialize(TeamSetting teamSetting)
        {
            _TeamSetting = teamSetting;

            _TeamName.Text = teamSetting.Name;
            _BossNameText.Text = string.Format("{0}監督", EVManager.Instance.BossName);
            _SeasonCount.Text = string.Format("{0}年目", EVManager.Instance.SeasonCount);
            // The captain's personality is shown in parentheses after the captain's name.
            _CaptainNameText.Text = string.Format("{0} ({1})", EVManager.Instance.CaptainPlayer.Name, EVManager.Instance.CaptainPlayer.PersonalityKindString);

            _TrainingPolicyText.Text = ResourceStringEnumAttribute.GetStringValue(EVManager.Instance.TrainingPolicyKind);

            // Any policy without a description case gets an empty description instead of keeping a
            // stale one.
            switch (EVManager.Instance.TrainingPolicyKind)
            {
                case Model.Event.Enum.TrainingPolicyKind.Balance:
                    _TrainingDescriptionText.Text = "(どの能力も練習で同じように上がります)";
                    break;
                case Model.Event.Enum.TrainingPolicyKind.Batting:
                    _TrainingDescriptionText.Text = "(ミート/パワー↑　走力/守備力↓)";
                    break;
                case Model.Event.Enum.TrainingPolicyKind.Defense:
                    _TrainingDescriptionText.Text = "(守備力/投手能力↑　パワー/走力↓)";
                    break;
                case Model.Event.Enum.TrainingPolicyKind.Running:
                    _TrainingDescriptionText.Text = "(走力/智力↑　パワー/守備力↓)";
                    break;
                default:
                    _TrainingDescriptionText.Text = string.Empty;
                    break;
            }

            _WinCount.Text = string.Format("{0}勝", EVManager.Instance.Win);
            _LoseCount.Text = string.Format("{0}敗", EVManager.Instance.Lose);
            _DrawCount.Text = string.Format("{0}分", EVManager.Instance.Draw);

            _SpringKoshienCount.Text = string.Format("{0}回", EVManager.Instance.SpringKoshienCount);
            _SummerKoshienCount.Text = string.Format("{0}回", EVManager.Instance.SummerKoshienCount);

            _SpringKoshienVictoryCount.Text = string.Format("{0}回", EVManager.Instance.SpringKoshienVictoryCount);
            _SummerKoshienVictoryCount.Text = string.Format("{0}回", EVManager.Instance.SummerKoshienVictoryCount);

            _DraftCountText.Text = string.Format("{0}人", EVManager.Instance.DraftPlayersCount);
            _DraftTopThreeText.Text = string.Format("{0}人", EVManager.Instance.DraftTopThreePlayersCount);
            _DraftOneText.Text = string.Format("{0}人", EVManager.Instance.DraftOnePlayersCount);

            _CurrentCobwebChart.Initialize(teamSetting, isDrawEvaluation: true);

            // 表示順を初期化
            var members = _TeamSetting.AllDefaultTeamMembers;

            // The first nine members get batting order numbers 1 to 9. Members 10 to 18 get 0, and
            // the rest get -1. With 20 members, indices 18 and 19 get -1. The list order of
            // AllDefaultTeamMembers decides who lands in which group.
            for (var i = 0; i < members.Count; i++)
            {
                if (i < 9)
                {
                    members[i].OrderNumber = i + 1;
                }
                else if (i < Model.Constants.BenchMemberCount)
                {
                    members[i].OrderNumber = 0;
                }
                else
                {
                    members[i].OrderNumber = -1;
                }
            }

            // This runs after the order numbers are set, so the first grid draw sees them.
            UpdateControlByMode();

            // The debug button is only ever shown here, never hidden again, so it stays visible
            // after debug mode ends.
            if (EVManager.Instance.IsDebugMode)
            {
                _DebugButton.IsVisible = true;
            }

            IsVisible = true;
        }

        public void ClearItemSource()
        {
            _SourceMembers = null;
        }

        /// <summary>
        /// 画像化
        /// </summary>
        /// <param name="fileName"></param>
        public void CaptureView(string fileName)
        {
        }

        /// <summary>
        /// 戻るボタンのイベントです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async Task BackButton_OnClick(object sender, EventArgs e)
        {
            // _HeaderPageNum is reset and the grid rebuilt only after the mode changes, and it is
            // shown under a busy indicator.
            if (_ModeKind != ModeKind.TeamData)
            {
                // Stepping back relies on the ModeKind values being consecutive in display order.
                // TeamData is the first value, because it wraps to the last mode instead of going
                // below it.
                _ModeKind = _ModeKind - 1;
            }
            else
            {
                // Wrapping back from TeamData lands on the last mode, the generations pitcher
                // table. When not in debug mode and the data is user Koshien data, it stops at
                // PitcherData instead, so the two generations modes are skipped in both
                // directions.
                _ModeKind = ModeKind.SuccessiveGenerationsPitcherData;

                // User Koshien data without debug mode has no generations tables to show.
                if (!EVManager.Instance.IsDebugMode
                && EVManager.Instance.IsUserKoshienData)
                {
                    _ModeKind = ModeKind.PitcherData;
                }
            }

            // Each mode has its own page count (6 or 3), so the header page restarts at 1 on every
            // mode change.
            _HeaderPageNum = 1;

            using (var scope = new BusyIndicatorScope(nameof(BackButton_OnClick)))
            {
                await scope.ShowIndicator();
                UpdateControlByMode();
            }
        }

        /// <summary>
        /// 次へボタンのイベントです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async Task NextButton_OnClick(object sender, EventArgs e)
        {
            // Stepping forward mirrors BackButton_OnClick. When not in debug mode and the data is
            // user Koshien data, PitcherData wraps straight to TeamData. Otherwise the mode
            // advances by one until the generations pitcher mode, which wraps back to TeamData.
            if (_ModeKind != ModeKind.SuccessiveGenerationsPitcherData)
            {
                if (!EVManager.Instance.IsDebugMode
                && EVManager.Instance.IsUserKoshienData
                && _ModeKind == ModeKind.PitcherData)
                {
                    _ModeKind = ModeKind.TeamData;
                }
                else
                {
                    _ModeKind = _ModeKind + 1;
                }
            }
            else
            {
                _ModeKind = ModeKind.TeamData;
            }

            _HeaderPageNum = 1;

            using (var scope = new BusyIndicatorScope(nameof(NextButton_OnClick)))
            {
                await scope.ShowIndicator();
                UpdateControlByMode();
            }
        }

        /// <summary>
        /// OKボタンのイベントです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_OnClick(object sender, EventArgs e)
        {
            CloseView();
        }

        /// <summary>
        /// 左へ移動ボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LeftButton_OnClicked(object sender, EventArgs e)
        {
            // The page number is not range-checked here. GetColumnInfo wraps 0 to the mode's last
            // page and values past the last page back to 1.
            _HeaderPageNum--;
            UpdateControlByMode();
        }

        /// <summary>
        /// 右へ移動ボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RightButton_OnClicked(object sender, EventArgs e)
        {
            // Overflow past the last page is wrapped to 1 inside GetColumnInfo.
            _HeaderPageNum++;
            UpdateControlByMode();
        }

        /// <summary>
        /// グリッドをソートした際のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_OnSortColumnsChanging(object sender, DataGridSortColumnsChangingEventArgs e)
        {
            // Sorting itself is left to the grid. This handler only plays the decide sound effect.
            AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.DecideSoundKind, false);
        }

        /// <summary>
        /// メンバー表示リストを更新します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MembersHeaderCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var canvas = e.Surface.Canvas;
            // The header and row canvases each rebuild the column list on every paint. Both use
            // the same _ModeKind and _HeaderPageNum, so their columns line up.
            var columnInfo = GetColumnInfo();

            _SKDataGridDrawer.DrawHeader(canvas, columnInfo);
        }

        private void MembersCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var canvas = e.Surface.Canvas;
            var columnInfo = GetColumnInfo();
            // The field is read once into a local so that the rows are drawn from one list, even
            // if ClearItemSource sets it to null during painting.
            var sourceMembers = _SourceMembers;

            _SKDataGridDrawer.DrawRows(canvas, columnInfo, sourceMembers, _MembersCanvas);
        }

        private void TouchEffect_OnTouchAction(object sender, Brivivel.UI.TouchTracking.TouchActionEventArgs args)
        {
        }

        private void DebugButton_OnClicked(object sender, EventArgs e)
        {
            ShowDebugInfo();
        }

        /// <summary>
        /// メンバーのコントロールにマウスが当たった時のイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MemberNameControl_MouseEnter(object sender, EventArgs e)
        {
            // 説明文
            if (EVManager.Instance.SeasonCount >= 2
                && EVManager.Instance.DescribedForGridSort == false
                && !EVManager.Instance.IsUserKoshienData)
            {
                EVManager.Instance.DescribedForGridSort = true;

                UIUtility.ShowMessageWindow(
                    "表の一番上の見出し部分をクリックすると、クリックした列の値を元に並び替えます。" + Environment.NewLine
                 + "例えば、[学年]列をクリックすると、学年の小さい順に並び替えます。もう一度クリックすると、大きい順に並び替えます。" + Environment.NewLine
                 + "この並び替え機能は、[練習指示]の画面など、他の表でも利用できて便利なので活用してください。",
                    "");
            }
        }

        private List<SKColumnInfo> GetColumnInfo()
        {
            var result = new List<SKColumnInfo>();

            // OrderNumber
            var orderNumberColumn = new SKColumnInfo(ColumnType.OrderNumber, "No",  35);
            // 学年
            var gradeColumn = new SKColumnInfo(ColumnType.GradeString, AppResources.TeamDataView_Grade, 45);
            // 入学年
            var admissionYearColumn = new SKColumnInfo(ColumnType.AdmissionYearString, AppResources.AdmissionYear, 50);
            // 名前
            var nameColumn = new SKColumnInfo(ColumnType.Name, AppResources.PlayerName, 140);
            // ポジション
            var positionColumn = new SKColumnInfo(ColumnType.DefensePositionName, AppResources.Pos, 45);
            // 九種
            var defencetypeColumn = new SKColumnInfo(ColumnType.DefenseType, AppResources.DefenseType, 75);
            // 特殊能力
            var specialColumn = new SKColumnInfo(ColumnType.SpecialAbilityString, AppResources.SpecialAbility, 135);

            var pageCount = 0;

            switch (_ModeKind)
            {
                case ModeKind.TeamData:
                case ModeKind.FielderData:
                case ModeKind.SuccessiveGenerationsFielderData:
                    pageCount = 6;
                    // The page number wraps in both directions within this mode's page count. From
                    // page 1, Left shows page 6, and Right on page 6 shows page 1. Clamping
                    // happens here during painting, so _HeaderPageNum only becomes valid once the
                    // column list is built.
                    if (_HeaderPageNum <= 0)
                    {
                        _HeaderPageNum = pageCount;
                    }
                    if (_HeaderPageNum > pageCount)
                    {
                        _HeaderPageNum = 1;
                    }

                    // Only the current team has a batting order, so the generations table omits
                    // the No column. It shows admission year instead of grade and defense type
                    // instead of position.
                    if (!GenerationsMode)
                    {
                        result.Add(orderNumberColumn);
                    }
                    result.Add(GenerationsMode ? admissionYearColumn : gradeColumn);
                    result.Add(nameColumn);

                    switch (_HeaderPageNum)
                    {
                        case 1:
                            result.Add(GenerationsMode ? defencetypeColumn : positionColumn);
                            result.Add(new SKColumnInfo(ColumnType.Meet,    AppResources.Meet,    68));
                            result.Add(new SKColumnInfo(ColumnType.Power,   AppResources.Power,   68));
                            result.Add(new SKColumnInfo(ColumnType.Run,     AppResources.Run,     68));
                            result.Add(new SKColumnInfo(ColumnType.Defense, AppResources.Defense, 68));
                            result.Add(new SKColumnInfo(ColumnType.Wisdom,  AppResources.Wisdom,  68));
                            result.Add(specialColumn);
                            result.Add(new SKColumnInfo(ColumnType.ThrowTypeAndBoxTypeShort, AppResources.ThrowTypeAndBoxType, 40));
                            break;
                        case 2:
                            result.Add(new SKColumnInfo(ColumnType.BattingAverage, AppResources.BattingAverage,  60));
                            result.Add(new SKColumnInfo(ColumnType.OnBasePercentage, AppResources.OnBasePercentage,  60));
                            result.Add(new SKColumnInfo(ColumnType.SluggingAverage, AppResources.SluggingAverage,  60));
                            result.Add(new SKColumnInfo(ColumnType.OPS, "OPS",  60));
                            result.Add(new SKColumnInfo(ColumnType.RunsCreated, "RC",  60));
                            result.Add(new SKColumnInfo(ColumnType.RunsCreated27, "RC27",  60));
                            // Past generations show the draft result. Current players show the
                            // scout's evaluation instead.
                            result.Add(GenerationsMode ? new SKColumnInfo(ColumnType.DraftStringForFielder, AppResources.Draft, 80) : new SKColumnInfo(ColumnType.ScoutFielderEvaluation, AppResources.ScoutEvaluation, 80));
                            // デバッグ時のみ、表示
                            if (EVManager.Instance.IsDebugMode)
                            {
                                result.Add(new SKColumnInfo(ColumnType.FielderAbilityTotal,     "総合力", 85));
                            }
                            break;
                        case 3:
                            result.Add(new SKColumnInfo(ColumnType.BatCount, AppResources.BatCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.HitCount, AppResources.HitCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.TwoBaseHitCount, AppResources.TwoBaseHitCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.ThreeBaseHitCount, AppResources.ThreeBaseHitCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.HomeRunCount, AppResources.HomeRun,  60));
                            result.Add(new SKColumnInfo(ColumnType.Ribby, AppResources.Ribby,  60));
                            result.Add(new SKColumnInfo(ColumnType.RunCount, AppResources.RunCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.FourBallOrDeadBallCount, AppResources.FourBallOrDeadBallCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.StrikeOutCount, AppResources.StrikeOutCount,  60));
                            break;
                        case 4:
                            result.Add(new SKColumnInfo(ColumnType.SacrificeCount, AppResources.SacrificeCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.SacrificeBattingCount, AppResources.SacrificeBattingCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.StealCount, AppResources.StealCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.StealOutCount, AppResources.StealOutCount,  60));
                            break;
                        case 5:
                            result.Add(new SKColumnInfo(ColumnType.AssistOutCount, AppResources.AssistOutCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.PutOutCount, AppResources.PutOutCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.ErrorCount, AppResources.ErrorCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.DefenseAverage, AppResources.DefenseAverage,  60));
                            result.Add(new SKColumnInfo(ColumnType.DefenseInningFloorString, AppResources.DefenseInning,  80));
                            result.Add(new SKColumnInfo(ColumnType.RangeFactor, AppResources.RangeFactor,  60));
                            break;
                        case 6:
                            result.Add(new SKColumnInfo(ColumnType.PersonalityKindString, AppResources.Personality,  85));
                            result.Add(new SKColumnInfo(ColumnType.DreamString, AppResources.Dream, 390));
                            result.Add(new SKColumnInfo(ColumnType.InitialAbilityString, AppResources.InitialAbility, 85));
                            break;
                        default:
                            break;
                    }
                    break;

                case ModeKind.PitcherData:
                case ModeKind.SuccessiveGenerationsPitcherData:

                    // Pitcher tables have three pages and wrap the same way as the fielder pages.
                    pageCount = 3;

                    if (_HeaderPageNum <= 0)
                    {
                        _HeaderPageNum = pageCount;
                    }
                    if (_HeaderPageNum > pageCount)
                    {
                        _HeaderPageNum = 1;
                    }

                    // The pitcher tables have no No column in either mode, since batting order
                    // does not apply.
                    result.Add(GenerationsMode ? admissionYearColumn : gradeColumn);
                    result.Add(nameColumn);

                    switch (_HeaderPageNum)
                    {
                        case 1:
                            result.Add(new SKColumnInfo(ColumnType.Fastball, AppResources.Fastball, 68));
                            result.Add(new SKColumnInfo(ColumnType.Breakingball, AppResources.Breakingball, 68));
                            result.Add(new SKColumnInfo(ColumnType.Control, AppResources.Control, 68));
                            result.Add(new SKColumnInfo(ColumnType.Stamina, AppResources.Stamina_Short, 68));
                            result.Add(specialColumn);
                            // Page 1 for pitchers sums to 45 + 140 + 4×68 + 135 + 60 + 40 + 60 =
                            // 752, which leaves 28 of headroom.
                            result.Add(new SKColumnInfo(ColumnType.RemainingStaminaString, AppResources.RemainingStamina, 60));
                            result.Add(new SKColumnInfo(ColumnType.ThrowTypeShort, AppResources.LeftOrRight, 40));
                            result.Add(new SKColumnInfo(ColumnType.PitchingStyleString, AppResources.PitchingStyle, 60));
                            break;
                        case 2:
                            result.Add(new SKColumnInfo(ColumnType.ThrowInningFloorString, AppResources.ThrowInning,  60));
                            result.Add(new SKColumnInfo(ColumnType.RunsAllowedAverage, AppResources.RunsAllowedAverage,  60));
                            result.Add(new SKColumnInfo(ColumnType.HitRate, AppResources.HitRate,  60));
                            result.Add(new SKColumnInfo(ColumnType.StrikeOutAverage, AppResources.StrikeOutAverage,  60));
                            result.Add(new SKColumnInfo(ColumnType.WHIP, "WHIP",  60));
                            result.Add(new SKColumnInfo(ColumnType.LOB, "LOB",  60));
                            result.Add(GenerationsMode ? new SKColumnInfo(ColumnType.DraftStringForPitcher, AppResources.Draft, 80) : new SKColumnInfo(ColumnType.ScoutPitcherEvaluation, AppResources.ScoutEvaluation, 80));
                            // デバッグ時のみ、表示
                            if (EVManager.Instance.IsDebugMode)
                            {
                                result.Add(new SKColumnInfo(ColumnType.PitcherAbilityTotal,     "総合力", 60));
                            }
                            break;
                        case 3:
                            result.Add(new SKColumnInfo(ColumnType.HitSuffered, AppResources.HitSuffered,  60));
                            result.Add(new SKColumnInfo(ColumnType.HomeRunSuffered, AppResources.HomeRunSuffered,  60));
                            result.Add(new SKColumnInfo(ColumnType.GetStrikeOutCount, AppResources.GetStrikeOutCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.GiveFourBallOrDeadBallCount, AppResources.GiveFourBallOrDeadBallCount,  60));
                            result.Add(new SKColumnInfo(ColumnType.RunsAllowed, AppResources.RunsAllowed,  60));
                            result.Add(new SKColumnInfo(ColumnType.WildPitchCount, AppResources.WildPitchCount,  60));
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    // Any ModeKind added later needs its own case here, or every paint of the grid
                    // throws.
                    throw new Exception("Invalid ModeKind");
            }

            // The label is updated during painting, after any wrap, so it always shows the clamped
            // page, for example "(6 / 6)" after pressing Left from page 1 of a fielder table.
            _HeaderPageLabel.Text = string.Format("({0} / {1})", _HeaderPageNum, pageCount);

            var width = 0;
            foreach (var info in result)
            {
                width += info.Width;
            }

            // Every column set built above must fit a total width of 780. Page 6 of the fielder
            // modes is the widest: 35 + 45 + 140 + 85 + 390 + 85 = 780, exactly at the limit.
            // Adding or widening any column there throws on the next paint.
            if (width > 780)
            {
                throw new Exception("columnWidthSum > 780");
            }

            return result;
        }
    }
}

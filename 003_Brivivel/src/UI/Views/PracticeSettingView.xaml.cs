/*
 * Lets the user pick each team member's main practice on a Syncfusion data grid and then keep or
 * undo those choices. Initialize stores every member's starting MainPractice, binds or refreshes
 * the grid, switches to the fielder columns and shows the view. A tap on a grid cell does one of
 * three things: it shows the member's special-ability text in a popup, opens the practice window,
 * or writes a practice straight into MainPractice if the player allows it. The mode buttons choose
 * which block of columns is visible. Cancel writes the stored values back by position, while OK
 * keeps the edits. Either way the view hides itself and raises Close, so Initialize must run
 * before either button is used.
 */
using AudioLibrary;
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game;
using Model.Game.Data;
using Model.PlayerData.Enum;
using Brivivel.Resources.Strings;
using Brivivel.Utilities;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Windows;
using Plugin.MtAdmob.Control;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    /// <summary>練習設定画面のViewクラス。</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PracticeSettingView : ContentView, IView, IDisposable
    {
        #region [Consts]：定数

        /// <summary>初期番の列ヘッダと本来の練習の列のインデックス。</summary>
        private const int PracticeKindColumnIndex = 3;

        /// <summary>守備練習列の開始位置。</summary>
        private const int FielderStartColumnIndex = 4;

        /// <summary>投手練習列の開始位置。</summary>
        private const int PitcherStartColumnIndex = 9;

        /// <summary>" 特能説明"列の開始位置。</summary>
        private const int SpecialAbilityStartColumn = 13;

        /// <summary>最後の列のインデックス。</summary>
        private const int LastColumn = 15;

        #endregion

        #region [Fields]：フィールド
        
        /// <summary>メンバー表のデータソース。</summary>
        private ObservableCollection<GameMember> _SourceMembers;

        /// <summary>チームの練習状況。</summary>
        private readonly List<PracticeKind> _BeforePracticeKinds = new List<PracticeKind>();

        /// <summary>練習指定のポップアップ。</summary>
        private PopupControl _PopupControl;

        #endregion

        #region [Properties]：プロパティ
        
        /// <summary>選手の一覧をデータバインドしているチーム設定。</summary>
        private TeamSetting TeamSetting { get; set; }
        
        /// <summary>画面中央に展開しているモード。</summary>
        private ModeKind ModeType { get; set; }

        #endregion

        #region [Events]：イベント

        /// <summary>ビューを閉じる際に呼び出されるデリゲート。</summary>
        public event CloseViewDelegate Close;

        #endregion

        #region Construstor：コンストラクタ

        /// <summary>コンストラクタ。</summary>
        public PracticeSettingView()
        {
            // This builds the XAML-named controls such as _TutorialButton and _MemberGrid, so it
            // must run before anything below touches them.
            this.InitializeComponent();

            // 初回の説明未読の場合、説明ボタンを表示する
            if (!EVManager.Instance.IsDebugMode && !EVManager.Instance.DescribedForPractice)
            {
                // The button appears only outside debug mode while the practice description is
                // still unread. TutorialButton_OnClicked sets the flag and hides the button again.
                this._TutorialButton.IsVisible = true;
            }
        }

        #region IDisposable Support

        /// <summary>リソースを解放します。</summary>
        public void Dispose()
        {
            // Dispose drops the team setting and detaches the grid from its rows. The grid must be
            // rebound by Initialize before the view is used again.
            this.TeamSetting = null;
            this._MemberGrid.ItemsSource = null;
        }

        #endregion

        #endregion

        #region [Public Method]：公開メソッド

        /// <summary>ビューの種類を取得する。</summary>
        public ViewType GetViewType => ViewType.PracticeSettingView;

        /// <summary>ビューを閉じる。</summary>
        /// <param name="result">結果を反映する場合はtrue。</param>
        private void CloseView(bool result)
        {
            // The view is hidden before Close is raised, so the listener already sees it closed.
            // Close may have no subscribers, and then nothing is invoked.
            this.IsVisible = false;
            this.Close?.Invoke(result);
        }

        /// <summary>初期化する。</summary>
        /// <param name="teamSetting">データバインド対象のチーム設定。</param>
        public void Initialize(TeamSetting teamSetting)
        {
            // The two Profiler scopes time the caching step and the grid-binding step separately.
            using (Profiler.Start("PracticeSettingView.Initialize1"))
            {
                this.TeamSetting = teamSetting;

                // 開始時点の状態をキャッシュ
                this._BeforePracticeKinds.Clear();
                // The cache follows the order of PracticeSettingAllMember. CancelButton_Click
                // restores values by index, so that list must keep its order and length until the
                // view closes.
                foreach (GameMember member in teamSetting.PracticeSettingAllMember)
                {
                    this._BeforePracticeKinds.Add(member.MainPractice);
                }
            }

            using (Profiler.Start("PracticeSettingView.Initialize2"))
            {
                // メンバー表にデータソースが定義されていない場合に定義する
                bool isReset = false;
                // The cast gives null when the grid has no source or a source of another type, and
                // both cases lead to a rebuild.
                var grid = this._MemberGrid.ItemsSource as ObservableCollection<GameMember>;
                List<GameMember> members = this.TeamSetting.PracticeSettingAllMember;
                // The existing rows are reused only when the counts match and every position holds
                // the same Player. For example, 20 rows against 21 members forces a rebuild.
                if(grid != null && grid.Count == members.Count)
                {
                    for(int i = 0; i < grid.Count; i++)
                    {
                        // The first position whose Player differs ends the loop, because one
                        // mismatch is enough to rebuild.
                        if(grid[i].Player != members[i].Player)
                        {
                            isReset = true;
                            break;
                        }
                    }
                }
                else
                {
                    isReset = true;
                }

                if(isReset)
                {
                    // The members are copied into a new ObservableCollection. Later changes to the
                    // TeamSetting list itself are not reflected in the grid.
                    this._SourceMembers = new ObservableCollection<GameMember>(members);
                    this._MemberGrid.ItemsSource = this._SourceMembers;
                }
                else
                {
                    // 再初期化。
                    this._MemberGrid.SortColumnDescriptions.Clear();
                    // On the reuse path the old sort is cleared, and each row raises a
                    // property-change notification so the grid redraws its cells without new row
                    // objects.
                    foreach (var member in this._SourceMembers)
                    {
                        member.OnPropertyChanged("");
                    }
                }
            }

            // 守備練習モードに変更する。
            ChangeMode(ModeKind.Fielder);

            // ビューを表示する。
            this.IsVisible = true;
        }

        /// <summary>メンバー表のデータソースをクリアする。</summary>
        public void ClearItemSource()
        {
            // Both references are cleared, so the next Initialize finds no ItemsSource and builds
            // a fresh collection.
            this._SourceMembers = null;
            this._MemberGrid.ItemsSource = null;
        }

        #endregion

        #region [Event Handlers]：イベントハンドラ

        /// <summary>OKボタンのクリックイベント ハンドラ。</summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            // Edits were already written into the members when made, so OK only closes with true.
            this.CloseView(true);
        }

        /// <summary>キャンセルボタンのクリックイベント ハンドラ。</summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Each member's MainPractice is reset to the value cached at the same index by
            // Initialize. This assumes the cache holds at least as many entries as the member
            // list.
            for (int i = 0; i < this.TeamSetting.PracticeSettingAllMember.Count; i++)
            {
                this.TeamSetting.PracticeSettingAllMember[i].MainPractice = this._BeforePracticeKinds[i];
            }

            this.CloseView(false);
        }

        /// <summary>守備練習の項目の表示ボタンのクリックイベント ハンドラ。</summary>
        private async Task FielderModeButton_OnClicked(object sender, EventArgs e)
        {
            // Tapping the mode that is already shown does nothing, and no busy indicator appears.
            if (this.ModeType == ModeKind.Fielder)
            {
                return;
            }

            // ShowIndicator is awaited before ChangeMode runs inside the scope, so the indicator
            // can appear before the columns change.
            using (BusyIndicatorScope scope = new BusyIndicatorScope(nameof(this.FielderModeButton_OnClicked)))
            {
                await scope.ShowIndicator();
                this.ChangeMode(ModeKind.Fielder);
            }
        }

        /// <summary>投手特有の項目の表示ボタンのクリックイベント ハンドラ。</summary>
        private async Task PitcherModeButton_OnClicked(object sender, EventArgs e)
        {
            // Tapping the mode that is already shown does nothing, and no busy indicator appears.
            if (this.ModeType == ModeKind.Pitcher)
            {
                return;
            }

            using (BusyIndicatorScope scope = new BusyIndicatorScope(nameof(this.PitcherModeButton_OnClicked)))
            {
                await scope.ShowIndicator();
                this.ChangeMode(ModeKind.Pitcher);
            }
        }

        /// <summary>" 特能説明"の項目の表示ボタンのクリックイベント ハンドラ。</summary>
        private async Task SpecialAbilityModeButton_OnClicked(object sender, EventArgs e)
        {
            // Tapping the mode that is already shown does nothing, and no busy indicator appears.
            if (this.ModeType == ModeKind.SpecialAbility)
            {
                return;
            }

            using (BusyIndicatorScope scope = new BusyIndicatorScope(nameof(this.SpecialAbilityModeButton_OnClicked)))
            {
                await scope.ShowIndicator();
                this.ChangeMode(ModeKind.SpecialAbility);
            }
        }
        
        /// <summary>列のソートを変更する際のイベント。</summary>
        private void MemberGrid_OnSortColumnsChanging(object sender, DataGridSortColumnsChangingEventArgs e)
        {
            // 単音を鳴らす
            SoundManager.PlayEffect(SoundEffectKind.SystemMessage);
        }

        /// <summary>データグリッドのタップ イベント。</summary>
        private void MemberGrid_OnGridTapped(object sender, GridTappedEventArgs e)
        {
            // A tap whose RowData is not a GameMember, including null, is ignored.
            GameMember member = e.RowData as GameMember;
            if(member == null)
            {
                return;
            }

            int index = e.RowColumnIndex.ColumnIndex;

            // The special-ability column is matched by MappingName, not by index. The popup is
            // created on first use, reused afterwards, anchored to the grid and filled with the
            // tapped member's description.
            if (this._MemberGrid.Columns[index].MappingName == this._SpecialAbilityColumn.MappingName)
            {
                if (this._PopupControl == null)
                {
                    this._PopupControl = new PopupControl();
                }

                this._PopupControl.RelativeView = this._MemberGrid;
                this._PopupControl.PopupText = member.SpecialAbilityDescription;
                this._PopupControl.Show();
            }
            else if (index == PracticeKindColumnIndex)
            {
                // Column 3 opens the practice window for this member instead of setting a value
                // directly.
                this.SetPracticeKind(member);
            }
            else if (FielderStartColumnIndex <= index && index < SpecialAbilityStartColumn)
            {
                // Columns 4 to 12 each stand for one practice. For example, a tap in column 10
                // selects Control, and column 12 selects Stamina. The range check above keeps the
                // default branch unreachable.
                PracticeKind practiceKind;
                switch (index)
                {
                    case 4:
                        practiceKind = PracticeKind.Meet;
                        break;
                    case 5:
                        practiceKind = PracticeKind.Power;
                        break;
                    case 6:
                        practiceKind = PracticeKind.Run;
                        break;
                    case 7:
                        practiceKind = PracticeKind.Defense;
                        break;
                    case 8:
                        practiceKind = PracticeKind.Wisdom;
                        break;
                    case 9:
                        practiceKind = PracticeKind.Fastball;
                        break;
                    case 10:
                        practiceKind = PracticeKind.Control;
                        break;
                    case 11:
                        practiceKind = PracticeKind.Breakingball;
                        break;
                    case 12:
                        practiceKind = PracticeKind.Stamina;
                        break;
                    default:
                        throw new Exception("Invalid ColumnIndex");
                }

                // If the player cannot do the chosen practice, a deny sound plays and MainPractice
                // stays unchanged.
                if (!member.Player.EnablePracticeList.Contains(practiceKind))
                {
                    SoundManager.PlayEffect(SoundEffectKind.SystemMessage_Deny);
                    return;
                }

                SoundManager.PlayEffect(SoundEffectKind.SystemMessage);
                // The change takes effect at once, and Cancel can still undo it from the cache.
                member.MainPractice = practiceKind;
            }
        }

        /// <summary>説明ボタンのクリック イベント ハンドラ。</summary>
        private void TutorialButton_OnClicked(object sender, EventArgs e)
        {
            // The flag is set and the button hidden before the message opens, so the description
            // is offered only once.
            EVManager.Instance.DescribedForPractice = true;
            this._TutorialButton.IsVisible = false;
            UIUtility.ShowMessageWindow(App.GetString(nameof(AppResources.PracticeSettingView_DescribedForPractice)), "");
        }

        #endregion

        #region [Private Method]：非公開メソッド

        /// <summary>中央にデータグリッドの表示を切り替えます。</summary>
        private void ChangeMode(ModeKind modeType)
        {
            using (Profiler.Start("PracticeSettingView.ChangeMode"))
            {
                // Asking for the current mode returns early, so the column and button updates run
                // only on a real change.
                if (modeType == this.ModeType)
                {
                    return;
                }

                this.ModeType = modeType;

                // ボタンの状態を更新する。
                this._FielderModeButton.State = modeType == ModeKind.Fielder;
                // Exactly one mode button is left in the on state, the one matching modeType.
                this._PitcherModeButton.State = modeType == ModeKind.Pitcher;
                this._SpecialAbilityModeButton.State = modeType == ModeKind.SpecialAbility;

                // Columns 0 to 3 are never touched. Fielder mode shows 4 to 8, Pitcher mode shows
                // 9 to 12 and SpecialAbility mode shows 13 to 15.
                switch (modeType)
                {
                    case ModeKind.Fielder:
                        for (int i = FielderStartColumnIndex; i <= LastColumn; i++)
                        {
                            this._MemberGrid.Columns[i].IsHidden = i >= PitcherStartColumnIndex;
                        }

                        break;
                    case ModeKind.Pitcher:
                        for (int i = FielderStartColumnIndex; i <= LastColumn; i++)
                        {
                            // Example for column 11: "11 < 9" is false and "11 < 13" is true, so
                            // the negation is false, IsHidden is false and the column shows.
                            // Column 13 fails the second test and stays hidden.
                            this._MemberGrid.Columns[i].IsHidden = i < PitcherStartColumnIndex || !(i < SpecialAbilityStartColumn);
                        }
                        break;
                    case ModeKind.SpecialAbility:
                        for (int i = FielderStartColumnIndex; i <= LastColumn; i++)
                        {
                            this._MemberGrid.Columns[i].IsHidden = i < SpecialAbilityStartColumn;
                        }

                        break;
                    default:
                        // An unknown mode throws only after ModeType and the button states have
                        // already been updated.
                        throw new Exception("Invalid modeType");
                }
            }
        }

        /// <summary>本来の練習を設定します。</summary>
        private void SetPracticeKind(GameMember member)
        {
            // 単音を鳴らす
            SoundManager.PlayEffect(SoundEffectKind.SystemMessage);

            // 表示中のモードと逆のモードを指定（表示中のモードは入れ替えられるため）
            this._SetPracticeWindow.Initialize(member, this.ModeType != ModeKind.Pitcher);

            // The description appears only the first time a player with InitialAbility D is opened
            // outside debug mode. The flag is set first so the message does not repeat.
            if (member != null && member.Player.InitialAbility == InitialAbility.D &&
                !EVManager.Instance.DescribedForGeniusChangeDefense && !EVManager.Instance.IsDebugMode)
            {
                EVManager.Instance.DescribedForGeniusChangeDefense = true;
                UIUtility.ShowMessageWindow(App.GetString(nameof(AppResources.PracticeSettingView_GeniusDescription)), "");
            }
        }

        #endregion
    }
}

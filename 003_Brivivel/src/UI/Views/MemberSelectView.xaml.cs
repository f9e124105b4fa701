/*
 * Lets the user edit a baseball team's roster on three SkiaSharp canvases. Before a game it sets
 * the batting order and starting pitcher; during one it handles pinch hitters, pinch runners, and
 * pitcher and fielder changes; it can also browse abilities read-only. Initialize fills working
 * collections with clones of the team's members, and the current mode decides which rows are
 * visible and what a swap means. Each paint pass draws rows and records their hit rectangles,
 * which TouchCanvas uses to turn select-and-confirm taps into a swap in ChangeMember. Only OK
 * writes the result back to TeamSetting through ApplyData; Cancel closes without applying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brivivel.Resources.Strings;
using Brivivel.Setting;
using Brivivel.UI.TouchTracking;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Model.Event;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Brivivel.Services;
using AudioLibrary;
using Common;

namespace Brivivel.UI.Views
{
    using ViewManagement;
    using Utilities;

    /// <summary>
    /// MemberSelectView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberSelectView : ContentView, IView, IDisposable
    {
        /// <summary>
        /// Marks "nothing selected" for row and touch-item indexes. It is also the reset value of
        /// the tracked touch id, matching that field's initial -1.
        /// </summary>
        private const int InvalidItemIndex = -1;

        /// <summary>
        /// MemberSelectView.XAMLのMainモード
        /// </summary>
        public enum ModeType
        {
            /// <summary>順番決め</summary>
            OrderSetting = 0,

            /// <summary>スタメンピッチャー決め</summary>
            StartingPitcher = 1,

            /// <summary>代打候補</summary>
            BatterChange = 2,

            /// <summary>代走候補</summary>
            RunnerChange = 3,

            /// <summary>投手交代候補</summary>
            PitcherChange = 4,

            /// <summary>野手交代候補</summary>
            DefenseChange = 5,

            /// <summary>打力閲覧</summary>
            BrowseBatter = 6,

            /// <summary>投力閲覧</summary>
            BrowsePitcher = 7,
        }

        /// <summary>
        /// 選手交代時の交代ペアを表す。
        /// </summary>
        private class ChangeSet
        {
            /// <summary>
            /// 下がる選手を取得または設定する。
            /// </summary>
            public GameMember OldMember { get; set; }

            /// <summary>
            /// 交代選手を取得または設定する。
            /// </summary>
            public GameMember NewMember { get; set; }
        }

        /// <summary>
        /// Set only through UpdateControlByModeType, which also rebuilds row visibility and clears
        /// the selection. Assigning it directly would leave stale rows and picks.
        /// </summary>
        private MemberSelectView.ModeType CurrentModeType { get; set; }

        private TeamSetting TeamSetting { get; set; }
        private GameData GameData { get; set; }

        /// <summary>
        /// The list holding the first picked row, compared by reference in PaintMemberCanvas and
        /// ChangeMember. It is null, with FirstAssignedMemberIndex at -1, when nothing is picked.
        /// </summary>
        private ObservableCollection<GameMember> FirstAssignedMembers { get; set; }
        /// <summary>
        /// Same as the first pick, but filled only once OneAssigned is true.
        /// </summary>
        private ObservableCollection<GameMember> SecondAssignedMembers { get; set; }

        /// <summary>
        /// Working copies edited by the view: _PlayingMembers holds the nine players in play in
        /// batting order, _SubMembers the bench and _OutsideMembers players outside the bench.
        /// These instances are keys in _TouchRectMap, so Initialize clears and refills them rather
        /// than replacing them.
        /// </summary>
        private ObservableCollection<GameMember> _PlayingMembers = new ObservableCollection<GameMember>();
        private ObservableCollection<GameMember> _SubMembers = new ObservableCollection<GameMember>();
        private ObservableCollection<GameMember> _OutsideMembers = new ObservableCollection<GameMember>();
        /// <summary>
        /// Players already taken out of the game, plus those removed in this session. They are
        /// never drawn, but ApplyData counts them so the total roster size still matches
        /// TeamSetting.
        /// </summary>
        private ObservableCollection<GameMember> _ChangedMembers = new ObservableCollection<GameMember>();
        /// <summary>
        /// Cloned base runners, drawn instead of the playing list in RunnerChange mode. Filled only
        /// while the user's team is batting, or by the debug button.
        /// </summary>
        private ObservableCollection<GameMember> _RunnerMembers = new ObservableCollection<GameMember>();

        /// <summary>
        /// In-game substitutions made in this session, in the order made. ApplyData replays them
        /// against TeamSetting by PlayerId.
        /// </summary>
        private List<ChangeSet> _ChangeSets = new List<ChangeSet>();
        /// <summary>
        /// Built fresh on each access from the playing, bench and out-of-bench lists. Runners and
        /// changed members are not included, so UpdateControlByModeType resets runner visibility
        /// separately.
        /// </summary>
        private List<GameMember> AllMembers
        {
            get
            {
                var allMembers = new List<GameMember>();
                allMembers.AddRange(_PlayingMembers);
                allMembers.AddRange(_SubMembers);
                allMembers.AddRange(_OutsideMembers);
                return allMembers;
            }
        }

        private int FirstAssignedMemberIndex { get; set; } = InvalidItemIndex;
        private int SecondAssignedMemberIndex { get; set; } = InvalidItemIndex;
        /// <summary>
        /// Hit rectangles from the last paint, two per visible row. The name cell sits at an even
        /// index and the position cell at the following odd index; on canvases that draw no
        /// position that cell is Rectangle.Zero. Example: the third visible row owns indexes 4 and
        /// 5.
        /// </summary>
        private readonly IList<Rectangle> _TouchRectsForPlaying = new List<Rectangle>();
        private readonly IList<Rectangle> _TouchRectsForSub = new List<Rectangle>();
        private readonly IList<Rectangle> _TouchRectsForOutside = new List<Rectangle>();
        private readonly IList<Rectangle> _TouchRectsForRunnerChange = new List<Rectangle>();
        /// <summary>
        /// Picks the rectangle list by the member collection a canvas painted, so painting and hit
        /// testing must pass the same collection instance.
        /// </summary>
        private readonly Dictionary<ObservableCollection<GameMember>, IList<Rectangle>> _TouchRectMap
            = new Dictionary<ObservableCollection<GameMember>, IList<Rectangle>>();
        /// <summary>
        /// True when the current press landed on the item already selected in the same list, which
        /// makes its release a confirming tap. Cleared when the finger moves to another item.
        /// </summary>
        private bool _CanAssignTouching;
        /// <summary>
        /// Touch item index, not member index, where the current press began.
        /// </summary>
        private int _PressItemIndex = InvalidItemIndex;
        /// <summary>
        /// Last touch item selected by a press or a move, kept with its list. A press on that same
        /// item and list is what arms _CanAssignTouching.
        /// </summary>
        private int _PreviousSelectedIndex = InvalidItemIndex;
        private ObservableCollection<GameMember> _PreviousSelectedMembers;
        /// <summary>
        /// Id of the touch being tracked, so that Moved events from other fingers are ignored.
        /// </summary>
        private long _TouchArgsId = -1;
        /// <summary>
        /// Text log of the mode, list counts and each change made. Initialize restarts it; when
        /// replaying a change fails in ApplyData, it is written to the info log and used as the
        /// exception message.
        /// </summary>
        private string _OperationTrace = string.Empty;

        /// <summary>
        /// True once the first pick is confirmed. Later selections then go to the second pick, and
        /// the first row is drawn filled with the change label.
        /// </summary>
        private bool OneAssigned { get; set; } = false;
        /// <summary>
        /// True when the first pick was a position cell in a mode that allows position changes.
        /// ChangeMember then swaps defensive positions instead of players.
        /// </summary>
        private bool IsPositionChanging { get; set; } = false;
        /// <summary>
        /// Whether the out-of-bench column is shown. It narrows the name and position columns and
        /// hides the batting-order numbers.
        /// </summary>
        private bool OutsideMemberVisible { get; set; }

        /// <summary>
        /// Pre-game modes, in which swaps reorder the roster instead of recording substitutions.
        /// </summary>
        private bool IsStartingMode => CurrentModeType == ModeType.OrderSetting || CurrentModeType == ModeType.StartingPitcher;

        /// <summary>
        /// Modes where tapping the position cell starts a position swap. In the other modes the
        /// position cell acts like the name cell.
        /// </summary>
        private bool CanChangeDefensePosition
            => CurrentModeType == ModeType.OrderSetting
            || CurrentModeType == ModeType.DefenseChange
            || CurrentModeType == ModeType.StartingPitcher
            || CurrentModeType == ModeType.PitcherChange;

        /// <summary>
        /// Browse modes allow selection for viewing abilities, but they never confirm a change and
        /// write nothing back.
        /// </summary>
        private bool IsBrowse => CurrentModeType == ModeType.BrowseBatter || CurrentModeType == ModeType.BrowsePitcher;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MemberSelectView()
        {
            InitializeComponent();

            // Binds each working list to its own rectangle list. The runner list gets a separate
            // one because it is painted on the playing canvas in place of the playing list.
            _TouchRectMap.Add(_PlayingMembers, _TouchRectsForPlaying);
            _TouchRectMap.Add(_SubMembers, _TouchRectsForSub);
            _TouchRectMap.Add(_OutsideMembers, _TouchRectsForOutside);
            _TouchRectMap.Add(_RunnerMembers, _TouchRectsForRunnerChange);
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // Resets the selection and repaints before the references below are dropped.
            ClearTouchInfo();

            TeamSetting = null;
            GameData = null;
            _PlayingMembers = null;
            _SubMembers = null;
            _OutsideMembers = null;
            _RunnerMembers = null;
            _ChangedMembers = null;
            _ChangeSets = null;
            FirstAssignedMembers = null;
        }

        /// <summary>
        /// View closed delegate
        /// </summary>
        public event CloseViewDelegate Close;

        /// <summary>
        /// Get <see cref="ViewType">ViewType</see>
        /// </summary>
        public ViewType GetViewType => ViewType.MemberSelectView;

        /// <summary>
        /// Hides the view before raising Close. The result is true after OK has applied the edits
        /// and false on Cancel.
        /// </summary>
        private void CloseView(bool result = true)
        {
            IsVisible = false;
            Close?.Invoke(result);
        }

        /// <summary>
        /// 順番決めと投手決めの編成用のInitialize
        /// </summary>
        /// <param name="teamSetting"></param>
        public void Initialize(TeamSetting teamSetting)
        {
            // Pre-game entry point. It builds a GameData for the given team on both sides and puts
            // its first three playing members on first, second and third base, so the team needs
            // at least three playing members. It then continues in OrderSetting mode.
            var gameData = new GameData(teamSetting, teamSetting, true, true);
            gameData.SetRunnerMember(BaseKind.FirstBase, gameData.CurrentAttackTeam.CurrentPlayingMembers[0]);
            gameData.SetRunnerMember(BaseKind.SecondBase, gameData.CurrentAttackTeam.CurrentPlayingMembers[1]);
            gameData.SetRunnerMember(BaseKind.ThirdBase, gameData.CurrentAttackTeam.CurrentPlayingMembers[2]);
            Initialize(teamSetting, gameData, ModeType.OrderSetting);
        }

        /// <summary>
        /// MemberSelectViewのInitialize
        /// </summary>
        /// <param name="teamSetting"></param>
        /// <param name="gameData"></param>
        /// <param name="modeType"></param>
        public void Initialize(TeamSetting teamSetting, GameData gameData, ModeType modeType)
        {
            // The tutorial button is turned on only in OrderSetting, outside debug mode, until the
            // explanation has been seen once. This method never turns it off.
            if (!EVManager.Instance.IsDebugMode
                && modeType == ModeType.OrderSetting
                && !SystemSetting.Instance.DescribedForMemberSetting)
            {
                _TutorialButton.IsVisible = true;
            }
            _DebugButton.IsVisible = EVManager.Instance.IsDebugMode;
            TeamSetting = teamSetting;
            GameData = gameData;

            // Emptied rather than replaced because these collections are keys in _TouchRectMap.
            _PlayingMembers.Clear();
            _SubMembers.Clear();
            _OutsideMembers.Clear();
            _ChangedMembers.Clear();
            _ChangeSets.Clear();
            _RunnerMembers.Clear();
            // Edits are made to clones, so TeamSetting stays unchanged until ApplyData either
            // installs these lists or replays the changes by PlayerId.
            foreach (var player in TeamSetting.CurrentPlayingMembers)
            {
                _PlayingMembers.Add(player.Clone());
            }
            foreach (var player in TeamSetting.CurrentSubMembers)
            {
                _SubMembers.Add(player.Clone());
            }
            foreach (var player in TeamSetting.CurrentOutSideMembers)
            {
                _OutsideMembers.Add(player.Clone());
            }
            foreach (var player in TeamSetting.CurrentChangedMembers)
            {
                _ChangedMembers.Add(player.Clone());
            }

            // Runners are collected only when the user's team is batting, and the list is reversed
            // before cloning. The paint routine labels runner rows by list index, so row order and
            // the base labels must line up.
            if (GameData.UserTeamOffenseOrDefense)
            {
                var allRunnerMembers = GameData.AllRunnerMembers;
                allRunnerMembers.Reverse();
                foreach (var player in allRunnerMembers)
                {
                    _RunnerMembers.Add(player.Clone());
                }
            }

            // The outside column starts hidden. The mode is applied before the visibility checks
            // below because those checks read the cancel and outside buttons that
            // UpdateControlByModeType sets.
            SetOutsideMemberVisible(false);
            UpdateControlByModeType(modeType);

            if (gameData.ExistUserTeam)
            {
                _TeamNameText.IsVisible = false;
                // The description is shown only when neither the cancel nor the outside-member
                // button is visible. Examples are BrowseBatter, or OrderSetting with an empty
                // out-of-bench list.
                _DescriptionText.IsVisible = (!_CancelButton.IsVisible && !_OutSideMemberButton.IsVisible) ? true : false;
            }
            else
            {
                // Without a user team the view only shows the team name, with no description.
                _TeamNameText.Text = teamSetting.Name;
                _TeamNameText.IsVisible = true;
                _DescriptionText.IsVisible = false;
            }

            // The trace starts with the mode and list sizes so that later change entries can be
            // read against them.
            _OperationTrace = string.Empty;
            _OperationTrace += 
                $"modeType={modeType}, " +
                $"CurrentGameMembers.Count={TeamSetting.CurrentGameMembers.Count}, " +
                $"_PlayingMembers.Count={_PlayingMembers.Count}, " +
                $"_SubMembers.Count={_SubMembers.Count}, " +
                $"_OutsideMembers.Count={_OutsideMembers.Count}, " +
                $"_ChangedMembers.Count={_ChangedMembers.Count}";
            _OperationTrace += Environment.NewLine;

            // Shown only after all state and controls have been set.
            IsVisible = true;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // The limited-pitch check can block closing. When it does, the view stays open with
            // the edits intact.
            if (ShowNeedChangingLimitedPitcher(true))
            {
                return;
            }

            // Edits are written back before Close is raised, so listeners see the updated
            // TeamSetting. An exception from a failed check stops the close.
            ApplyData();
            CloseView(true);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Cancel is also blocked when the game state itself requires a pitcher change, since
            // discarding the edits would leave that pitcher in place.
            if (ShowNeedChangingLimitedPitcher(false))
            {
                return;
            }

            CloseView(false);
        }

        private void ChangeModeButton_Click(object sender, EventArgs e)
        {
            // Flips between the two modes of each pair: batting order and starting pitcher, pinch
            // hitter and pinch runner, pitcher and fielder change, and batter and pitcher
            // browsing.
            switch (CurrentModeType)
            {
                case ModeType.OrderSetting:
                    UpdateControlByModeType(ModeType.StartingPitcher);
                    break;
                case ModeType.StartingPitcher:
                    UpdateControlByModeType(ModeType.OrderSetting);
                    break;
                case ModeType.BatterChange:
                    UpdateControlByModeType(ModeType.RunnerChange);
                    break;
                case ModeType.RunnerChange:
                    UpdateControlByModeType(ModeType.BatterChange);
                    break;
                case ModeType.PitcherChange:
                    UpdateControlByModeType(ModeType.DefenseChange);
                    break;
                case ModeType.DefenseChange:
                    UpdateControlByModeType(ModeType.PitcherChange);
                    break;
                case ModeType.BrowseBatter:
                    UpdateControlByModeType(ModeType.BrowsePitcher);
                    break;
                case ModeType.BrowsePitcher:
                    UpdateControlByModeType(ModeType.BrowseBatter);
                    break;
                default:
                    throw new Exception("Invalid ModeType");
            }
        }

        private void OutSideMemberButton_OnClick(object sender, EventArgs e)
        {
            SetOutsideMemberVisible(!OutsideMemberVisible);
        }

        private void TutorialButton_OnClicked(object sender, EventArgs e)
        {
            // Hides the button and marks the tutorial as seen, saving the system setting so
            // Initialize no longer shows the button.
            _TutorialButton.IsVisible = false;

            Utilities.UIUtility.ShowMessageWindow(
                App.GetString("MemberSelectView_Tutorial"), "");
            SystemSetting.Instance.DescribedForMemberSetting = true;
            SaveManager.SaveSystemSetting();
        }

        private void DebugButton_OnClicked(object sender, EventArgs e)
        {
            // Debug aid that steps through the modes in enum order, wrapping from BrowsePitcher
            // back to OrderSetting. Example: BatterChange (2) becomes RunnerChange (3); for that
            // step the seventh to ninth playing members are put on the bases and the runner list
            // is rebuilt, so runner mode has rows.
            var updateControlMode = CurrentModeType;

            if (updateControlMode < ModeType.BrowsePitcher)
            {
                updateControlMode++;
                if (updateControlMode == ModeType.RunnerChange)
                {
                    GameData.SetRunnerMember(BaseKind.FirstBase, GameData.CurrentAttackTeam.CurrentPlayingMembers[6]);
                    GameData.SetRunnerMember(BaseKind.SecondBase, GameData.CurrentAttackTeam.CurrentPlayingMembers[7]);
                    GameData.SetRunnerMember(BaseKind.ThirdBase, GameData.CurrentAttackTeam.CurrentPlayingMembers[8]);
                    var allRunnerMembers = GameData.AllRunnerMembers;
                    allRunnerMembers.Reverse();
                    _RunnerMembers.Clear();
                    foreach (var player in allRunnerMembers)
                    {
                        _RunnerMembers.Add(player.Clone());
                    }
                }
            }
            else
            {
                updateControlMode = ModeType.OrderSetting;
            }

            UpdateControlByModeType(updateControlMode);
        }

        private void PlayingMemberCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            // Default layout: order column from 0 with width 20, name from 24 with width 170,
            // position from 202 with width 74. With the outside column shown, the order column
            // collapses, giving name at 4 and position at 174 with width 32. In runner mode the
            // wider order column holds base names, giving name at 58 and position at 236 with
            // width 40.
            var memberList = _PlayingMembers;
            const float orderLeft = 0f;
            var orderWidth = 20f;
            var nameLeft = orderLeft + orderWidth + 4;
            var nameWidth = 170f;
            var positionLeft = nameLeft + nameWidth + 8;
            var positionWidth = 74f;
            var runnerNumbers = new List<string>();
            if (OutsideMemberVisible)
            {
                orderWidth = 0f;
                nameLeft = orderLeft + orderWidth + 4;
                nameWidth = 162f;
                positionLeft = nameLeft + nameWidth + 8;
                positionWidth = 32f;
            }
            else if (CurrentModeType == ModeType.RunnerChange)
            {
                // Runner mode paints the runners here, and PlayingMemberCanvas_OnTouchAction
                // switches to the same list so that touches map to these rows.
                memberList = _RunnerMembers;

                orderWidth = 54f;
                nameLeft = orderLeft + orderWidth + 4;
                nameWidth = 170f;
                positionLeft = nameLeft + nameWidth + 8;
                positionWidth = 40f;

                // One label per base, in first, second, third order. A base gets a label only when
                // its runner order number is above zero.
                if (GameData.FirstRunnerOrderNumber > 0)
                    runnerNumbers.Add(App.GetString("FirstBase"));
                if (GameData.SecondRunnerOrderNumber > 0)
                    runnerNumbers.Add(App.GetString("SecondBase"));
                if (GameData.ThirdRunnerOrderNumber > 0)
                    runnerNumbers.Add(App.GetString("ThirdBase"));
            }
            const bool positionPaint = true;

            PaintMemberCanvas(canvas, memberList, nameLeft, nameWidth, positionPaint, positionLeft, positionWidth, orderLeft, orderWidth, runnerNumbers);
        }

        private void SubMemberCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            // Bench rows show names only, so there is no position or order column and only the
            // name rectangles can be hit.
            var memberList = _SubMembers;
            var nameLeft = 4f;
            var nameWidth = 182f;
            if (OutsideMemberVisible)
            {
                nameWidth = 162f;
            }
            const float positionLeft = 0f;
            const float positionWidth = 0f;
            const float orderLeft = 0f;
            const float orderWidth = 0f;
            const bool positionPaint = false;

            PaintMemberCanvas(canvas, memberList, nameLeft, nameWidth, positionPaint, positionLeft, positionWidth, orderLeft, orderWidth);
        }

        private void OutsideMemberCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;
            // When the column is hidden, the canvas is cleared and nothing is painted.
            if (!OutsideMemberVisible)
            {
                canvas.Clear();
                return;
            }

            var memberList = _OutsideMembers;
            var nameLeft = 4f;
            var nameWidth = 162f;
            const float positionLeft = 0f;
            const float positionWidth = 0f;
            const float orderLeft = 0f;
            const float orderWidth = 0f;
            const bool positionPaint = false;

            PaintMemberCanvas(canvas, memberList, nameLeft, nameWidth, positionPaint, positionLeft, positionWidth, orderLeft, orderWidth);
        }

        private void PlayingMemberCanvas_OnTouchAction(object sender, TouchActionEventArgs args)
        {
            // Must choose the same list as the paint handler; otherwise the lookup in
            // _TouchRectMap would use another list's rectangles.
            ObservableCollection<GameMember> memberList = _PlayingMembers;
            if (CurrentModeType == ModeType.RunnerChange)
            {
                memberList = _RunnerMembers;
            }
            TouchCanvas(args, memberList);
        }

        private void SubMemberCanvas_OnTouchAction(object sender, TouchActionEventArgs args)
        {
            TouchCanvas(args, _SubMembers);
        }

        private void OutsideMemberCanvas_OnTouchAction(object sender, TouchActionEventArgs args)
        {
            TouchCanvas(args, _OutsideMembers);
        }

        private void UpdateControlByModeType(ModeType modeType)
        {
            // Applies a mode in several steps. It sets the buttons and ability panels, makes every
            // roster member visible, filters rows for the mode, and finally drops any selection
            // because row indexes change with visibility.
            CurrentModeType = modeType;

            // Cancel appears only in the in-game change modes. Pre-game and browse modes close
            // through OK only.
            if (IsStartingMode || IsBrowse)
            {
                _CancelButton.IsVisible = false;
            }
            else
            {
                _CancelButton.IsVisible = true;
            }

            // The outside toggle is offered only before the game, and only if someone is outside
            // the bench.
            if (IsStartingMode && _OutsideMembers.Count > 0)
            {
                _OutSideMemberButton.IsVisible = true;
            }
            else
            {
                _OutSideMemberButton.IsVisible = false;
            }

            // The ability panels show pitching ability in the three pitcher modes and batting
            // ability otherwise.
            SetMemberAbilityMode(modeType == ModeType.StartingPitcher
                || modeType == ModeType.PitcherChange
                || modeType == ModeType.BrowsePitcher);

            foreach (var member in AllMembers)
            {
                member.Visible = true;
            }

            switch (modeType)
            {
                case ModeType.OrderSetting:
                case ModeType.DefenseChange:
                case ModeType.BrowseBatter:
                    // OrderSetting labels the list as starting members, while DefenseChange and
                    // BrowseBatter label it as current players. The toggle button names the
                    // pitcher-side mode.
                    _StartingMemberText.Text = IsStartingMode ? App.GetString("MemberSelectView_StaMem") : App.GetString("MemberSelectView_PlayingMembers");
                    if (modeType != ModeType.BrowseBatter)
                    {
                        _ChangeModeButton.Text = App.GetString("MemberSelectView_ChangePitcher");
                    }
                    else
                    {
                        _ChangeModeButton.Text = App.GetString("MemberSelectView_PitcherAbility");
                    }
                    break;

                case ModeType.BatterChange:
                    _StartingMemberText.Text = App.GetString("MemberSelectView_CurrentBatter");
                    // Only the current batter's row stays visible. The list index is one less than
                    // the batting order, so order 4 shows index 3; this assumes nine playing
                    // members.
                    for (var i = 0; i < 9; i++)
                    {
                        _PlayingMembers[i].Visible = i + 1 == GameData.CurrentBattingOrder;
                    }
                    _ChangeModeButton.Text = App.GetString("PinchRunner");
                    break;

                case ModeType.RunnerChange:
                    _StartingMemberText.Text = App.GetString("MemberSelectView_CurrentRunners");
                    // Runners are not in AllMembers, so their visibility is reset here. The
                    // playing list is left unfiltered because this canvas draws runners instead.
                    foreach (var member in _RunnerMembers)
                    {
                        member.Visible = true;
                    }
                    _ChangeModeButton.Text = App.GetString("PinchHitter");
                    break;

                case ModeType.StartingPitcher:
                case ModeType.PitcherChange:
                case ModeType.BrowsePitcher:
                    _StartingMemberText.Text = IsStartingMode ? App.GetString("MemberSelectView_StaMem") : App.GetString("MemberSelectView_PlayingMembers");
                    // On the field, the player at pitcher and anyone flagged as a pitcher stay
                    // visible. The bench and outside lists keep only pitchers.
                    foreach (var member in _PlayingMembers)
                    {
                        member.Visible = member.DefensePosition == DefensePosition.Pitcher || member.IsPitcher;
                    }
                    foreach (var member in _SubMembers)
                    {
                        member.Visible = member.IsPitcher;
                    }
                    foreach (var member in _OutsideMembers)
                    {
                        member.Visible = member.IsPitcher;
                    }
                    if (modeType != ModeType.BrowsePitcher)
                    {
                        _ChangeModeButton.Text = App.GetString("MemberSelectView_ChangeDefense");
                    }
                    else
                    {
                        _ChangeModeButton.Text = App.GetString("MemberSelectView_FielderAbility");
                    }
                    break;

                default:
                    throw new Exception("Invalid ModeType");
            }

            // Earlier picks refer to row indexes that the new visibility may have changed, so the
            // selection is cleared before repainting.
            ClearTouchInfo();

            UpdateAllCanvas();
        }

        private void SetMemberAbilityMode(bool isPitcher)
        {
            // Both ability panels switch together.
            _FirstMemberAbility.IsPitcherAbility = isPitcher;
            _SecondMemberAbility.IsPitcherAbility = isPitcher;
        }

        private void UpdateMemberAbilityControl()
        {
            // A negative index hides a panel. Otherwise the picked member becomes the panel's
            // binding context, so the panel follows the current selection.
            if (FirstAssignedMemberIndex < 0)
            {
                _FirstMemberAbility.IsVisible = false;
            }
            else
            {
                _FirstMemberAbility.BindingContext = FirstAssignedMembers[FirstAssignedMemberIndex];
                _FirstMemberAbility.IsVisible = true;
            }

            if (SecondAssignedMemberIndex < 0)
            {
                _SecondMemberAbility.IsVisible = false;
            }
            else
            {
                _SecondMemberAbility.BindingContext = SecondAssignedMembers[SecondAssignedMemberIndex];
                _SecondMemberAbility.IsVisible = true;
            }
        }

        private void SetOutsideMemberVisible(bool visible)
        {
            OutsideMemberVisible = visible;
            // Both layouts total 800 across the four columns: 220+180+180+220 when shown and
            // 290+200+0+310 when hidden, with column 2 collapsing to zero width.
            if (OutsideMemberVisible)
            {
                _MemberListGrid.ColumnDefinitions[0].Width = 220;
                _MemberListGrid.ColumnDefinitions[1].Width = 180;
                _MemberListGrid.ColumnDefinitions[2].Width = 180;
                _MemberListGrid.ColumnDefinitions[3].Width = 220;
                _OutSideMemberButton.Text = "ベンチ外を非表示";
            }
            else
            {
                _MemberListGrid.ColumnDefinitions[0].Width = 290;
                _MemberListGrid.ColumnDefinitions[1].Width = 200;
                _MemberListGrid.ColumnDefinitions[2].Width = 0;
                _MemberListGrid.ColumnDefinitions[3].Width = 310;
                _OutSideMemberButton.Text = "ベンチ外を表示";
            }
            // The canvases are repainted because the name and position widths depend on
            // OutsideMemberVisible.
            UpdateAllCanvas();
        }

        private void ApplyData()
        {
            // Browse modes never change the roster. In other modes any failed check below throws,
            // so the caller does not reach CloseView.
            if (IsBrowse)
                return;

            Assertion.Assert(GameData.ExistUserTeam, nameof(GameData) + "." + nameof(GameData.ExistUserTeam));

            // Each defensive position must be held by exactly one playing member. Single throws on
            // none or on several, and the position name is added to the exception.
            foreach (var position in DefensePositionHelper.GetEnums)
            {
                try
                {
                    _PlayingMembers.Single(m => m.DefensePosition == position);
                }
                catch (Exception ex)
                {
                    throw new Exception($"{position}ポジションがユニークでない", ex);
                }
            }
            Assertion.Assert(_PlayingMembers.Count == 9, nameof(_PlayingMembers) + ".Count == 9");

            // The working lists plus the changed players must account for exactly the team's game,
            // out-of-bench and changed members, and no member may appear twice.
            var allMembers = new List<GameMember>();
            allMembers.AddRange(_PlayingMembers);
            allMembers.AddRange(_SubMembers);
            allMembers.AddRange(_OutsideMembers);
            allMembers.AddRange(_ChangedMembers);

            var allMemberCount = TeamSetting.CurrentGameMembers.Count +
                TeamSetting.CurrentOutSideMembers.Count + TeamSetting.CurrentChangedMembers.Count;
            Assertion.Assert(allMembers.Count == allMemberCount, nameof(allMembers) + ".Count == " + nameof(allMemberCount));
            foreach (var member in allMembers)
            {
                try
                {
                    allMembers.Single(m => m == member);
                }
                catch (Exception ex)
                {
                    throw new Exception(member.Name + "：メンバが重複している", ex);
                }
            }

            // Before the game the working order becomes the roster. The playing members followed
            // by the bench form the new game member list, and the out-of-bench list is replaced
            // the same way.
            if (IsStartingMode)
            {
                var order = new List<GameMember>();
                order.AddRange(_PlayingMembers);
                order.AddRange(_SubMembers);
                TeamSetting.CurrentGameMembers.Clear();
                TeamSetting.CurrentGameMembers = order;

                var outsideOrder = _OutsideMembers.ToList();
                TeamSetting.CurrentOutSideMembers.Clear();
                TeamSetting.CurrentOutSideMembers = outsideOrder;
            }
            else
            {
                // During the game the working lists are not installed. Instead each recorded
                // substitution is replayed on TeamSetting's own members, found by PlayerId because
                // the working members are clones.
                var prevPitcher = GameData.CurrentPitcher;

                foreach (var changeSet in _ChangeSets)
                {
                    try
                    {
                        var oldMember = TeamSetting.CurrentGameMembers.SingleOrDefault(m => m.Player.PlayerId == changeSet.OldMember.Player.PlayerId);
                        var newMember = TeamSetting.CurrentGameMembers.SingleOrDefault(m => m.Player.PlayerId == changeSet.NewMember.Player.PlayerId);
                        // A pair is skipped when either player is no longer among the current game
                        // members. SingleOrDefault throws if a PlayerId matches more than once,
                        // which lands in the catch below.
                        if (oldMember != null && newMember != null)
                        {
                            TeamSetting.ChangeMember(oldMember, newMember, GameData.UserTeamOffenseOrDefense, GameData.CurrentInning);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Builds a log line with both names, whether each still appears among the
                        // game members, and the changed players. It appends the line to the trace,
                        // writes it to the info log and rethrows with the trace as the message.
                        var changeName1 = changeSet.OldMember.Name;
                        var changeName2 = changeSet.NewMember.Name;
                        var currentName1 = TeamSetting.CurrentGameMembers.FirstOrDefault(m => m.Name == changeSet.OldMember.Name)?.Name;
                        var currentName2 = TeamSetting.CurrentGameMembers.FirstOrDefault(m => m.Name == changeSet.NewMember.Name)?.Name;
                        var changedMembers = string.Empty;
                        foreach (var member in TeamSetting.CurrentChangedMembers)
                        {
                            changedMembers += $"{member.Name}, ";
                        }
                        var logMessage =
                            $"ModeType={CurrentModeType}, " +
                            $"CurrentGameMembers.Count={TeamSetting.CurrentGameMembers.Count}, " +
                            $"_ChangeSets.Count={_ChangeSets.Count}, " +
                            $"ChangeName1={changeName1}, " +
                            $"ChangeName2={changeName2}, " +
                            $"CurrentName1={currentName1}, " +
                            $"CurrentName2={currentName2}, " +
                            $"ChangedMembers={changedMembers}";

                        _OperationTrace += logMessage;
                        FirebaseService.Instance.WriteInfoLog(_OperationTrace);
                        throw new Exception(_OperationTrace, ex);
                    }

                }
                // Positions are copied row by row after the substitutions, so TeamSetting's
                // playing members must be in the same batting order as _PlayingMembers.
                // ChangeMember keeps that order by putting a substitute into the replaced player's
                // slot.
                for (var i = 0; i < 9; i++)
                {
                    TeamSetting.CurrentPlayingMembers[i].DefensePosition = _PlayingMembers[i].DefensePosition;
                }
                // A different current pitcher after the changes turns IsGearChanging off.
                if (GameData.CurrentPitcher != prevPitcher)
                {
                    GameData.IsGearChanging = false;
                }
            }

            // Runs a final consistency check on the team as a whole.
            TeamSettingBuilder.CheckTeamSetting(TeamSetting);
        }

        private bool ShowNeedChangingLimitedPitcher(bool isOk)
        {
            // Returns true and shows a message when the view must stay open because a
            // limited-pitch pitcher has reached the limit. This applies only while the user's team
            // is fielding.
            if (!GameData.ExistUserTeam || GameData.UserTeamOffenseOrDefense)
            {
                return false;
            }

            // For OK the edited lineup decides: a playing member at pitcher with LimitedPitch and
            // ThrowBallCount at or above LimitedPitchCount blocks the close. For Cancel the game's
            // own NeedChangingLimitedPitcher flag decides.
            var needChanging = isOk
                ? _PlayingMembers.FirstOrDefault(m =>
                    m.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.LimitedPitch
                        && m.PitchingResult.ThrowBallCount >= Model.Constants.LimitedPitchCount
                        && m.DefensePosition == DefensePosition.Pitcher) != null
                : GameData.NeedChangingLimitedPitcher;
            if (!needChanging)
            {
                return false;
            }

            Utilities.UIUtility.ShowMessageWindow(
                App.GetString("MemberSelectView_LimitedPitcherChange1", Model.Constants.LimitedPitchCount), "");
            return true;
        }

        private void PaintMemberCanvas(SKCanvas canvas,
            ObservableCollection<GameMember> memberList, float nameLeft, float nameWidth,
            bool positionPaint = false, float positionLeft = 0f, float positionWidth = 0f, float orderLeft = 0f, float orderWidth = 0f,
            List<string> runnerNumbers = null)
        {
            // Draws one list and rebuilds its hit rectangles. Rows are stacked by visible
            // position, not list index, and hidden members get neither drawing nor rectangles.
            var textSize = 22f;
            var height = 6f;
            var rectHeight = 36f;
            var pitch = 44f;
            const float delta = 4f;
            var visibleNo = 0;
            canvas.Clear();

            var rects = _TouchRectMap[memberList];
            rects.Clear();
            for (var index = 0; index < memberList.Count; index++)
            {
                var member = memberList[index];
                // Each visible row starts 44 below the previous one, beginning at 6. Example: the
                // third visible row starts at 6 + 44 × 2 = 94.
                var top = height + pitch * visibleNo;
                if (member.Visible)
                {
                    visibleNo++;

                    // The hit area widens the name cell by 4 on each side and starts 4 above the
                    // row with the full 44 height. Rows therefore tile without gaps: the first
                    // covers −2 to 42 and the second 42 to 86.
                    var memberRect = new Rectangle(nameLeft - delta, top - delta, nameWidth + delta * 2, pitch);
                    rects.Add(memberRect);
                    var positionRect = Rectangle.Zero;
                    if (positionPaint)
                    {
                        positionRect = new Rectangle(positionLeft - delta, memberRect.Top, positionWidth + delta * 2, memberRect.Height);
                    }
                    // A position rectangle is added even when it is Rectangle.Zero. This keeps the
                    // two-per-row layout that GetMemberIndexFromTouchItemIndex relies on.
                    rects.Add(positionRect);

                    // The first pick is outlined while still tentative and filled black once
                    // confirmed. During a position swap the highlight goes on the position cell.
                    if (FirstAssignedMembers == memberList && index == FirstAssignedMemberIndex)
                    {
                        var drawRect = IsPositionChanging ? positionRect : memberRect;
                        if (!OneAssigned)
                        {
                            SkiaSharpHelper.DrawRect(
                                canvas, drawRect.ToSKRect(), GradientColor.Transparent,
                                UIConstants.SelectColorForListView, Color.Transparent, 0f);
                        }
                        else
                        {
                            SkiaSharpHelper.DrawRect(
                                canvas, drawRect.ToSKRect(), GradientColor.BlackBrush, Color.Transparent, Color.Transparent, 0f);
                        }
                    }

                    // The second pick is outlined the same way. Both highlights are drawn before
                    // the text so that the text stays on top.
                    if (SecondAssignedMembers == memberList && index == SecondAssignedMemberIndex)
                    {
                        var drawRect = IsPositionChanging ? positionRect : memberRect;
                        SkiaSharpHelper.DrawRect(
                            canvas, drawRect.ToSKRect(), GradientColor.Transparent, UIConstants.SelectColorForListView, Color.Transparent, 0f);
                    }

                    var textRect = new Rectangle(nameLeft, top, nameWidth, rectHeight).ToSKRect();
                    SkiaSharpHelper.DrawMemberNameControl(canvas, member, textRect, textSize);

                    if (positionPaint)
                    {
                        var positionTextRect = new Rectangle(positionLeft, top, positionWidth, rectHeight).ToSKRect();
                        SkiaSharpHelper.DrawDefensePosition(canvas, member, positionTextRect, textSize);


                        if (!OutsideMemberVisible)
                        {
                            var orderTextRect = new Rectangle(orderLeft, top, orderWidth, rectHeight).ToSKRect();
                            // The order column shows index + 1 as the batting order, or in runner
                            // mode the base label for that row. Both use the list index, so in a
                            // pitcher mode a lone visible pitcher in the sixth slot still shows 6.
                            var orderText = CurrentModeType != ModeType.RunnerChange || runnerNumbers == null
                                ? (index + 1).ToString() : runnerNumbers[index];
                            var orderTextColor = Color.Blue;
                            SkiaSharpHelper.DrawText(canvas, orderTextRect, orderText, textSize, orderTextColor, GradientColor.Transparent, false, false);
                        }
                    }

                    // The confirmed first pick gets the change label over its name, or over the
                    // position cell shifted 47 to the left when swapping positions.
                    if (FirstAssignedMembers == memberList && index == FirstAssignedMemberIndex && OneAssigned)
                    {
                        var changeRect = new Rectangle(
                            IsPositionChanging ? positionLeft - 47f : nameLeft, memberRect.Y, 70, memberRect.Height).ToSKRect();
                        SkiaSharpHelper.DrawText(canvas, changeRect, AppResources.MemberSelectView_Change,
                            30f, Color.Transparent, GradientColor.DarkGrayBrush, true, true);
                    }
                }
            }
        }

        private void TouchCanvas(TouchActionEventArgs args, ObservableCollection<GameMember> memberList)
        {
            // Turns touches into picks: a press selects the item under it, and a second press and
            // release on the same item confirms. Example: tap A, tap A again (first pick
            // confirmed), tap B, tap B again (ChangeMember runs). Tapping A again after confirming
            // it cancels everything.
            var type = args.Type;
            switch (type)
            {
                case TouchActionType.Pressed:
                    var pressItemIndex = GetCanvasItemIndex(args.Location, memberList);
                    // Presses outside every rectangle are ignored and leave both the selection and
                    // the tracked touch unchanged.
                    if (pressItemIndex == InvalidItemIndex)
                    {
                        return;
                    }
                    // Confirmation is armed only when this press hits the item already selected
                    // from the same list. The name and position cells of one row count as
                    // different items.
                    _CanAssignTouching = pressItemIndex == _PreviousSelectedIndex && memberList == _PreviousSelectedMembers;

                    _TouchArgsId = args.Id;
                    _PressItemIndex = pressItemIndex;
                    _PreviousSelectedIndex = pressItemIndex;
                    _PreviousSelectedMembers = memberList;
                    SelectItem(pressItemIndex, memberList);
                    break;

                case TouchActionType.Moved:
                    // Dragging moves the selection with the finger, and leaving the pressed item
                    // disarms confirmation. Moving off all rows passes −1, which makes SelectItem
                    // clear the current pick.
                    if (args.Id != _TouchArgsId) return;
                    var moveItemIndex = GetCanvasItemIndex(args.Location, memberList);
                    if (moveItemIndex == _PreviousSelectedIndex) return;
                    if (moveItemIndex != _PressItemIndex)
                    {
                        _CanAssignTouching = false;
                    }
                    _PreviousSelectedIndex = moveItemIndex;
                    _PreviousSelectedMembers = memberList;
                    SelectItem(moveItemIndex, memberList);
                    break;

                case TouchActionType.Released:
                    _TouchArgsId = InvalidItemIndex;
                    // Browse modes only select for viewing and never confirm.
                    if (IsBrowse) return;
                    var releaseItemIndex = GetCanvasItemIndex(args.Location, memberList);
                    if (_CanAssignTouching && releaseItemIndex == _PressItemIndex)
                    {
                        // The first confirm locks the first pick. Confirming the same item as the
                        // second pick cancels everything, as does a pick without a list; otherwise
                        // the pair is applied.
                        if (!OneAssigned)
                        {
                            SoundManager.PlayEffect(SoundEffectKind.MiddleClick);
                            OneAssigned = true;
                            UpdateAllCanvas();
                        }
                        else if (SecondAssignedMembers == FirstAssignedMembers && SecondAssignedMemberIndex == FirstAssignedMemberIndex)
                        {
                            SoundManager.PlayEffect(SoundEffectKind.Erase);
                            ClearTouchInfo();
                        }
                        else if (FirstAssignedMembers == null || SecondAssignedMembers == null)
                        {
                            SoundManager.PlayEffect(SoundEffectKind.Erase);
                            ClearTouchInfo();
                        }
                        else
                        {
                            SoundManager.PlayEffect(SoundEffectKind.MiddleClick);
                            ChangeMember();
                        }
                    }
                    else
                    {
                        // A release away from the pressed item, or without an armed press, keeps
                        // the current selection as it is.
                        _CanAssignTouching = false;
                    }
                    break;

                case TouchActionType.Cancelled:
                    // A cancelled touch drops the whole selection.
                    ClearTouchInfo();
                    break;
            }
        }

        private void ChangeMember()
        {
            // Applies the confirmed pair. Before the game it swaps the two rows. During the game
            // one pick must be on the bench and the other in play; the bench player replaces the
            // other, who moves to the changed list. A position swap exchanges the two defensive
            // positions.
            Assertion.NotNull(FirstAssignedMembers, nameof(FirstAssignedMembers));
            Assertion.NotNull(SecondAssignedMembers, nameof(SecondAssignedMembers));

            if (!IsPositionChanging)
            {
                var firstAssignedMember = FirstAssignedMembers[FirstAssignedMemberIndex];
                var secondAssignedMember = SecondAssignedMembers[SecondAssignedMemberIndex];
                Assertion.NotNull(firstAssignedMember, nameof(firstAssignedMember));
                Assertion.NotNull(secondAssignedMember, nameof(secondAssignedMember));

                if (IsStartingMode)
                {
                    // When a sub and a fielder are swapped, the sub takes the fielder's position
                    // and the fielder becomes Sub, so each position stays on exactly one playing
                    // member.
                    if (firstAssignedMember.DefensePosition.IsSub() && !secondAssignedMember.DefensePosition.IsSub())
                    {
                        firstAssignedMember.DefensePosition = secondAssignedMember.DefensePosition;
                        secondAssignedMember.DefensePosition = DefensePosition.Sub;
                    }
                    else if (!firstAssignedMember.DefensePosition.IsSub() && secondAssignedMember.DefensePosition.IsSub())
                    {
                        secondAssignedMember.DefensePosition = firstAssignedMember.DefensePosition;
                        firstAssignedMember.DefensePosition = DefensePosition.Sub;
                    }
                    // Rows are exchanged across or within lists, and two fielders keep their own
                    // positions while trading batting slots. Example: swapping the leadoff center
                    // fielder with the cleanup first baseman makes the first baseman bat first,
                    // still at first base.
                    FirstAssignedMembers[FirstAssignedMemberIndex] = secondAssignedMember;
                    SecondAssignedMembers[SecondAssignedMemberIndex] = firstAssignedMember;
                    _OperationTrace +=
                        $"ChangeMember(), 試合開始前, firstAssignedMember.Name={firstAssignedMember.Name}, secondAssignedMember.Name={secondAssignedMember.Name}, ";
                }
                else
                {
                    if (firstAssignedMember.DefensePosition.IsSub() && !secondAssignedMember.DefensePosition.IsSub())
                    {
                        // The bench player takes the fielder's position and list slot, so the
                        // batting order is preserved, and the replaced player is marked Outside.
                        firstAssignedMember.DefensePosition = secondAssignedMember.DefensePosition;
                        secondAssignedMember.DefensePosition = DefensePosition.Outside;
                        SecondAssignedMembers[SecondAssignedMemberIndex] = firstAssignedMember;

                        if (FirstAssignedMemberIndex >= FirstAssignedMembers.Count || FirstAssignedMemberIndex < 0)
                        {
                            throw new Exception(
                                $"MemberSelectView.AssignItem1: ModeType={CurrentModeType}, " +
                                $"SecondAssignedMemberIndex={SecondAssignedMemberIndex}, SecondAssignedMembers.Count={SecondAssignedMembers.Count}, " +
                                $"FirstAssignedMemberIndex={FirstAssignedMemberIndex}, FirstAssignedMembers.Count={FirstAssignedMembers.Count}, "
                                );
                        }
                        // The substitute's old bench row is removed after its index is checked.
                        // The replaced player is recorded in _ChangedMembers and as a pair for
                        // ApplyData.
                        FirstAssignedMembers.RemoveAt(FirstAssignedMemberIndex);

                        _ChangedMembers.Add(secondAssignedMember);
                        _ChangeSets.Add(new ChangeSet { OldMember = secondAssignedMember, NewMember = firstAssignedMember });
                        _OperationTrace +=
                            $"ChangeMember(), 一人目が控え, secondAssignedMember.Name={secondAssignedMember.Name}, firstAssignedMember.Name={firstAssignedMember.Name}, ";
                    }
                    else if (!firstAssignedMember.DefensePosition.IsSub() && secondAssignedMember.DefensePosition.IsSub())
                    {
                        // Mirror case, with the player in play picked first; the substitute moves
                        // into the first pick's slot.
                        secondAssignedMember.DefensePosition = firstAssignedMember.DefensePosition;
                        firstAssignedMember.DefensePosition = DefensePosition.Outside;
                        FirstAssignedMembers[FirstAssignedMemberIndex] = secondAssignedMember;

                        if (SecondAssignedMemberIndex >= SecondAssignedMembers.Count || SecondAssignedMemberIndex < 0)
                        {
                            throw new Exception(
                                $"MemberSelectView.AssignItem2: ModeType={CurrentModeType}, " +
                                $"SecondAssignedMemberIndex={SecondAssignedMemberIndex}, SecondAssignedMembers.Count={SecondAssignedMembers.Count}, " +
                                $"FirstAssignedMemberIndex={FirstAssignedMemberIndex}, FirstAssignedMembers.Count={FirstAssignedMembers.Count}");
                        }
                        SecondAssignedMembers.RemoveAt(SecondAssignedMemberIndex);
                        _ChangedMembers.Add(firstAssignedMember);
                        _ChangeSets.Add(new ChangeSet { OldMember = firstAssignedMember, NewMember = secondAssignedMember });
                        _OperationTrace +=
                            $"ChangeMember(), 一人目が試合中, firstAssignedMember.Name={firstAssignedMember.Name}, secondAssignedMember.Name={secondAssignedMember.Name}, ";
                    }
                    else
                    {
                        // During the game, two bench players or two players in play cannot be
                        // swapped, so the selection is dropped without any change.
                        SoundManager.PlayEffect(SoundEffectKind.Erase);
                        ClearTouchInfo();
                        return;
                    }

                    _OperationTrace += $"CurrentGameMembers.Count={TeamSetting.CurrentGameMembers.Count}, " +
                        $"_ChangeSets.Last().OldMember.Name={_ChangeSets.LastOrDefault()?.OldMember?.Name}, " +
                        $"_ChangeSets.Last().NewMember.Name={_ChangeSets.LastOrDefault()?.NewMember?.Name}";
                    _OperationTrace += Environment.NewLine;
                }
            }
            else
            {
                _OperationTrace += "ChangeMember(), 守備位置変更, ";
                _OperationTrace += Environment.NewLine;
                // Positions are swapped only inside one list; picks on different canvases cancel.
                if (FirstAssignedMembers != SecondAssignedMembers)
                {
                    SoundManager.PlayEffect(SoundEffectKind.Erase);
                    ClearTouchInfo();
                    return;
                }

                // Only the two DefensePosition values change and the rows stay where they are.
                // Example: picking the pitcher's and then the catcher's position cell makes them
                // trade P and C.
                var tempDefense = FirstAssignedMembers[FirstAssignedMemberIndex].DefensePosition;
                var pairDefense = SecondAssignedMembers[SecondAssignedMemberIndex].DefensePosition;
                FirstAssignedMembers[FirstAssignedMemberIndex].DefensePosition = pairDefense;
                SecondAssignedMembers[SecondAssignedMemberIndex].DefensePosition = tempDefense;
            }

            // Clears the selection and repaints the changed rows.
            ClearTouchInfo();

            // After the first pre-game player swap outside debug mode, a one-time explanation of
            // defensive positions is shown and recorded in the saved settings.
            if (!EVManager.Instance.IsDebugMode
                && !IsPositionChanging
                && IsStartingMode
                && !SystemSetting.Instance.DescribedForDefensePosition)
            {
                Utilities.UIUtility.ShowMessageWindow(
                    App.GetString("MemberSelectView_DescribedForDefensePosition"), "");
                SystemSetting.Instance.DescribedForDefensePosition = true;
                SaveManager.SaveSystemSetting();
            }
        }

        private void ClearTouchInfo()
        {
            // Drops both picks and all touch tracking, then repaints and hides both ability
            // panels.
            OneAssigned = false;

            _TouchArgsId = InvalidItemIndex;
            _PressItemIndex = InvalidItemIndex;
            _CanAssignTouching = false;
            _PreviousSelectedIndex = InvalidItemIndex;
            _PreviousSelectedMembers = null;
            FirstAssignedMembers = null;
            FirstAssignedMemberIndex = InvalidItemIndex;
            SecondAssignedMembers = null;
            SecondAssignedMemberIndex = InvalidItemIndex;

            IsPositionChanging = false;

            UpdateAllCanvas();
            UpdateMemberAbilityControl();
        }

        private void SelectItem(int touchItemIndex, ObservableCollection<GameMember> memberList)
        {
            // Stores a touch item as the first pick until it is confirmed, and as the second pick
            // afterwards. An index of −1 clears whichever pick is current.
            if (touchItemIndex == InvalidItemIndex)
            {
                if (!OneAssigned)
                {
                    FirstAssignedMembers = null;
                    FirstAssignedMemberIndex = InvalidItemIndex;
                    IsPositionChanging = false;
                }
                else
                {
                    SecondAssignedMembers = null;
                    SecondAssignedMemberIndex = InvalidItemIndex;
                }
                UpdateAllCanvas();
                UpdateMemberAbilityControl();
                return;
            }

            var (memberIndex, selectedPosition) = GetMemberIndexFromTouchItemIndex(touchItemIndex, memberList);

            if (!OneAssigned)
            {
                FirstAssignedMembers = memberList;
                FirstAssignedMemberIndex = memberIndex;
                // Position swaps start only from a position cell in a mode that allows them. The
                // second pick's cell type is not checked.
                if (CanChangeDefensePosition && selectedPosition)
                {
                    IsPositionChanging = true;
                }
                else
                {
                    IsPositionChanging = false;
                }
            }
            else
            {
                SecondAssignedMembers = memberList;
                SecondAssignedMemberIndex = memberIndex;
            }

            UpdateAllCanvas();
            UpdateMemberAbilityControl();
        }

        private (int rowNo, bool selectedPosition) GetMemberIndexFromTouchItemIndex(int touchItemIndex, ObservableCollection<GameMember> memberList)
        {
            // Converts a touch item index to a list index: halving gives the visible row, and an
            // odd index means the position cell. Example: item 5 is the position cell of visible
            // row 2, and the loop returns the list index of the third visible member, skipping
            // hidden ones.
            var touchRowNo = touchItemIndex / 2;
            var selectedPosition = touchItemIndex % 2 == 1;
            var visibleNo = -1;
            var rowNo = 0;
            for (var i = 0; i < memberList.Count; i++)
            {
                if (memberList[i].Visible)
                {
                    visibleNo++;
                    if (visibleNo == touchRowNo)
                    {
                        rowNo = i;
                        break;
                    }
                }
            }

            // If no visible member matches, the result falls back to list index 0.
            return (rowNo, selectedPosition);
        }

        private int GetCanvasItemIndex(Point location, ObservableCollection<GameMember> memberList)
        {
            // Hit-tests against the rectangles recorded by the last paint of this list and returns
            // the first one containing the point. Zero-size position entries are skipped.
            var rects = _TouchRectMap[memberList];
            for (var i = 0; i < rects.Count; i++)
            {
                var rect = rects[i];
                if (!rect.IsEmpty && rect.Contains(location))
                {
                    return i;
                }
            }
            return InvalidItemIndex;
        }

        private void UpdateAllCanvas()
        {
            // Invalidation repaints through the PaintSurface handlers, which also rebuild the hit
            // rectangles used by the next touch.
            _PlayingMemberCanvas.InvalidateSurface();
            _SubMemberCanvas.InvalidateSurface();
            _OutsideMemberCanvas.InvalidateSurface();
        }
    }
}

/*
 * Drives the on-screen state of a fast-running baseball game from one GameData object: a left and
 * a right column of nine lineup slots, an offense or defense label for each side, each current
 * pitcher's stamina, a panel for the latest batter's result, a small field view and a score board.
 * Initialize stores the GameData and decides which team goes in which column, and every later
 * update reads from that stored reference. Both public update methods go through
 * UpdateControlInternal. That method rebinds everything and then hides the batter panel, so
 * UpdateControlAfterEndBatter has to fill the panel again after calling it. Initialize must run
 * before any update, and Dispose clears the reference again.
 */
using AudioLibrary;
using Model.Event;
using Model.Game.Data;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Xamarin.Forms;

namespace Brivivel.UI.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HighSpeedGameView : ContentView, IView
    {
        /// <summary>
        /// Set by Initialize and read by every update method; it is null before Initialize and
        /// after Dispose, and an update in either state throws NullReferenceException on the first
        /// member access.
        /// </summary>
        private GameData GameData { get; set; }

        public HighSpeedGameView()
        {
            // Builds the XAML-declared controls, the underscore-prefixed fields used below; the
            // XamlCompilation attribute on the class makes this XAML compiled at build time rather
            // than parsed at run time.
            this.InitializeComponent();
        }

        #region IView 実装

        public void Dispose()
        {
            // Only drops the game reference; the view stays as it is and Close keeps its
            // subscribers.
            this.GameData = null;
        }

        /// <summary>
        /// ビューを閉じるためのデリゲート
        /// </summary>
        public event CloseViewDelegate Close;

        /// <summary>
        /// A fixed value, the same for every instance of this view.
        /// </summary>
        public ViewType GetViewType => ViewType.HighSpeedGameView;

        private void CloseView()
        {
            // The view is hidden before Close is raised; the null-conditional call makes raising
            // it with no subscribers a no-op.
            this.IsVisible = false;
            this.Close?.Invoke(true);
        }

        #endregion

        /// <summary>
        /// ゲームデータを引数に、初期化
        /// </summary>
        public void Initialize(GameData gameData)
        {
            this.GameData = gameData;
            // The header text comes from the EVManager singleton, not from the gameData passed in.
            this._GameInformation.Text = EVManager.Instance.CurrentCupOrUserKoshienInfo;

            // Column 1 (left) always holds the user team when one exists, otherwise the top team,
            // so only the user case needs a choice of labels.
            if (this.GameData.ExistUserTeam)
            {
                // UserTeamTopOrBottom true means the user bats first: left gets 先攻 (batting first)
                // and right gets 後攻 (batting second); false swaps them.
                if (this.GameData.UserTeamTopOrBottom)
                {
                    //ユーザーチームが表
                    this._TopOrBottomText1.Text = "先攻";
                    this._TopOrBottomText2.Text = "後攻";
                }
                else
                {
                    //ユーザーチームが裏
                    this._TopOrBottomText1.Text = "後攻";
                    this._TopOrBottomText2.Text = "先攻";
                }
            }
            else
            {
                // Without a user team the left column is the top team, which always bats first, so
                // the labels are fixed.
                this._TopOrBottomText1.Text = "先攻";
                this._TopOrBottomText2.Text = "後攻";
            }

            // Despite their names, _UserTeamName and _ComTeamName are simply the left and right
            // name labels; with no user team they show the top and bottom teams, matching the
            // column choice above.
            if (this.GameData.ExistUserTeam)
            {
                //ユーザのチームと対戦相手のチームのチーム名称を設定
                this._UserTeamName.Text = this.GameData.UserTeamSetting.Name;
                this._ComTeamName.Text = this.GameData.ComTeamSetting.Name;
                // The description is shown only when a user team takes part.
                this._Description.IsVisible = true;
            }
            else
            {
                //先攻、後攻のチーム名称を設定
                this._UserTeamName.Text = this.GameData.TopTeamSetting.Name;
                this._ComTeamName.Text = this.GameData.BottomTeamSetting.Name;
                // The score board is initialized after the names are set and before
                // UpdateControlInternal calls its Update, and the view is made visible only once
                // every control has been filled.
                this._Description.IsVisible = false;
            }

            //スコアボードを初期化
            this._ScoreBoard.Initialize(this.GameData);

            //コントロールを更新
            this.UpdateControlInternal();

            //表示させる
            this.IsVisible = true;
        }

        /// <summary>
        /// コントロールを更新させる
        /// </summary>
        public void UpdateControl()
        {
            // Leaves the batter panel hidden and empty, because UpdateControlInternal always
            // resets it.
            this.UpdateControlInternal();
        }

        /// <summary>
        /// 終了したバッターの結果に関わるコントロールを更新
        /// </summary>
        public void UpdateControlAfterEndBatter()
        {
            // Must come first: UpdateControlInternal hides and clears the batter panel, so calling
            // it after the lines below would blank the result just written.
            this.UpdateControlInternal();

            this._CurrentBatterInfo.IsVisible = true;

            //コントロールの更新
            this._CurrentOrderNumber.Text = this.GameData.CurrentBattingOrder.ToString();
            // The member and result labels take their text from bindings on the object set as
            // BindingContext, not from text assigned here.
            this._CurrentMemberName.BindingContext = this.GameData.CurrentBatter;
            this._CurrentBattingResult.BindingContext = this.GameData.LatestBattingResult;

            // The hit sound plays only when the last batter added runs: for example LatestAddScore
            // 2 plays BallHit, and 0 stays silent.
            if (GameData.LatestAddScore > 0)
            {
                SoundManager.PlayEffect(SoundEffectKind.BallHit, false);
            }
        }

        /// <summary>
        /// コントロールを更新
        /// </summary>
        private void UpdateControlInternal()
        {
            //選手名の更新
            //打順の更新
            if (this.GameData.ExistUserTeam)
            {
                // Left column is the user team and right the computer team. Index i is lineup slot
                // i, so CurrentPlayingMembers must hold at least nine entries or the indexing
                // throws.
                var userTeamSetting = this.GameData.UserTeamSetting;
                this._MemberName0L.BindingContext = userTeamSetting.CurrentPlayingMembers[0];
                this._MemberName1L.BindingContext = userTeamSetting.CurrentPlayingMembers[1];
                this._MemberName2L.BindingContext = userTeamSetting.CurrentPlayingMembers[2];
                this._MemberName3L.BindingContext = userTeamSetting.CurrentPlayingMembers[3];
                this._MemberName4L.BindingContext = userTeamSetting.CurrentPlayingMembers[4];
                this._MemberName5L.BindingContext = userTeamSetting.CurrentPlayingMembers[5];
                this._MemberName6L.BindingContext = userTeamSetting.CurrentPlayingMembers[6];
                this._MemberName7L.BindingContext = userTeamSetting.CurrentPlayingMembers[7];
                this._MemberName8L.BindingContext = userTeamSetting.CurrentPlayingMembers[8];

                // Position labels share the same member object as the name label in the same slot,
                // so name and position always describe one player.
                this._Position0L.BindingContext = userTeamSetting.CurrentPlayingMembers[0];
                this._Position1L.BindingContext = userTeamSetting.CurrentPlayingMembers[1];
                this._Position2L.BindingContext = userTeamSetting.CurrentPlayingMembers[2];
                this._Position3L.BindingContext = userTeamSetting.CurrentPlayingMembers[3];
                this._Position4L.BindingContext = userTeamSetting.CurrentPlayingMembers[4];
                this._Position5L.BindingContext = userTeamSetting.CurrentPlayingMembers[5];
                this._Position6L.BindingContext = userTeamSetting.CurrentPlayingMembers[6];
                this._Position7L.BindingContext = userTeamSetting.CurrentPlayingMembers[7];
                this._Position8L.BindingContext = userTeamSetting.CurrentPlayingMembers[8];

                // Right column: the computer team's nine members, bound the same way as the left
                // column.
                var comTeamSetting = this.GameData.ComTeamSetting;
                this._MemberName0R.BindingContext = comTeamSetting.CurrentPlayingMembers[0];
                this._MemberName1R.BindingContext = comTeamSetting.CurrentPlayingMembers[1];
                this._MemberName2R.BindingContext = comTeamSetting.CurrentPlayingMembers[2];
                this._MemberName3R.BindingContext = comTeamSetting.CurrentPlayingMembers[3];
                this._MemberName4R.BindingContext = comTeamSetting.CurrentPlayingMembers[4];
                this._MemberName5R.BindingContext = comTeamSetting.CurrentPlayingMembers[5];
                this._MemberName6R.BindingContext = comTeamSetting.CurrentPlayingMembers[6];
                this._MemberName7R.BindingContext = comTeamSetting.CurrentPlayingMembers[7];
                this._MemberName8R.BindingContext = comTeamSetting.CurrentPlayingMembers[8];

                this._Position0R.BindingContext = comTeamSetting.CurrentPlayingMembers[0];
                this._Position1R.BindingContext = comTeamSetting.CurrentPlayingMembers[1];
                this._Position2R.BindingContext = comTeamSetting.CurrentPlayingMembers[2];
                this._Position3R.BindingContext = comTeamSetting.CurrentPlayingMembers[3];
                this._Position4R.BindingContext = comTeamSetting.CurrentPlayingMembers[4];
                this._Position5R.BindingContext = comTeamSetting.CurrentPlayingMembers[5];
                this._Position6R.BindingContext = comTeamSetting.CurrentPlayingMembers[6];
                this._Position7R.BindingContext = comTeamSetting.CurrentPlayingMembers[7];
                this._Position8R.BindingContext = comTeamSetting.CurrentPlayingMembers[8];


            }
            else
            {
                // Same layout with the top team on the left and the bottom team on the right,
                // matching the names and labels chosen in Initialize.
                var topTeamSetting = this.GameData.TopTeamSetting;
                this._MemberName0L.BindingContext = topTeamSetting.CurrentPlayingMembers[0];
                this._MemberName1L.BindingContext = topTeamSetting.CurrentPlayingMembers[1];
                this._MemberName2L.BindingContext = topTeamSetting.CurrentPlayingMembers[2];
                this._MemberName3L.BindingContext = topTeamSetting.CurrentPlayingMembers[3];
                this._MemberName4L.BindingContext = topTeamSetting.CurrentPlayingMembers[4];
                this._MemberName5L.BindingContext = topTeamSetting.CurrentPlayingMembers[5];
                this._MemberName6L.BindingContext = topTeamSetting.CurrentPlayingMembers[6];
                this._MemberName7L.BindingContext = topTeamSetting.CurrentPlayingMembers[7];
                this._MemberName8L.BindingContext = topTeamSetting.CurrentPlayingMembers[8];

                this._Position0L.BindingContext = topTeamSetting.CurrentPlayingMembers[0];
                this._Position1L.BindingContext = topTeamSetting.CurrentPlayingMembers[1];
                this._Position2L.BindingContext = topTeamSetting.CurrentPlayingMembers[2];
                this._Position3L.BindingContext = topTeamSetting.CurrentPlayingMembers[3];
                this._Position4L.BindingContext = topTeamSetting.CurrentPlayingMembers[4];
                this._Position5L.BindingContext = topTeamSetting.CurrentPlayingMembers[5];
                this._Position6L.BindingContext = topTeamSetting.CurrentPlayingMembers[6];
                this._Position7L.BindingContext = topTeamSetting.CurrentPlayingMembers[7];
                this._Position8L.BindingContext = topTeamSetting.CurrentPlayingMembers[8];


                var bottomTeamSetting = this.GameData.BottomTeamSetting;
                this._MemberName0R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[0];
                this._MemberName1R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[1];
                this._MemberName2R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[2];
                this._MemberName3R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[3];
                this._MemberName4R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[4];
                this._MemberName5R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[5];
                this._MemberName6R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[6];
                this._MemberName7R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[7];
                this._MemberName8R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[8];

                this._Position0R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[0];
                this._Position1R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[1];
                this._Position2R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[2];
                this._Position3R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[3];
                this._Position4R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[4];
                this._Position5R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[5];
                this._Position6R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[6];
                this._Position7R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[7];
                this._Position8R.BindingContext = bottomTeamSetting.CurrentPlayingMembers[8];

            }

            //攻守の表示
            if (this.GameData.ExistUserTeam)
            {
                // UserTeamOffenseOrDefense true means the user is batting: left shows 攻撃中 (on
                // offense) and right 守備中 (on defense).
                if (this.GameData.UserTeamOffenseOrDefense)
                {
                    //ユーザーチームが攻撃中
                    this._IsOffenseOrDefenseText1.Text = "攻撃中";
                    this._IsOffenseOrDefenseText2.Text = "守備中";
                }
                else
                {
                    //ユーザーチームが守備中
                    this._IsOffenseOrDefenseText1.Text = "守備中";
                    this._IsOffenseOrDefenseText2.Text = "攻撃中";
                }
            }
            else
            {
                // With no user team the left column is the top team, which bats in the top half of
                // an inning, so IsCurrentInningTop true puts the left side on offense.
                if (this.GameData.IsCurrentInningTop)
                {
                    this._IsOffenseOrDefenseText1.Text = "攻撃中";
                    this._IsOffenseOrDefenseText2.Text = "守備中";
                }
                else
                {
                    this._IsOffenseOrDefenseText1.Text = "守備中";
                    this._IsOffenseOrDefenseText2.Text = "攻撃中";
                }
            }

            // The color is derived from the label text: 守備中 gives blue and anything else (攻撃中)
            // gives red, so changing those strings above would also need this comparison changed.
            this._IsOffenseOrDefenseText1.TextColor = this._IsOffenseOrDefenseText1.Text == "守備中" ? Color.Blue : Color.Red;
            this._IsOffenseOrDefenseText2.TextColor = this._IsOffenseOrDefenseText2.Text == "守備中" ? Color.Blue : Color.Red;

            //スタミナの表示
            if (this.GameData.ExistUserTeam)
            {
                // The null-conditional yields null Text when a team has no current pitcher,
                // leaving that stamina label empty; left and right follow the same team order as
                // the lineup columns.
                this._UserTeamStaminaText.Text = this.GameData.UserTeamSetting.CurrentPlayingPitcher?.RemainingStaminaString;
                this._ComTeamStaminaText.Text = this.GameData.ComTeamSetting.CurrentPlayingPitcher?.RemainingStaminaString;
            }
            else
            {
                // Without a user team the stamina labels follow the top and bottom teams, again
                // despite the user and com names on the controls.
                this._UserTeamStaminaText.Text = this.GameData.TopTeamSetting.CurrentPlayingPitcher?.RemainingStaminaString;
                this._ComTeamStaminaText.Text = this.GameData.BottomTeamSetting.CurrentPlayingPitcher?.RemainingStaminaString;
            }


            //バッターの表示をリセット
            {
                // The batter panel is cleared on every update, so only
                // UpdateControlAfterEndBatter, which refills it afterward, leaves it showing. The
                // small field view and the score board are then refreshed from the same GameData.
                this._CurrentBatterInfo.IsVisible = false;
                this._CurrentOrderNumber.Text = string.Empty;
                this._CurrentMemberName.BindingContext = null;
                this._CurrentBattingResult.BindingContext = null;
            }

            //スモールグラウンドの更新
            this._SmallGroundView.UpdateControl(this.GameData);
            //スコアボードを更新
            this._ScoreBoard.Update(this.GameData);
        }
    }
}

/*
 * Shows a baseball line score in a Xamarin.Forms view: ten inning columns with a row for the top
 * team and a row for the bottom team, plus run, hit and error totals. Initialize sets the team
 * initials and inning headers and blanks every inning cell. It must run before Update, because
 * Update's normal path only writes cells for half-innings that have been reached and leaves the
 * rest as they were. Update turns the current inning and half into a count of half-innings to
 * show, then fills cells in play order. Past the tenth inning it can switch the columns to innings
 * 11 to 15.
 */
using Common;
using Model.Game.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreBoard : ContentView
    {
        #region Constructors
        public ScoreBoard()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resets the board for a new game. The inning headers go back to the first ten innings,
        /// which also replaces the 11-to-15 headers Update writes in extra innings, and every
        /// inning cell is blanked. The R, H and E totals are not touched here.
        /// </summary>
        public void Initialize(GameData gameData)
        {
            _TopTeamInitial.Text = gameData.TopTeamSetting.InitialName;
            _BottomTeamInitial.Text = gameData.BottomTeamSetting.InitialName;
            _Inning1.Text = "一";
            _Inning2.Text = "ニ";
            _Inning3.Text = "三";
            _Inning4.Text = "四";
            _Inning5.Text = "五";
            _Inning6.Text = "六";
            _Inning7.Text = "七";
            _Inning8.Text = "八";
            _Inning9.Text = "九";
            _Inning10.Text = "十";
            _Score1_1.Text = string.Empty;
            _Score1_2.Text = string.Empty;
            _Score1_3.Text = string.Empty;
            _Score1_4.Text = string.Empty;
            _Score1_5.Text = string.Empty;
            _Score1_6.Text = string.Empty;
            _Score1_7.Text = string.Empty;
            _Score1_8.Text = string.Empty;
            _Score1_9.Text = string.Empty;
            _Score1_10.Text = string.Empty;
            _Score2_1.Text = string.Empty;
            _Score2_2.Text = string.Empty;
            _Score2_3.Text = string.Empty;
            _Score2_4.Text = string.Empty;
            _Score2_5.Text = string.Empty;
            _Score2_6.Text = string.Empty;
            _Score2_7.Text = string.Empty;
            _Score2_8.Text = string.Empty;
            _Score2_9.Text = string.Empty;
            _Score2_10.Text = string.Empty;
        }
        /// <summary>
        /// Passes extend as true, so the board switches to the extra-inning columns once the game
        /// goes past the tenth inning.
        /// </summary>
        public void Update(GameData gameData)
        {
            Update(gameData, true);
        }
        /// <summary>
        /// With extend false, innings past the tenth keep the first ten columns on screen, and the
        /// totals are blanked instead of shown.
        /// </summary>
        public void Update(GameData gameData, bool extend)
        {
            // Keeps the inning within the extension limit, which bounds how far the per-inning
            // arrays are read. In the extension branch, index 14 is read once offset reaches 29.
            Assertion.Assert(gameData.CurrentInning <= Model.Constants.ExtensionLastInning, "gameData.CurrentInning <= Constants.ExtensionLastInning");
            // Counts the half-innings finished before the current one: two for each completed
            // inning, plus one if the top half is done. Example: the bottom of the 3rd gives 2*2+1
            // = 5.
            int offset = (gameData.CurrentInning - 1) * 2 + (gameData.IsCurrentInningTop ? 0 : 1);
            // The current half-inning's own cell is also shown once its team has scored in it or
            // the game is over, so a scoreless half still in progress stays blank. Continuing the
            // example, a run in the bottom of the 3rd raises offset to 6.
            if (gameData.IsCurrentInningTop && gameData.TopTeamRunScorePerInning[gameData.CurrentInning - 1] > 0
                || !gameData.IsCurrentInningTop && gameData.BottomTeamRunScorePerInning[gameData.CurrentInning - 1] > 0
                || gameData.IsEnd)
            {
                offset++;
            }

            // The game ended after the top of the last inning with the bottom team ahead, so the
            // bottom half was never played and gets the × mark. If that inning is the ninth,
            // offset is 16+1 = 17, and the bottom-ninth cell below needs 18, so the mark is not
            // overwritten.
            if (gameData.IsEnd && gameData.TopTeamRunScore < gameData.BottomTeamRunScore && gameData.CurrentInning == Model.Constants.LastInning && gameData.IsCurrentInningTop)
            {
                _Score2_9.Text = "×";
            }

            if (gameData.CurrentInning <= 10 || !extend)
            {
                // The top cell for inning k appears once offset reaches 2k-1, and the bottom cell
                // once it reaches 2k, matching play order. With offset 5, top innings 1 to 3 and
                // bottom innings 1 and 2 are filled.
                if (offset >= 1) { _Score1_1.Text = gameData.TopTeamRunScorePerInning[0].ToString(); }
                if (offset >= 3) { _Score1_2.Text = gameData.TopTeamRunScorePerInning[1].ToString(); }
                if (offset >= 5) { _Score1_3.Text = gameData.TopTeamRunScorePerInning[2].ToString(); }
                if (offset >= 7) { _Score1_4.Text = gameData.TopTeamRunScorePerInning[3].ToString(); }
                if (offset >= 9) { _Score1_5.Text = gameData.TopTeamRunScorePerInning[4].ToString(); }
                if (offset >= 11) { _Score1_6.Text = gameData.TopTeamRunScorePerInning[5].ToString(); }
                if (offset >= 13) { _Score1_7.Text = gameData.TopTeamRunScorePerInning[6].ToString(); }
                if (offset >= 15) { _Score1_8.Text = gameData.TopTeamRunScorePerInning[7].ToString(); }
                if (offset >= 17) { _Score1_9.Text = gameData.TopTeamRunScorePerInning[8].ToString(); }
                if (offset >= 19) { _Score1_10.Text = gameData.TopTeamRunScorePerInning[9].ToString(); }
                if (offset >= 2) { _Score2_1.Text = gameData.BottomTeamRunScorePerInning[0].ToString(); }
                if (offset >= 4) { _Score2_2.Text = gameData.BottomTeamRunScorePerInning[1].ToString(); }
                if (offset >= 6) { _Score2_3.Text = gameData.BottomTeamRunScorePerInning[2].ToString(); }
                if (offset >= 8) { _Score2_4.Text = gameData.BottomTeamRunScorePerInning[3].ToString(); }
                if (offset >= 10) { _Score2_5.Text = gameData.BottomTeamRunScorePerInning[4].ToString(); }
                if (offset >= 12) { _Score2_6.Text = gameData.BottomTeamRunScorePerInning[5].ToString(); }
                if (offset >= 14) { _Score2_7.Text = gameData.BottomTeamRunScorePerInning[6].ToString(); }
                if (offset >= 16) { _Score2_8.Text = gameData.BottomTeamRunScorePerInning[7].ToString(); }
                if (offset >= 18) { _Score2_9.Text = gameData.BottomTeamRunScorePerInning[8].ToString(); }
                if (offset >= 20) { _Score2_10.Text = gameData.BottomTeamRunScorePerInning[9].ToString(); }
            }
            else
            {
                // Extra-inning view: columns 1 to 5 are relabeled 11 to 15 and the rest are
                // blanked. These labels stay until Initialize runs again.
                _Inning1.Text = "11";
                _Inning2.Text = "12";
                _Inning3.Text = "13";
                _Inning4.Text = "14";
                _Inning5.Text = "15";
                _Inning6.Text = string.Empty;
                _Inning7.Text = string.Empty;
                _Inning8.Text = string.Empty;
                _Inning9.Text = string.Empty;
                _Inning10.Text = string.Empty;
                // All cells are cleared first, because the columns now hold different innings and
                // the fills below only cover the half-innings reached so far.
                _Score1_1.Text = string.Empty;
                _Score1_2.Text = string.Empty;
                _Score1_3.Text = string.Empty;
                _Score1_4.Text = string.Empty;
                _Score1_5.Text = string.Empty;
                _Score1_6.Text = string.Empty;
                _Score1_7.Text = string.Empty;
                _Score1_8.Text = string.Empty;
                _Score1_9.Text = string.Empty;
                _Score1_10.Text = string.Empty;
                _Score2_1.Text = string.Empty;
                _Score2_2.Text = string.Empty;
                _Score2_3.Text = string.Empty;
                _Score2_4.Text = string.Empty;
                _Score2_5.Text = string.Empty;
                _Score2_6.Text = string.Empty;
                _Score2_7.Text = string.Empty;
                _Score2_8.Text = string.Empty;
                _Score2_9.Text = string.Empty;
                _Score2_10.Text = string.Empty;
                // Uses the same thresholds shifted by 20 half-innings. Inning 11 maps to column 1
                // with array index 10, so its top cell needs offset 21 and its bottom cell needs
                // 22.
                if (offset >= 21) { _Score1_1.Text = gameData.TopTeamRunScorePerInning[10].ToString(); }
                if (offset >= 23) { _Score1_2.Text = gameData.TopTeamRunScorePerInning[11].ToString(); }
                if (offset >= 25) { _Score1_3.Text = gameData.TopTeamRunScorePerInning[12].ToString(); }
                if (offset >= 27) { _Score1_4.Text = gameData.TopTeamRunScorePerInning[13].ToString(); }
                if (offset >= 29) { _Score1_5.Text = gameData.TopTeamRunScorePerInning[14].ToString(); }
                if (offset >= 22) { _Score2_1.Text = gameData.BottomTeamRunScorePerInning[10].ToString(); }
                if (offset >= 24) { _Score2_2.Text = gameData.BottomTeamRunScorePerInning[11].ToString(); }
                if (offset >= 26) { _Score2_3.Text = gameData.BottomTeamRunScorePerInning[12].ToString(); }
                if (offset >= 28) { _Score2_4.Text = gameData.BottomTeamRunScorePerInning[13].ToString(); }
                if (offset >= 30) { _Score2_5.Text = gameData.BottomTeamRunScorePerInning[14].ToString(); }
            }

            // Blanks the team totals and the _Score_R, _Score_H and _Score_E labels when extend is
            // false and the game is past the tenth inning.
            if (gameData.CurrentInning > 10 && !extend)
            {
                _Score1_R.Text = string.Empty;
                _Score2_R.Text = string.Empty;
                _Score1_H.Text = string.Empty;
                _Score2_H.Text = string.Empty;
                _Score1_E.Text = string.Empty;
                _Score2_E.Text = string.Empty;
                _Score_R.Text = string.Empty;
                _Score_H.Text = string.Empty;
                _Score_E.Text = string.Empty;
            }
            else
            {
                // Otherwise the runs come from the game totals, and the hits and errors come from
                // each team's setting. They are refreshed on every call.
                _Score1_R.Text = gameData.TopTeamRunScore.ToString();
                _Score2_R.Text = gameData.BottomTeamRunScore.ToString();
                _Score1_H.Text = gameData.TopTeamSetting.HitCount.ToString();
                _Score2_H.Text = gameData.BottomTeamSetting.HitCount.ToString();
                _Score1_E.Text = gameData.TopTeamSetting.ErrorCount.ToString();
                _Score2_E.Text = gameData.BottomTeamSetting.ErrorCount.ToString();
            }
        }
        #endregion
    }
}

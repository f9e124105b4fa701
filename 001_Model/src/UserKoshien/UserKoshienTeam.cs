/*
 * Represents one tournament entry, which is either a real team wrapping a TeamSetting or a blank
 * slot. The parameterless constructor builds the blank slot and sets IsBlankTeam, and Name,
 * SeedString and both totals check that flag before reading TeamSetting. Seed, loss, easy-mode,
 * machine name, event manager and display slots are plain properties that callers fill in after
 * construction.
 */
using Model.Event;
using Model.Game.Data;
using Model.Game.Enum;
using Model.UserKoshien.Enum;

namespace Model.UserKoshien
{
    /// <summary>甲子園大会用のチーム情報</summary>
    public class UserKoshienTeam
	{
        /// <summary>空き枠コンストラクタ</summary>
        public UserKoshienTeam()
        {
            // A blank slot still holds a TeamSetting built for TeamNumber.s003, so BossName, which
            // reads it without checking IsBlankTeam, returns that setting's boss name.
            this.TeamSetting = new TeamSettingBuilder().CreateTeamSetting(TeamNumber.s003);
            this.IsBlankTeam = true;
        }

        /// <summary>
        /// Stores the given setting as is and leaves IsBlankTeam false, so the name and totals come
        /// from it.
        /// </summary>
        public UserKoshienTeam(TeamSetting teamSetting)
        {
            this.TeamSetting = teamSetting;
        }

        /// <summary>[Referenceプロパティ] 使用するチームのデータ</summary>
        /// <remarks>TeamSettingBuilderで初期化する必要がある</remarks>
        public TeamSetting TeamSetting { get; private set; }

        /// <summary>空き枠か</summary>
        public bool IsBlankTeam { get; set; }

        /// <summary>シード番号(1～16, シードじゃなかったら0)</summary>
        public int SeedNumber { get; set; }

        /// <summary>シード番号の文字列表記</summary>
        public string SeedString
        {
            get
            {
                // SeedNumber 3 gives 第3シード, while zero or a negative number gives 空き枠 for a blank
                // slot and an empty string otherwise.
                if (this.SeedNumber > 0) { return string.Format("第{0}シード", this.SeedNumber); }
                else { return this.IsBlankTeam ? "空き枠" : string.Empty; }
            }
        }

        /// <summary>イージーモード対象のチームか</summary>
        public bool IsEasyModeTeam { get; set; }
        //=========================================================
        //	[TeamSetting]ゲッター
        //=========================================================

        /// <summary>チームデータのIDNo</summary>
        public int LoadNumber { get; set; }

        /// <summary>負けているか</summary>
        public bool Lost { get; set; }

        /// <summary> 名前を返す </summary>
        public string Name
        {
            get
            {
                // A blank slot shows the fixed dash line, and otherwise (Easy) is appended when
                // IsEasyModeTeam is set.
                if (this.IsBlankTeam) { return "------------------------------"; }   // 空き枠
                else { return this.TeamSetting.Name + (this.IsEasyModeTeam ? "(Easy)" : string.Empty); }
            }
        }

        /// <summary> 監督名を返す </summary>
        public string BossName
        {
            get { return this.TeamSetting.BossName; }
        }

        /// <summary>マシンネームを返す</summary>
        public string MachineName { get; set; }

        /// <summary>試合中の事象を扱うマネージャーを返す</summary>
        public EVManager EVManager { get; set; }

        /// <summary> チーム総合力(int)を返す </summary>
        public int Total_
        {
            get
            {
                // Blank slots report 0 here and in Total instead of the placeholder setting's
                // strength.
                if (this.IsBlankTeam) { return 0; }
                return this.TeamSetting.Total_;
            }
        }

        /// <summary> チーム総合力を返す </summary>
        public double Total
        {
            get
            {
                if (this.IsBlankTeam) { return 0.00d; }
                return this.TeamSetting.Total;
            }
        }
        //=========================================================
        //	[表示用]勝負事前ビジュアル提示データ⑤成長(表示順)
        //=========================================================

        public TournamentVisualKind TournamentVisualFirst { get; set; }

        /// <summary>
        /// The six display slots start at the enum's zero value, and this class never reads them.
        /// </summary>
        public TournamentVisualKind TournamentVisualSecond { get; set; }

        public TournamentVisualKind TournamentVisualThird { get; set; }

        public TournamentVisualKind TournamentVisualFourth { get; set; }

        public TournamentVisualKind TournamentVisualFifth { get; set; }

        public TournamentVisualKind TournamentVisualSixth { get; set; }
    }
}

/*
 * Holds the whole state of one career in a single shared instance: the user's team, the season and
 * month, the cup being played and its round, school rank points, win and loss records, draft
 * tallies and archives of the best former players. Run advances one month at a time. It pays
 * practice experience and opens each cup in its month, but does nothing while a cup is still
 * active. CreateGameManager builds a match for the current cup, and ApplyGameResult then pays game
 * experience, moves school points, records the result, advances or closes the cup and graduates
 * the third-graders after the summer. Save writes the singleton as indented XML through
 * DataContractSerializer, and Load reads such bytes back and swaps the singleton while keeping the
 * running app's mode flags. The AfterAddExp and BeforeGraduate events carry experience and
 * graduation moments to their handlers.
 */
using Common;
using Model.Event.Enum;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using Model.UserKoshien;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Model.Event
{
    /// <summary>
    /// Only members tagged DataMember reach the save file, so the mode flags, CanSave,
    /// UserKoshienSetting, the last select event and the called-game and COM score values live only
    /// in memory. DataContractSerializer builds the object without running the constructor or field
    /// initializers, which is why GetEVManager patches lists that come back null.
    /// </summary>
    [DataContract]
    public class EVManager
    {
        /// <summary>
        /// Runs once, when the type is first used, so Instance exists before any other member is
        /// touched. It builds an empty manager and then Initialize gives it a generated team name,
        /// the boss name from SystemSetting and a freshly generated squad.
        /// </summary>
        static EVManager()
        {
            Instance = new EVManager();
            Instance.Initialize();
        }

        /// <summary>
        /// Private, so outside code cannot call it; the static constructor and ChangeNewInstance
        /// use it. It sets every list to empty and starts in season 1, April. TeamSetting stays
        /// null until Initialize runs, so the season-1 assignment here only sets the field and does
        /// not reach TeamSetting.
        /// </summary>
        private EVManager()
        {
            this.MatchUpTeamNumbers = new List<TeamNumber>();
            this.SuccessiveGenerationsFielders = new List<Player>();
            this.SuccessiveGenerationsPitchers = new List<Player>();
            this.UserKoshienSetting = new UserKoshienSetting();
            this.LatestDraftPlayers = new List<Player>();
            this.EpisodePlayerTypes = new List<PlayerCreationType>();
            this.SeasonCount = 1;
            this.Month = 4;
        }

        #region シングルトン設計
        /// <summary>
        /// Replaced wholesale by SetEVManager, which both Load and ChangeNewInstance call. Code
        /// that stored an earlier reference keeps talking to the old object.
        /// </summary>
        public static EVManager Instance { get; private set; }
        #endregion

        #region モード
        /// <summary>
        /// デバッグモードか？
        /// </summary>
        public bool IsDebugMode { get; set; }

        /// <summary>
        /// シナリオモードか？
        /// falseはフリーモードか甲子園モード
        /// </summary>
        public bool IsScenarioMode { get; set; }
        #endregion

        #region セーブ関連
        /// <summary>
        /// 終了時の警告を無効とするか？
        /// </summary>
        public bool WarningClose { get; set; }

        /// <summary>
        /// セーブ可能か？
        /// </summary>
        public bool CanSave { get; set; }

        /// <summary>
        /// セーブデータ数を設定・取得する
        /// </summary>
        [DataMember]
        public int SaveDataNumber { get; set; }

        /// <summary>
        /// セーブファイルIDを取得する
        /// </summary>
        public Guid SaveFileId { get; private set; }

        /// <summary>
        /// Serialized form of SaveFileId, which is not a DataMember itself. The getter writes the
        /// Guid's standard string form and the setter parses it back, so a malformed or null string
        /// in the XML makes loading fail with an exception from the Guid constructor.
        /// </summary>
        [DataMember]
        public string SaveFileIdString
        {
            get
            {
                return this.SaveFileId.ToString();
            }
            set
            {
                this.SaveFileId = new Guid(value);
            }
        }

        /// <summary>
        /// Copied onto every GameManager's GameData by CreateGameManager. The empty-string
        /// initializer does not run during deserialization, so a save that lacks this element loads
        /// it as null.
        /// </summary>
        [DataMember]
        public string GameDataId { get; set; } = string.Empty;
        #endregion

        #region データ本体
        #region チーム情報
        /// <summary>
        /// 監督名を設定・取得する
        /// </summary>
        public string BossName
        {
            // Passes straight through to TeamSetting, so the boss name is saved inside the team
            // setting rather than as an element of its own.
            get
            {
                return this.TeamSetting.BossName;
            }

            set
            {
                this.TeamSetting.BossName = value;
            }
        }

        /// <summary>
        /// チーム名を取得する
        /// </summary>
        public string TeamName
        {
            get
            {
                return this.TeamSetting.Name;
            }
        }

        /// <summary>
        /// チーム設定を設定・取得する
        /// </summary>
        [DataMember]
        public TeamSetting TeamSetting { get; set; }
        #endregion

        #region 年度情報
        /// <summary>
        /// ○年目　○月のフォーマットで年月を取得する
        /// </summary>
        public string YearAndMonth
        {
            get
            {
                // For example, SeasonCount 3 and Month 11 give "3年目 11月".
                return string.Format("{0}年目 {1}月", this.SeasonCount, this.Month);
            }
        }

        /// <summary>
        /// Backing field, so that the setter can also copy the value into TeamSetting.
        /// </summary>
        private int _SeasonCount;

        /// <summary>
        /// 年目を設定・取得する
        /// </summary>
        [DataMember]
        public int SeasonCount
        {
            get
            {
                return this._SeasonCount;
            }

            // The season is kept in two places, this field and TeamSetting.SeasonCount, and each
            // assignment through this property updates both. The copy only happens when
            // TeamSetting already exists. The constructor assigns season 1 before any TeamSetting
            // exists, and during deserialization TeamSetting may not have been read yet, so in
            // those cases only this field changes.
            set
            {
                this._SeasonCount = value;

                if (this.TeamSetting != null)
                {
                    this.TeamSetting.SeasonCount = value;
                }
            }
        }

        /// <summary>
        /// 白猫の年かどうか取得する
        /// </summary>
        public bool WhiteCatSeason => this.SeasonCount % 3 == 1;

        /// <summary>
        /// 黄猫の年かどうか取得する
        /// </summary>
        public bool YellowCatSeason => this.SeasonCount % 3 == 2;

        /// <summary>
        /// シアンの年かどうか取得する
        /// </summary>
        public bool CyanCatSeason => this.SeasonCount % 3 == 0;

        /// <summary>
        /// エピソード選手が作成される年かどうか取得する
        /// </summary>
        public bool EpisodePlayerSeason
        {
            // The three colour seasons rotate with SeasonCount mod 3 (1 white, 2 yellow, 0 cyan).
            // In the first eight seasons every yellow year is an episode year: 2, 5 and 8. After
            // that, white years with mod 6 equal to 4 and yellow years with mod 6 equal to 2
            // qualify. In effect these are the even seasons not divisible by 3: 10, 14, 16, 20, 22
            // and so on, while 12 and 18 are skipped.
            get
            {
                if (this.SeasonCount <= 8 && this.YellowCatSeason)
                {
                    return true;
                }

                if (this.SeasonCount > 8 && this.WhiteCatSeason && this.SeasonCount % 6 == 4)
                {
                    return true;
                }

                if (this.SeasonCount > 8 && this.YellowCatSeason && this.SeasonCount % 6 == 2)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 月数（1～12）を設定・取得する
        /// </summary>
        [DataMember]
        public int Month { get; set; }

        /// <summary>
        /// 3年生が存在するか？（今年度に甲子園の出場権がない場合はfalse）
        /// </summary>
        public bool IsThirdGradeExisting => this.Month >= 4 && this.Month <= 8;
        #endregion

        #region 月ごとの大会
        /// <summary>
        /// 大会中かどうか取得する
        /// </summary>
        public bool IsActiveCup => this.CurrentCup != CupKind.Nothing;

        /// <summary>
        /// 現在の大会ステータスかユーザー甲子園のステータスを取得する
        /// </summary>
        public string CurrentCupOrUserKoshienInfo
        {
            // With IsScenarioMode false the status text comes from UserKoshienSetting. Only
            // scenario play uses the cup-and-round label built by CurrentCupStatus.
            get
            {
                if (!this.IsScenarioMode)
                {
                    return this.UserKoshienSetting.CurrentGameInfo;
                }

                return this.CurrentCupStatus;
            }
        }

        /// <summary>
        /// 現在の大会ステータスを取得する
        /// </summary>
        public string CurrentCupStatus
        {
            get
            {
                // Outside a cup the status is an empty string, not the cup name followed by an
                // empty label.
                if (!this.IsActiveCup)
                {
                    return string.Empty;
                }

                // Starts from the plain round label and lets the cup switch replace it. For
                // example, SummerPreliminary at round 3 gives 準々決勝, round 4 gives 準決勝 and round 5
                // gives 決勝戦 through IsFinalGame, while rounds 1 and 2 stay "1回戦" and "2回戦".
                var cup = $"{this.GameRound}回戦";

                switch (this.CurrentCup)
                {
                    // The tutorial game shows only the cup name.
                    case CupKind.TutorialGame:
                        cup = string.Empty;
                        break;

                    case CupKind.SummerPreliminary:
                        if (this.GameRound == 3)
                        {
                            cup = "準々決勝";
                        }
                        else if (this.GameRound == 4)
                        {
                            cup = "準決勝";
                        }
                        else if (this.IsFinalGame)
                        {
                            cup = "決勝戦";
                        }

                        break;

                    // Spring Koshien is one round shorter than the summer cups: its final is round
                    // 4, so the quarterfinal and semifinal fall on rounds 2 and 3.
                    case CupKind.SpringKoshien:
                        if (this.GameRound == 2)
                        {
                            cup = "準々決勝";
                        }
                        else if (this.GameRound == 3)
                        {
                            cup = "準決勝";
                        }
                        else if (this.IsFinalGame)
                        {
                            cup = "決勝戦";
                        }

                        break;

                    case CupKind.SummerKoshien:
                        if (this.GameRound == 3)
                        {
                            cup = "準々決勝";
                        }
                        else if (this.GameRound == 4)
                        {
                            cup = "準決勝";
                        }
                        else if (this.IsFinalGame)
                        {
                            cup = "決勝戦";
                        }

                        break;

                    // The autumn cup has only two rounds: round 1 is the semifinal and round 2 is
                    // the final.
                    case CupKind.AutumnCup:
                        if (this.GameRound == 1)
                        {
                            cup = "準決勝";
                        }
                        else if (this.IsFinalGame)
                        {
                            cup = "決勝戦";
                        }

                        break;

                    // These cups keep the plain "N回戦" label; for the autumn league it simply
                    // counts the three league games.
                    case CupKind.Nothing:
                    case CupKind.SpringCup:
                    case CupKind.AutumnPreliminary:
                        break;

                    default:
                        // Any CupKind value not listed here throws, so a new cup kind has to be
                        // handled both here and in IsFinalGame.
                        throw new Exception("Invalid CupKind");
                }

                // The cup name comes from the enum's resource string. When the label is empty, as
                // for the tutorial, the result still ends with the separating space.
                return ResourceStringEnumAttribute.GetStringValue(this.CurrentCup) + " " + cup;
            }
        }

        /// <summary>
        /// Nothing means no cup is in progress. Run sets a cup and resets GameRound to 1 when a
        /// month opens one, and ApplyGameResult puts it back to Nothing when the cup ends. While it
        /// holds any other value, Run will not advance the month.
        /// </summary>
        [DataMember]
        public CupKind CurrentCup { get; set; }
        /// <summary>
        /// 大会の第何回戦かを設定・取得する
        /// </summary>
        [DataMember]
        public int GameRound { get; set; }

        /// <summary>
        /// 現在の回が決勝戦かどうか取得する
        /// </summary>
        public bool IsFinalGame
        {
            get
            {
                // In scenario mode the final round depends on the length of the cup. The autumn
                // league has no final because ApplyLeagueResult closes it after three games.
                if (this.IsScenarioMode)
                {
                    switch (this.CurrentCup)
                    {
                        case CupKind.SummerPreliminary:
                            return this.GameRound == 5;
                        case CupKind.SpringKoshien:
                            return this.GameRound == 4;
                        case CupKind.SummerKoshien:
                            return this.GameRound == 5;
                        case CupKind.AutumnPreliminary:
                            return false;
                        case CupKind.AutumnCup:
                            return this.GameRound == 2;
                        case CupKind.Nothing:
                        case CupKind.TutorialGame:
                        case CupKind.SpringCup:
                            return false;
                    }

                    throw new Exception("Invalid CupKind");
                }
                else
                {
                    // Outside scenario mode every match is treated as a one-game final, so round 1
                    // is the final.
                    return this.GameRound == 1;
                }
            }
        }

        /// <summary>
        /// 予選リーグの勝数を設定・取得する
        /// </summary>
        [DataMember]
        public int LeagueWin { get; set; }

        /// <summary>
        /// 前の大会で優勝したかどうか設定・取得する
        /// </summary>
        [DataMember]
        public bool IsPreviousWinner { get; set; }
        #endregion

        #region 成績
        /// <summary>
        /// 勝数を設定・取得する
        /// </summary>
        [DataMember]
        public int Win { get; set; }

        /// <summary>
        /// 負数を設定・取得する
        /// </summary>
        [DataMember]
        public int Lose { get; set; }

        /// <summary>
        /// 引分数を設定・取得する
        /// </summary>
        [DataMember]
        public int Draw { get; set; }

        /// <summary>
        /// 春の甲子園出場回数を設定・取得する
        /// </summary>
        [DataMember]
        public int SpringKoshienCount { get; set; }

        /// <summary>
        /// 夏の甲子園出場回数を設定・取得する
        /// </summary>
        [DataMember]
        public int SummerKoshienCount { get; set; }

        /// <summary>
        /// 甲子園出場回数の合計を取得する
        /// </summary>
        public int SumKoshienCount => this.SpringKoshienCount + this.SummerKoshienCount;

        /// <summary>
        /// 春の甲子園優勝回数を設定・取得する
        /// </summary>
        [DataMember]
        public int SpringKoshienVictoryCount { get; set; }

        /// <summary>
        /// 夏の甲子園優勝数を設定・取得する
        /// </summary>
        [DataMember]
        public int SummerKoshienVictoryCount { get; set; }

        /// <summary>
        /// 直近の試合結果を設定・取得する
        /// </summary>
        [DataMember]
        public GameResultKind LatestGameResult { get; set; }

        /// <summary>
        /// 勝敗のゲーム数を取得する
        /// </summary>
        public int GameCount => this.Win + this.Lose + this.Draw;
        #endregion

        #region 学校レベルアップ
        /// <summary>
        /// 試合数ごとの対戦チームを設定・取得する
        /// </summary>
        [DataMember]
        public List<TeamNumber> MatchUpTeamNumbers { get; set; }

        /// <summary>
        /// 学校ランクを取得する
        /// </summary>
        public SchoolGradeKind SchoolGradeKind
        {
            get
            {
                // Each SchoolGradePointClass constant is the lowest point count of the rank it
                // names, tested from the bottom up. Any point count below the Modestly threshold
                // is rank Week.
                if (this.SchoolGradePoint < EventConstants.SchoolGradePointClass_Modestly)
                {
                    return SchoolGradeKind.Week;
                }
                else if (this.SchoolGradePoint < EventConstants.SchoolGradePointClass_MiddleRank)
                {
                    return SchoolGradeKind.Modestly;
                }
                else if (this.SchoolGradePoint < EventConstants.SchoolGradePointClass_Powerful)
                {
                    return SchoolGradeKind.MiddleRank;
                }
                else if (this.SchoolGradePoint < EventConstants.SchoolGradePointClass_Great)
                {
                    return SchoolGradeKind.Powerful;
                }
                else
                {
                    return SchoolGradeKind.Great;
                }
            }
        }

        /// <summary>
        /// 学校ランクを表す文字列を取得する
        /// </summary>
        public string SchoolGradeString => ResourceStringEnumAttribute.GetStringValue(this.SchoolGradeKind);

        /// <summary>
        /// The field, not the property, is the DataMember. Loading therefore restores the points
        /// directly and skips the setter's clamping, one-rank snapping and SchoolGradeChanged
        /// bookkeeping.
        /// </summary>
        [DataMember]
        private int _SchoolGradePoint;
        /// <summary>
        /// 学校ポイントを設定・取得する
        /// </summary>
        public int SchoolGradePoint
        {
            get
            {
                return this._SchoolGradePoint;
            }
            set
            {
                // The old rank and the direction are captured before anything changes. up is false
                // both for a decrease and for assigning the same value again.
                var before = this.SchoolGradeKind;
                var up = this._SchoolGradePoint < value;
                this._SchoolGradePoint = value;

                // Points are clamped to 0..MaxSchoolGradePoint before the new rank is computed.
                if (this._SchoolGradePoint < 0)
                {
                    this._SchoolGradePoint = 0;
                }

                if (this._SchoolGradePoint > EventConstants.MaxSchoolGradePoint)
                {
                    this._SchoolGradePoint = EventConstants.MaxSchoolGradePoint;
                }

                var after = this.SchoolGradeKind;

                // A rise across a rank boundary snaps the points to the threshold of the rank
                // directly above the old one, so one change can climb at most one rank and any
                // surplus is lost. Example: from Week, a gain big enough to reach MiddleRank is
                // cut back to SchoolGradePointClass_Modestly, leaving the school at Modestly with
                // no progress toward the next rank. The Great case would need a rise from the top
                // rank, and it throws.
                if (up && before != after)
                {
                    switch (before)
                    {
                        case SchoolGradeKind.Week:
                            this._SchoolGradePoint = EventConstants.SchoolGradePointClass_Modestly;
                            break;
                        case SchoolGradeKind.Modestly:
                            this._SchoolGradePoint = EventConstants.SchoolGradePointClass_MiddleRank;
                            break;
                        case SchoolGradeKind.MiddleRank:
                            this._SchoolGradePoint = EventConstants.SchoolGradePointClass_Powerful;
                            break;
                        case SchoolGradeKind.Powerful:
                            this._SchoolGradePoint = EventConstants.SchoolGradePointClass_Great;
                            break;
                        case SchoolGradeKind.Great:
                            throw new Exception("Great is Invalid");
                        default:
                            throw new Exception("Invalid SchoolGradeKind By Up");
                    }
                }
                else if (!up && before != after)
                {
                    // A drop across a boundary replaces the points with a fixed value chosen by
                    // the rank the school fell from (9, 39, 119 or 319), however large the loss
                    // was. A drop from Week cannot happen because it is the lowest rank.
                    switch (before)
                    {
                        case SchoolGradeKind.Week:
                            break;
                        case SchoolGradeKind.Modestly:
                            this._SchoolGradePoint = 9;
                            break;
                        case SchoolGradeKind.MiddleRank:
                            this._SchoolGradePoint = 39;
                            break;
                        case SchoolGradeKind.Powerful:
                            this._SchoolGradePoint = 119;
                            break;
                        case SchoolGradeKind.Great:
                            this._SchoolGradePoint = 319;
                            break;
                        default:
                            throw new Exception("Invalid SchoolGradeKind By Down");
                    }
                }

                // SchoolGradeChanged is written only when the rank really differs after snapping:
                // true after a rise and false after a drop. When the rank stays the same, it keeps
                // its previous value, including null.
                if (before != this.SchoolGradeKind)
                {
                    if (!up)
                    {
                        this.SchoolGradeChanged = false;
                    }
                    else
                    {
                        this.SchoolGradeChanged = true;
                        // Keeps the best rank reached this year. The comparison uses enum values,
                        // so it relies on the ranks being declared from lowest to highest; Run
                        // resets this value to the current rank every May.
                        if (this.SchoolGradeKind > this.SchoolGradeKindForThisYear)
                        {
                            this.SchoolGradeKindForThisYear = this.SchoolGradeKind;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 次のランクまでに必要なポイント数を取得する
        /// </summary>
        public int NextSchoolGradePoint
        {
            get
            {
                int next;

                // Returns the distance to the next rank's threshold. At Great it is the distance
                // to MaxSchoolGradePoint, which is 0 once the cap is reached. Example: a school
                // one point below the MiddleRank threshold gets 1.
                switch (this.SchoolGradeKind)
                {
                    case SchoolGradeKind.Week:
                        next = EventConstants.SchoolGradePointClass_Modestly;
                        break;
                    case SchoolGradeKind.Modestly:
                        next = EventConstants.SchoolGradePointClass_MiddleRank;
                        break;
                    case SchoolGradeKind.MiddleRank:
                        next = EventConstants.SchoolGradePointClass_Powerful;
                        break;
                    case SchoolGradeKind.Powerful:
                        next = EventConstants.SchoolGradePointClass_Great;
                        break;
                    case SchoolGradeKind.Great:
                        next = EventConstants.MaxSchoolGradePoint;
                        break;
                    default:
                        throw new Exception("Invalid SchoolGradeKind By Up");
                }

                return next - this.SchoolGradePoint;
            }
        }

        /// <summary>
        /// ランクが変更されたかを設定・取得する
        /// （Nullの場合は試合直後ではない）
        /// </summary>
        [DataMember]
        public bool? SchoolGradeChanged { get; set; }

        /// <summary>
        /// 今年度のランクを設定・取得する
        /// </summary>
        [DataMember]
        public SchoolGradeKind SchoolGradeKindForThisYear { get; set; }
        #endregion

        #region ソロ甲子園
        /// <summary>
        /// 引分からの再試合中どうか設定・取得する
        /// </summary>
        [DataMember]
        public bool IsReMatch { get; set; }

        /// <summary>
        /// 歴代の野手たちを設定・取得する
        /// </summary>
        [DataMember]
        public List<Player> SuccessiveGenerationsFielders { get; set; }

        /// <summary>
        /// 歴代の野手たちのGame用のリストを取得する
        /// </summary>
        public List<GameMember> SuccessiveGenerationsFielderMembers
        {
            get
            {
                // Builds a new list of fresh GameMember wrappers, each on the Sub position, on
                // every read. Adding to or removing from the returned list does not change
                // SuccessiveGenerationsFielders.
                var gameMembers = new List<GameMember>();

                foreach (var player in this.SuccessiveGenerationsFielders)
                {
                    gameMembers.Add(new GameMember(player, DefensePosition.Sub));
                }

                return gameMembers;
            }
        }

        /// <summary>
        /// 歴代の投手たちを設定・取得する
        /// </summary>
        [DataMember]
        public List<Player> SuccessiveGenerationsPitchers { get; set; }

        /// <summary>
        /// 歴代の投手たちのGame用のリストを取得する
        /// </summary>
        public List<GameMember> SuccessiveGenerationsPitcherMembers
        {
            get
            {
                // Built the same way as the fielder list, from the pitcher archive.
                var gameMembers = new List<GameMember>();

                foreach (var player in this.SuccessiveGenerationsPitchers)
                {
                    gameMembers.Add(new GameMember(player, DefensePosition.Sub));
                }

                return gameMembers;
            }
        }

        /// <summary>
        /// コールド勝ち時に何回終了かを設定・取得する
        /// </summary>
        public int CalledGameWinInning { get; private set; }

        /// <summary>
        /// COMチームのスコアを設定・取得する
        /// </summary>
        public int ComTeamScore { get; set; }
        #endregion

        #region 主人公
        /// <summary>
        /// 1年生が自主練習を見るか設定・取得する
        /// </summary>
        [DataMember]
        public bool BrowseFreshmanSelfPractice { get; set; }

        /// <summary>
        /// 経験者かどうか設定・取得する
        /// </summary>
        [DataMember]
        public bool HasPlayingExperience { get; set; }

        /// <summary>
        /// ロードした回数を設定・取得する
        /// </summary>
        [DataMember]
        public int FraudulentLoadCount { get; set; }
        #endregion
        #endregion

        #region 既定値設定
        /// <summary>
        /// 歴代の野手の最大数
        /// </summary>
        private const int MaxSuccessiveGenerationsMemberCount = 30;
        #endregion

        #region シナリオ（エピソード選手作成両）
        /// <summary>
        /// Saved with the career and set to empty by the constructor. GetEVManager does not patch
        /// it, so a save without this element loads it as null.
        /// </summary>
        [DataMember]
        public List<PlayerCreationType> EpisodePlayerTypes { get; set; }

        /// <summary>
        /// 1年生にエピソード選手がいるかどうか取得する
        /// </summary>
        public bool ExistEpisodePlayerInFreshmen => this.TeamSetting.AllDefaultTeamMembers.Any(m => m.Player.Grade == 1 && m.Player.IsEpisodePlayer);

        /// <summary>
        /// 1年生のエピソード選手を取得する
        /// </summary>
        public GameMember EpisodePlayerInFreshmen => this.TeamSetting.AllDefaultTeamMembers.FirstOrDefault(m => m.Player.Grade == 1 && m.Player.IsEpisodePlayer);

        /// <summary>
        /// エピソード選手がいるかどうか取得する
        /// </summary>
        public bool ExistEpisodePlayer => this.TeamSetting.AllDefaultTeamMembers.Any(m => m.Player.IsEpisodePlayer);

        /// <summary>
        /// 最も学年が高いエピソード選手を取得する
        /// </summary>
        public GameMember EpisodePlayerInHigherGrade
        => this.TeamSetting.AllDefaultTeamMembers.Where(m => m.Player.IsEpisodePlayer).OrderByDescending
            (m => m.Player.Grade).FirstOrDefault();

        /// <summary>
        /// 最も学年が高いAll-Gを取得する
        /// </summary>
        public GameMember AllGPlayerInHigherGrade
        => this.TeamSetting.AllDefaultTeamMembers
        .Where(m => m.Player.InitialAbility == InitialAbility.G)
        .OrderByDescending(m => m.Player.Grade).FirstOrDefault();
        #endregion

        #region オプション設定関連
        /// <summary>
        /// 最後に起動したゲームのバージョンを設定・取得する
        /// </summary>
        [DataMember]
        public string StartVersion { get; set; }

        /// <summary>
        /// 試合中のセーブポイントからロードされた状態か？
        /// </summary>
        [DataMember]
        public bool LoadBySavePoint { get; set; }

        /// <summary>
        /// 試合前にオートセーブ（セーブポイント）を行うか？
        /// </summary>
        [DataMember]
        public bool AutoSaveBeforeGame { get; set; }
        #endregion

        #region Game画面操作
        /// <summary>
        /// オートセーブ中か？
        /// </summary>
        [DataMember]
        public bool IsAutoSave { get; set; }

        /// <summary>
        /// ユーザー甲子園のデータか？
        /// </summary>
        [DataMember]
        public bool IsUserKoshienData { get; set; }

        /// <summary>
        /// セーブデータロード直後か
        /// </summary>
        [DataMember]
        public bool IsSavingGameData { get; set; }

        /// <summary>
        /// イージーモードか？
        /// </summary>
        [DataMember]
        public bool IsEasyMode { get; set; }

        /// <summary>
        /// イージーモードを表す文字列を取得する
        /// </summary>
        public string EasyModeString => this.IsEasyMode ? "(Easy)" : string.Empty;
        #endregion

        #region 解説画面
        /// <summary>
        /// 練習画面での説明を表示済みか
        /// </summary>
        [DataMember]
        public bool DescribedForPractice { get; set; }

        /// <summary>
        /// 鬼変えの説明を表示済みか
        /// </summary>
        [DataMember]
        public bool DescribedForGeniusChangeDefense { get; set; }

        /// <summary>
        /// 投手の体力の説明を表示済みか。
        /// </summary>
        [DataMember]
        public bool DescribedForPitcherStamina { get; set; }

        [DataMember]
        public bool DescribedForPracticeClick { get; set; }
        [DataMember]
        public bool DescribedForGridSort { get; set; }
        #endregion

        #region 選択イベント
        /// <summary>
        /// Remember the last arguments of ExecuteSelectEvent. Neither is a DataMember, so neither
        /// is part of a save.
        /// </summary>
        public SelectEventKind SelectEventKind { get; private set; }
        public int SelectIndex { get; private set; }

        /// <summary>
        /// 次期主将の候補（左から決定）を取得する
        /// </summary>
        public List<GameMember> NextCaptainList
        => this.TeamSetting.AllDefaultTeamMembers
        .Where(m => m.Player.Grade == 2 && m.Player.PersonalityKind != PersonalityKind.Genius)
        .OrderByDescending(m => m.Player.ScoutEvaluation).Take(3).ToList();

        /// <summary>
        /// 主将の選手を取得する
        /// </summary>
        public Player CaptainPlayer => this.TeamSetting.CaptainMember.Player;

        /// <summary>
        /// 選手イベント（賞与とか）の処理を行う
        /// </summary>
        /// <param name="selectEventKind">イベント</param>
        /// <param name="selectIndex">選択肢</param>
        public void ExecuteSelectEvent(SelectEventKind selectEventKind, int selectIndex)
        {
            // The arguments are stored before dispatch because the NextCaptain branch reads
            // SelectIndex back through EVManager.Instance. That is this object when the method is
            // called on the singleton.
            this.SelectEventKind = selectEventKind;
            this.SelectIndex = selectIndex;

            switch (this.SelectEventKind)
            {
                case SelectEventKind.SuperSub:
                    // SuperSub and ReliefExpert both target the member returned by
                    // GetSuperSubEventMember: the grade-2 member with the lowest ScoutEvaluation
                    // who has under 9 at-bats, under 9 innings pitched and an initial ability
                    // other than D. This branch reads .Player at once, so if no member qualifies
                    // it throws, even for choice 3.
                    var player = this.GetSuperSubEventMember().Player;
                    // Choices 0 to 2 rebuild the player's self-practice list as Random entries,
                    // half the old count rounded down, so 5 entries become 2 and 1 entry becomes
                    // none. All three clear the pitcher special. Choice 0 makes a pinch hitter and
                    // choice 1 a base stealer, both with DefenseType Nothing, while choice 2 sets
                    // DefenseType All with DefenseLength. Choice 3 leaves the player as they are.
                    var addCount = player.SelfPractices.Count / 2;
                    switch (this.SelectIndex)
                    {
                        case 0:
                            player.FielderAbility.DefenseType = DefenseType.Nothing;
                            player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                            player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.PinchHitter;
                            player.SelfPractices = new List<PracticeKind>();
                            for (int i = 0; i < addCount; i++)
                            {
                                player.SelfPractices.Add(PracticeKind.Random);
                            }

                            break;
                        case 1:
                            player.FielderAbility.DefenseType = DefenseType.Nothing;
                            player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                            player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.StolenBase;
                            player.SelfPractices = new List<PracticeKind>();
                            for (int i = 0; i < addCount; i++)
                            {
                                player.SelfPractices.Add(PracticeKind.Random);
                            }

                            break;
                        case 2:
                            player.FielderAbility.DefenseType = DefenseType.All;
                            player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                            player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.DefenseLength;
                            player.SelfPractices = new List<PracticeKind>();
                            for (int i = 0; i < addCount; i++)
                            {
                                player.SelfPractices.Add(PracticeKind.Random);
                            }

                            break;
                        case 3:
                            break;
                        default:
                            throw new Exception("selectEventKind:" + selectEventKind.ToString()
                                + " selectIndex:" + selectIndex.ToString());
                    }

                    break;
                case SelectEventKind.NextCaptain:
                    // NextCaptainList is recomputed here: the top three grade-2 members by
                    // ScoutEvaluation, leaving out Genius personalities. The list can hold fewer
                    // than three, and an index at or past its count throws.
                    EVManager.Instance.NextCaptainList[EVManager.Instance.SelectIndex].Player.IsCaptain = true;
                    break;
                case SelectEventKind.TrainingPolicy:
                    // Choices 0 to 3 select Balance, Batting, Defense or Running. Every decision
                    // is also appended to the history list, which is created on first use because
                    // neither the constructor nor GetEVManager creates it.
                    switch (this.SelectIndex)
                    {
                        case 0:
                            this.TrainingPolicyKind = TrainingPolicyKind.Balance;
                            break;
                        case 1:
                            this.TrainingPolicyKind = TrainingPolicyKind.Batting;
                            break;
                        case 2:
                            this.TrainingPolicyKind = TrainingPolicyKind.Defense;
                            break;
                        case 3:
                            this.TrainingPolicyKind = TrainingPolicyKind.Running;
                            break;
                        default:
                            throw new Exception("SelectEventKind:" + this.SelectEventKind.ToString() + " SelectIndex:" + this.SelectIndex.ToString());
                    }

                    if (this.TrainingPolicyKindHistories == null)
                    {
                        this.TrainingPolicyKindHistories = new List<TrainingPolicyKind>();
                    }

                    this.TrainingPolicyKindHistories.Add(this.TrainingPolicyKind);
                    break;
                // Choice 0 runs the search in GetSpecialAbilityChangeMemberAndAbility again, so
                // the member and the new ability are whatever the search yields at this moment.
                // The fielder output is applied if it is not Invalid, otherwise the pitcher
                // output; when nobody matches, nothing changes. Choice 1 declines.
                case SelectEventKind.SpecialAbilityChange:
                    switch (this.SelectIndex)
                    {
                        case 0:
                            SpecialFielderAbility fielderAbility;
                            SpecialPitcherAbility pitcherAbility;
                            var tempMember = this.GetSpecialAbilityChangeMemberAndAbility(
                                out fielderAbility, out pitcherAbility);
                            if (tempMember != null &&
                                fielderAbility != SpecialFielderAbility.Invalid)
                            {
                                tempMember.Player.FielderAbility.SpecialFielderAbility = fielderAbility;
                            }
                            else if (tempMember != null &&
                                pitcherAbility != SpecialPitcherAbility.Invalid)
                            {
                                tempMember.Player.PitcherAbility.SpecialPitcherAbility = pitcherAbility;
                            }

                            break;
                        case 1:
                            break;
                        default:
                            throw new Exception("SelectEventKind:" + this.SelectEventKind.ToString() + " SelectIndex:" + this.SelectIndex.ToString());
                    }
                    break;
                // Choice 0 turns the member chosen by the same search as SuperSub into a SoulPitch
                // pitcher and clears the fielder special. Choice 1 declines. A null member only
                // throws on choice 0, where .Player is read.
                case SelectEventKind.ReliefExpert:
                    var gameMember = this.GetSuperSubEventMember();
                    switch (this.SelectIndex)
                    {
                        case 0:
                            var chPlayer = gameMember.Player;
                            chPlayer.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.SoulPitch;
                            chPlayer.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                            break;
                        case 1:
                            break;
                        default:
                            throw new Exception("selectEventKind:" + selectEventKind.ToString()
                                + " selectIndex:" + selectIndex.ToString());
                    }

                    break;
                // The Invalid kind accepts choices 0 to 2 and has no effect; any other index
                // throws like the other kinds.
                case SelectEventKind.Invalid:
                    switch (this.SelectIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                            break;
                        default:
                            throw new Exception("SelectEventKind:" + this.SelectEventKind.ToString() + " SelectIndex:" + this.SelectIndex.ToString());
                    }

                    break;
                default:
                    throw new Exception("Invalid selectEventKind");
            }
        }

        /// <summary>
        /// 個性「リリーフ専門」の対象となる、少ない打席、投球回を指定する。
        /// </summary>
        public GameMember GetSuperSubEventMember()
        => this.TeamSetting.AllDefaultTeamMembers
        .OrderBy(m => m.Player.ScoutEvaluation)
        .FirstOrDefault(m => m.Player.Grade == 2 &&
        m.Player.BatCount < 9 &&
        m.Player.PitchingResult.ThrowInning < 9 && m.Player.InitialAbility != InitialAbility.D);

        /// <summary>
        /// Runs the same search as the method below but returns only the member. A null result
        /// means no rule applies.
        /// </summary>
        public GameMember GetSpecialAbilityChangeMember()
        {
            SpecialFielderAbility fielderAbility;
            SpecialPitcherAbility pitcherAbility;
            return this.GetSpecialAbilityChangeMemberAndAbility(
                out fielderAbility, out pitcherAbility);
        }

        /// <summary>
        /// Walks a fixed list of rules and returns the first match. Each rule takes the
        /// highest-grade member with a given special ability and stat condition, and the out values
        /// are set to the ability that rule would grant, with the unused one Invalid. The rules in
        /// order: PowerHitter with Power &lt; 10 becomes AverageHitter; AverageHitter with Power ≥
        /// 12 and Power &gt; Meet becomes PowerHitter; Catcher with Wisdom ≥ 14 becomes Bunt;
        /// Rising with Stamina &lt; 10 becomes LastInning; Bunt with MeetAndPower &gt; Wisdom
        /// becomes HitAndRun; BattingOrder4 with Power &lt; 10 becomes PullHitter; BattingOrder8
        /// with Power &lt; 10 becomes HitTheOtherWay.
        /// </summary>
        public GameMember GetSpecialAbilityChangeMemberAndAbility(
            out SpecialFielderAbility fielderAbility, out SpecialPitcherAbility pitcherAbility)
        {
            #region パワーヒッターと才能の関係性

            fielderAbility = SpecialFielderAbility.Invalid;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            // Every rule reads the singleton's team through Instance, not this object's. Among
            // members of the same grade, the stable sort keeps the AllDefaultTeamMembers order, so
            // the one listed first wins.
            var powerHitterMember = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PowerHitter)
            .Where(m => m.Power < 10)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            // Set before the null test, so that when this member is returned the out values
            // already describe the change to apply.
            fielderAbility = SpecialFielderAbility.AverageHitter;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (powerHitterMember != null)
            {
                return powerHitterMember;
            }

            var averageHitterMember = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.AverageHitter)
            .Where(m => m.Power >= 12)
            .Where(m => m.Power > m.Meet)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            fielderAbility = SpecialFielderAbility.PowerHitter;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (averageHitterMember != null)
            {
                return averageHitterMember;
            }

            #endregion

            #region 技術型と才能の関係性

            var skillTypeMember = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.Catcher)
            .Where(m => m.Wisdom >= 14)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            fielderAbility = SpecialFielderAbility.Bunt;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (skillTypeMember != null)
            {
                return skillTypeMember;
            }

            #endregion

            #region 個性と才能の関係性

            var risingMember = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.Rising)
            .Where(m => m.Stamina < 10)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            // This is the only rule that grants a pitcher special. It sets pitcherAbility and
            // leaves fielderAbility Invalid, which is how ExecuteSelectEvent tells the two kinds
            // apart.
            fielderAbility = SpecialFielderAbility.Invalid;
            pitcherAbility = SpecialPitcherAbility.LastInning;

            if (risingMember != null)
            {
                return risingMember;
            }

            var bunterMember = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.Bunt)
            .Where(m => m.MeetAndPower > m.Wisdom)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            fielderAbility = SpecialFielderAbility.HitAndRun;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (bunterMember != null)
            {
                return bunterMember;
            }

            var battingOrder4Member = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.BattingOrder4)
            .Where(m => m.Power < 10)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            fielderAbility = SpecialFielderAbility.PullHitter;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (battingOrder4Member != null)
            {
                return battingOrder4Member;
            }

            var battingOrder8Member = Instance.TeamSetting.AllDefaultTeamMembers
            .Where(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.BattingOrder8)
            .Where(m => m.Power < 10)
            .OrderByDescending(m => m.Player.Grade).FirstOrDefault();

            fielderAbility = SpecialFielderAbility.HitTheOtherWay;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            if (battingOrder8Member != null)
            {
                return battingOrder8Member;
            }

            #endregion

            // No rule matched: both outputs go back to Invalid and the result is null.
            fielderAbility = SpecialFielderAbility.Invalid;
            pitcherAbility = SpecialPitcherAbility.Invalid;

            return null;
        }
        #endregion

        #region ゲーム修正
        /// <summary>
        /// 試合を管理するインスタンスを作成する
        /// </summary>
        /// <param name="gameData">試合データ</param>
        public GameManager CreateGameManager(GameData gameData)
        {
            // The fence distance is a global value in Constants, so it is set for the current cup
            // before the match is built.
            this.SetBaseToFenceDistance();

            // ComTeamSelector decides the user's side even in user-Koshien mode, and the result is
            // still passed on to GameManager.
            var userTeamIsTop = ComTeamSelector.GetUserTeamTopOrBottom();
            TeamSetting topTeam = null;
            TeamSetting bottomTeam = null;

            // A null gameData means a fresh match. Scenario play pairs the user's team with
            // ComTeamSelector's opponent on the chosen side, and user-Koshien play takes both
            // teams from UserKoshienSetting's current pairing. When gameData is given, both teams
            // stay null here.
            if (gameData == null)
            {
                if (this.IsScenarioMode)
                {
                    var comTeam = ComTeamSelector.GetTeamSetting();

                    if (userTeamIsTop)
                    {
                        topTeam = this.TeamSetting;
                        bottomTeam = comTeam;
                    }
                    else
                    {
                        topTeam = comTeam;
                        bottomTeam = this.TeamSetting;
                    }
                }
                else
                {
                    topTeam = this.UserKoshienSetting.CurrentTopTeam.TeamSetting;
                    bottomTeam = this.UserKoshienSetting.CurrentBottomTeam.TeamSetting;
                }
            }
            else if (this.IsScenarioMode)
            {
                // A resumed match plays on the team saved with it, which holds the match so far:
                // the career takes that team, so the match's records and exp reach the season.
                this.TeamSetting = gameData.UserTeamSetting;
            }

            var gameManager = new GameManager(topTeam, bottomTeam, userTeamIsTop, this.IsScenarioMode, gameData);
            // Stamps this career's GameDataId on the match data; resumed data gets it overwritten
            // as well.
            gameManager.GameData.GameDataId = this.GameDataId;
            // Only in scenario mode and only while NeedTutorialGame holds: season 1, April, and
            // neither PlayedTutorialGame nor PlayedSeveralYears set in SystemSetting.
            gameManager.GameData.IsTutorialGame = this.IsScenarioMode && this.NeedTutorialGame;

            return gameManager;
        }

        /// <summary>
        /// 本塁からフェンスまでの距離を設定する
        /// </summary>
        public void SetBaseToFenceDistance()
        {
            // Free and user-Koshien play always use the Koshien distance. Scenario play uses it
            // for both Koshien tournaments and the tutorial, and the preliminary distance for
            // every other cup, including no cup at all. The cup is read from the singleton, not
            // from this object.
            if (!this.IsScenarioMode)
            {
                Constants.BaseToFenceDistance = Constants.BaseToFenceDistanceInKoshien;
                return;
            }

            switch (EVManager.Instance.CurrentCup)
            {
                case CupKind.SpringKoshien:
                case CupKind.SummerKoshien:
                case CupKind.TutorialGame:
                    Constants.BaseToFenceDistance = Constants.BaseToFenceDistanceInKoshien;
                    return;
            }

            Constants.BaseToFenceDistance = Constants.BaseToFenceDistanceInPreliminary;
        }

        /// <summary>
        /// Plain backing field; the property adds no logic.
        /// </summary>
        private TrainingPolicyKind TrainingPolicyKindInner;
        [DataMember]
        public TrainingPolicyKind TrainingPolicyKind
        {
            get
            {
                return this.TrainingPolicyKindInner;
            }

            set
            {
                this.TrainingPolicyKindInner = value;
            }
        }

        public string TrainingPolicyKindString => ResourceStringEnumAttribute.GetStringValue(this.TrainingPolicyKind);

        /// <summary>
        /// 俺ガイドの方針履歴を取得する
        /// </summary>
        [DataMember]
        public List<TrainingPolicyKind> TrainingPolicyKindHistories { get; set; }

        /// <summary>
        /// Text用のBaseです。
        /// </summary>
        public List<GameMember> MembersForStoryText { get; set; }

        /// <summary>
        /// シード値を設定・取得する
        /// </summary>
        [DataMember]
        public RandomCreator.PersistenceRandom RandomBuffer
        {
            // Not stored in this object. The getter snapshots the shared RandomCreator state so
            // that it is written into the save. The setter, which DataContractSerializer calls
            // while reading, replaces that shared state, so every read through GetEVManager resets
            // the global random sequence, even if the manager read is then thrown away.
            get
            {
                return RandomCreator.GetPersistenceRandom();
            }

            set
            {
                RandomCreator.SetRandom(value);
            }
        }
        #endregion

        #region チュートリアル
        /// <summary>
        /// チュートリアルゲームが必要かどうか取得する
        /// </summary>
        public bool NeedTutorialGame => !SystemSetting.Instance.PlayedTutorialGame &&
          !SystemSetting.Instance.PlayedSeveralYears && this.SeasonCount == 1 && this.Month == 4;
        #endregion

        #region 天才ドラフト
        /// <summary>
        /// Filled by SetDraftPlayers at graduation with the drafted graduates, highest Draft number
        /// first. It stays empty until the first graduation.
        /// </summary>
        [DataMember]
        public List<Player> LatestDraftPlayers { get; set; }

        /// <summary>
        /// 直近のドラフトの選手がいるかどうか取得する
        /// </summary>
        public bool ExistLatestDraftPlayers => this.LatestDraftPlayers != null && this.LatestDraftPlayers.Count > 0;

        /// <summary>
        /// 累計ドラフト指名数を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftPlayersCount { get; set; }

        /// <summary>
        /// 累計ドラフト指名数（上位三人）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftTopThreePlayersCount { get; set; }

        /// <summary>
        /// 累計ドラフト指名数（一番目）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftOnePlayersCount { get; set; }

        /// <summary>
        /// 前々回ドラフト指名数を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftPlayersCountThreeYearsAgo { get; set; }

        /// <summary>
        /// 前々回ドラフト指名数（上位三人）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftTopThreePlayersCountThreeYearsAgo { get; set; }

        /// <summary>
        /// 前々回ドラフト指名数（一番目）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftOnePlayersCountThreeYearsAgo { get; set; }

        /// <summary>
        /// 前回ドラフト指名数を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftPlayersCountTwoYearsAgo { get; set; }

        /// <summary>
        /// 前回ドラフト指名数（上位三人）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftTopThreePlayersCountTwoYearsAgo { get; set; }

        /// <summary>
        /// 前回ドラフト指名数（一番目）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftOnePlayersCountTwoYearsAgo { get; set; }

        /// <summary>
        /// 直近回ドラフト指名数を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftPlayersCountOneYearsAgo { get; set; }

        /// <summary>
        /// 直近回ドラフト指名数（上位三人）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftTopThreePlayersCountOneYearsAgo { get; set; }

        /// <summary>
        /// 直近回ドラフト指名数（一番目）を設定・取得する
        /// </summary>
        [DataMember]
        public int DraftOnePlayersCountOneYearsAgo { get; set; }

        /// <summary>
        /// 直近三回分のドラフト指名数を取得する
        /// </summary>
        public int DraftPlayersCountForThreeYears => this.DraftPlayersCountOneYearsAgo + this.DraftPlayersCountTwoYearsAgo + this.DraftPlayersCountThreeYearsAgo;

        /// <summary>
        /// 直近三回分のドラフト指名数（上位三人）を取得する
        /// </summary>
        public int DraftTopThreePlayersCountForThreeYears => this.DraftTopThreePlayersCountOneYearsAgo + this.DraftTopThreePlayersCountTwoYearsAgo + this.DraftTopThreePlayersCountThreeYearsAgo;

        /// <summary>
        /// 直近三回分のドラフト指名数（一位）を取得する
        /// </summary>
        public int DraftOnePlayersCountForThreeYears => this.DraftOnePlayersCountOneYearsAgo + this.DraftOnePlayersCountTwoYearsAgo + this.DraftOnePlayersCountThreeYearsAgo;

        /// <summary>
        /// ドラフトによる提出人数を取得する
        /// </summary>
        public int FreshmenUpCountByDraft
        {
            get
            {
                // Weighted three-year score: every pick counts 1, every pick in rounds 1 to 3 adds
                // 10, and every round-1 pick adds 100, so a single round-1 pick scores 111.
                // Example: two picks, one of them in round 3, score 2 + 10 = 12 and give 1. A
                // round-1 pick plus two round-2 picks score 111 + 11 + 11 = 133 and still give 2.
                // Adding three more late picks reaches 136 and gives 3.
                var value = this.DraftPlayersCountForThreeYears + (this.DraftTopThreePlayersCountForThreeYears * 10) + (this.DraftOnePlayersCountForThreeYears * 100);

                if (value < 3)
                {
                    return 0;
                }
                else if (value < 36)
                {
                    return 1;
                }
                else if (value < 136)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }
        }
        #endregion

        #region ユーザー甲子園
        /// <summary>
        /// Not saved: GetEVManager gives every loaded manager a new setting, so nothing held in it
        /// is part of a save.
        /// </summary>
        public UserKoshienSetting UserKoshienSetting { get; private set; }
        #endregion

        /// <summary>
        /// Builds the default team. The name is a generated name with 高校 appended, the short name
        /// is its first character, and the team number is s000, which ApplyGameResult leaves out of
        /// MatchUpTeamNumbers. ChangeNewInstance reseeds RandomCreator before calling this.
        /// </summary>
        public void Initialize()
        {
            this.SaveDataNumber = 1;
            var initialTeamName = NameCreator.CreateName(8) + "高校";

            this.TeamSetting = new TeamSetting(initialTeamName, initialTeamName.Substring(0, 1), TeamNumber.s000);
            this.TeamSetting.BossName = SystemSetting.Instance.BossName;

            this.InitializeMembers();
        }

        public void InitializeMembers()
        {
            // Both default lists are emptied first; SetMembers then installs new lists built from
            // the generated squad.
            this.TeamSetting.DefaultGameMembers.Clear();
            this.TeamSetting.DefaultOutSideMembers.Clear();

            var initialPlayers = MemberCreator.CreateInitialPlayers();

            this.SetMembers(initialPlayers);
        }

        /// <summary>
        /// 新規インスタンスを作成する
        /// </summary>
        public EVManager ChangeNewInstance()
        {
            // The new manager becomes the singleton before it is initialized and inherits the mode
            // flags through SetEVManager. The seed is then reset from the current millisecond (0
            // to 999), so the new team is generated after reseeding. The old manager is left
            // unchanged.
            var manager = new EVManager();
            this.SetEVManager(manager);
            RandomCreator.SetSeed(DateTime.Now.Millisecond);
            manager.Initialize();
            return manager;
        }

        /// <summary>
        /// 月送りを行い、必要なことを実行する
        /// </summary>
        public void Run()
        {
            // No month passes while a cup is running; ApplyGameResult must first end it by setting
            // CurrentCup back to Nothing.
            if (this.IsActiveCup)
            {
                return;
            }

            this.Month++;

            // December rolls over to January. The season count changes only in April, when the
            // school year starts.
            if (this.Month > 12)
            {
                this.Month = 1;
            }

            if (this.Month == 4)
            {
                this.SeasonCount++;
            }

            this.LatestGameResult = GameResultKind.Nothing;

            // Every month pays practice experience, which raises AfterAddExp, and then clears
            // stamina, both before the month's event. April's new freshmen are therefore added
            // after this month's practice has been paid.
            this.AddExpByPractice();
            this.TeamSetting.ClearStamina();

            // April promotes grades and admits freshmen. May fixes the year's baseline rank. July
            // opens the summer preliminary, and August opens Summer Koshien only if that
            // preliminary was won. September opens the three-game autumn league, and October opens
            // the autumn cup only if the league was passed. November runs the public draft. March
            // opens Spring Koshien only if the autumn cup was won. January, February, June and
            // December have no event.
            switch (this.Month)
            {
                case 4:
                    this.PromoteOneGrade();
                    break;
                case 5:
                    // The rank in May becomes this year's baseline; later rises can only raise it.
                    this.SchoolGradeKindForThisYear = this.SchoolGradeKind;
                    break;
                case 7:
                    // The flag is cleared before a qualifying cup starts, so an older result
                    // cannot open the next cup. It is set again only by a final win in
                    // ApplyGameResult or by the league result.
                    this.IsPreviousWinner = false;

                    this.CurrentCup = CupKind.SummerPreliminary;
                    this.GameRound = 1;
                    break;
                case 8:
                    // Uses the flag set by winning the summer preliminary final in July.
                    if (this.IsPreviousWinner)
                    {
                        this.IsPreviousWinner = false;

                        this.CurrentCup = CupKind.SummerKoshien;
                        this.GameRound = 1;
                    }

                    break;
                case 9:
                    this.IsPreviousWinner = false;
                    this.LeagueWin = 0;

                    this.CurrentCup = CupKind.AutumnPreliminary;
                    this.GameRound = 1;
                    break;
                case 10:
                    if (this.IsPreviousWinner)
                    {
                        this.IsPreviousWinner = false;

                        this.CurrentCup = CupKind.AutumnCup;
                        this.GameRound = 1;
                    }

                    break;
                case 11:
                    this.SetPublicDraft();
                    break;
                case 3:
                    // The flag set by winning the October autumn cup is untouched from November to
                    // February and is used here.
                    if (this.IsPreviousWinner)
                    {
                        this.IsPreviousWinner = false;

                        this.CurrentCup = CupKind.SpringKoshien;
                        this.GameRound = 1;
                    }

                    break;
            }
        }

        /// <summary>
        /// 新人選手に移行する
        /// </summary>
        public void ResetFreshMen()
        {
            // Replaces the current freshmen: every grade-1 member leaves both default lists and a
            // new intake is generated.
            if (this.TeamSetting.DefaultOutSideMembers.Any(m => m.Grade == 1))
            {
                this.TeamSetting.DefaultOutSideMembers.RemoveAll(m => m.Grade == 1);
            }

            if (this.TeamSetting.DefaultGameMembers.Any(m => m.Grade == 1))
            {
                this.TeamSetting.DefaultGameMembers.RemoveAll(m => m.Grade == 1);
            }

            this.EntryFreshmen();
        }

        /// <summary>
        /// 引退する
        /// </summary>
        private void Graduate()
        {
            // The order of steps matters. Stamina is cleared, then draft rounds are assigned while
            // the third-graders are still on the team, and BeforeGraduate handlers can still see
            // them with Draft set before they are dropped.
            this.TeamSetting.ClearStamina();

            this.SetDraftPlayers();

            this.BeforeGraduate?.Invoke();

            var graduatePlayers = this.TeamSetting
            .AllDefaultTeamMembers
            .Where(m => m.Player.Grade == 3)
            .Select(m => m.Player)
            .ToList();

            // Graduates with a positive fielder evaluation join the fielder archive, and those
            // with a positive pitcher evaluation join the pitcher archive, so one player can be in
            // both.
            this.SuccessiveGenerationsFielders.AddRange
                (graduatePlayers.Where(p => p.ScoutFielderEvaluation > 0));
            this.SuccessiveGenerationsPitchers.AddRange
                (graduatePlayers.Where(p => p.ScoutPitcherEvaluation > 0));

            // Each archive is sorted best first and cut to MaxSuccessiveGenerationsMemberCount
            // (30) entries, so a new graduate stays only if they rank in the top 30.
            this.SuccessiveGenerationsFielders =
                this.SuccessiveGenerationsFielders
                .OrderByDescending(p => p.ScoutFielderEvaluation).ToList();
            this.SuccessiveGenerationsPitchers =
                this.SuccessiveGenerationsPitchers
                .OrderByDescending(p => p.ScoutPitcherEvaluation).ToList();

            if (this.SuccessiveGenerationsFielders.Count > MaxSuccessiveGenerationsMemberCount)
            {
                this.SuccessiveGenerationsFielders.RemoveRange
                    (MaxSuccessiveGenerationsMemberCount,
                    this.SuccessiveGenerationsFielders.Count - MaxSuccessiveGenerationsMemberCount);
            }

            if (this.SuccessiveGenerationsPitchers.Count > MaxSuccessiveGenerationsMemberCount)
            {
                this.SuccessiveGenerationsPitchers.RemoveRange
                    (MaxSuccessiveGenerationsMemberCount,
                    this.SuccessiveGenerationsPitchers.Count - MaxSuccessiveGenerationsMemberCount);
            }

            // Everyone below grade 3 goes back through SetMembers, higher grades first, which
            // rebuilds positions, batting order and bench. Graduates leave the team simply by not
            // being passed in. The grade order decides ties in SetMembers' stable sorts.
            var allPlayers = this.TeamSetting.AllDefaultTeamMembers
                .Where(m => m.Player.Grade != 3)
                .OrderByDescending(m => m.Player.Grade)
                .Select(m => m.Player)
                .ToList();

            // ベンチ入りするメンバー再決定
            this.SetMembers(allPlayers);
        }

        /// <summary>
        /// 新入生をチーム入りさせる
        /// </summary>
        private void EntryFreshmen()
        {
            // Each freshman starts on the Sub position. Freshmen fill the 18-player game roster
            // while it has room and go to the outside list after that.
            var newFreshmanMembers = MemberCreator.CreateFreshmen()
                .Select(player => new GameMember(player, DefensePosition.Sub)).ToList();

            foreach (var member in newFreshmanMembers)
            {
                if (this.TeamSetting.DefaultGameMembers.Count < 18)
                {
                    this.TeamSetting.DefaultGameMembers.Add(member);
                }
                else
                {
                    this.TeamSetting.DefaultOutSideMembers.Add(member);
                }
            }

            // 背番号をメンバーに反映
            this.TeamSetting.ApplyUniformSetting();

            // OuterMemberを作る
            this.TeamSetting.CreateCurrentMembersFromDefault();
        }

        /// <summary>
        /// BrowseFreshmanSelfPractice is true for the new year only if the school is Great when the
        /// promotion happens. Every member's grade rises by one before the freshmen are added, so
        /// the increment does not touch the newcomers.
        /// </summary>
        private void PromoteOneGrade()
        {
            // 昇級
            this.BrowseFreshmanSelfPractice = this.SchoolGradeKind == SchoolGradeKind.Great;

            foreach (var teamMember in this.TeamSetting.AllDefaultTeamMembers)
            {
                teamMember.Player.Grade++;
            }

            // 入学
            this.EntryFreshmen();
        }

        /// <summary>
        /// メンバーを入れ替える
        /// </summary>
        /// <param name="allPlayers">全部員</param>
        private void SetMembers(List<Player> allPlayers)
        {
            // Builds the team from a pool that it consumes: each player is removed from allPlayers
            // once placed, so the caller's list ends up empty. First every position takes its best
            // fitting player, then positions nobody fits are filled. After that the nine starters
            // get their order, and all remaining players fill the bench up to 18 and then the
            // outside list.
            var newMembers = new List<GameMember>();
            var newOutSideMembers = new List<GameMember>();

            var nullPosition = new List<DefensePosition>();

            // 守備位置ファースト
            foreach (var position in DefensePositionHelper.GetEnums)
            {
                Player player;

                // Among players whose DefenseType fits the position, pitchers are ranked by
                // pitcher total, catchers by catcher ability and all other positions by fielder
                // total. Positions are handled in GetEnums order, so an earlier position gets
                // first pick.
                if (position == DefensePosition.Pitcher)
                {
                    player = allPlayers
                        .Where(m => DefenseTypeHelper.FitDefensePosition(position, m.FielderAbility.DefenseType))
                        .OrderByDescending(m => m.PitcherAbility.Total).FirstOrDefault();
                }
                else if (position == DefensePosition.Catcher)
                {
                    player = allPlayers
                        .Where(m => DefenseTypeHelper.FitDefensePosition(position, m.FielderAbility.DefenseType))
                        .OrderByDescending(m => m.FielderAbility.CatcherAbility).FirstOrDefault();
                }
                else
                {
                    player = allPlayers
                        .Where(m => DefenseTypeHelper.FitDefensePosition(position, m.FielderAbility.DefenseType))
                        .OrderByDescending(m => m.FielderAbility.Total).FirstOrDefault();
                }

                if (player != null)
                {
                    newMembers.Add(new GameMember(player, position));
                    allPlayers.Remove(player);
                }
                else
                {
                    // Positions that nobody fits are remembered and filled only after every
                    // position has had its pass.
                    nullPosition.Add(position);
                }
            }

            if (nullPosition.Count > 0)
            {
                foreach (var position in nullPosition)
                {
                    // Second pass: the best player by fielder total for whom
                    // MostFitDefensePosition holds, otherwise the best by fielder total with
                    // non-pitchers first (false sorts before true). The fallback uses First, so a
                    // squad with fewer than nine players throws here.
                    var player = allPlayers.Where(m => DefenseTypeHelper.MostFitDefensePosition
                    (position, m.FielderAbility.DefenseType, DefenseType.Invalid))
                        .OrderByDescending(m => m.FielderAbility.Total).FirstOrDefault();

                    if (player == null)
                    {
                        player = allPlayers.OrderBy(m => m.IsPitcher)
                            .ThenByDescending(m => m.FielderAbility.Total).First();
                    }

                    var gameMember = new GameMember(player, position);
                    newMembers.Add(gameMember);
                    allPlayers.Remove(player);
                }
            }

            // Exactly nine starters are expected, one per position from GetEnums.
            Assertion.Assert(newMembers.Count == 9, "newGameMembers.Count == 9");

            // 打順を決める
            var pitcher = newMembers.OrderByDescending(m => m.DefensePosition == DefensePosition.Pitcher).First();
            newMembers.Remove(pitcher);
            var battingOrder4 = newMembers.OrderByDescending(m => m.Meet + (m.Power * 2)).First();
            newMembers.Remove(battingOrder4);
            var battingOrder6 = newMembers.OrderByDescending(m => m.Run + m.Wisdom).First();
            newMembers.Remove(battingOrder6);
            var tempBattingOrder1 = newMembers.OrderByDescending(m => m.BatterAbility).First();
            newMembers.Remove(tempBattingOrder1);
            var battingOrder3 = newMembers.OrderByDescending(m => m.Meet + m.Wisdom).First();
            newMembers.Remove(battingOrder3);
            var battingOrder1 = newMembers.OrderByDescending(m => m.BatterAbility).First();
            newMembers.Remove(battingOrder1);
            var battingOrder5 = newMembers.OrderByDescending(m => m.BatterAbility).First();
            newMembers.Remove(battingOrder5);
            var battingOrder7 = newMembers.OrderByDescending(m => m.BatterAbility).First();
            newMembers.Remove(battingOrder7);
            var battingOrder9 = newMembers.OrderByDescending(m => m.BatterAbility).First();
            newMembers.Remove(battingOrder9);

            // The starters are appended as battingOrder6, battingOrder3, tempBattingOrder1,
            // battingOrder4, battingOrder1, battingOrder5, battingOrder7, battingOrder9 and
            // finally the pitcher. This is the order of the first nine DefaultGameMembers.
            newMembers.Add(battingOrder6);
            newMembers.Add(battingOrder3);
            newMembers.Add(tempBattingOrder1);
            newMembers.Add(battingOrder4);
            newMembers.Add(battingOrder1);
            newMembers.Add(battingOrder5);
            newMembers.Add(battingOrder7);
            newMembers.Add(battingOrder9);
            newMembers.Add(pitcher);

            // 残りのベンチ分
            while (allPlayers.Count > 0)
            {
                // The bench takes the remaining pitchers first, strongest pitcher total first, and
                // then fielders by fielder total. Each pass removes one player, so the loop ends
                // when the pool is empty.
                var player = allPlayers.Where(m => m.IsPitcher)
                    .OrderByDescending(m => m.PitcherAbility.Total).FirstOrDefault();

                if (player == null)
                {
                    player = allPlayers.OrderByDescending(m => m.FielderAbility.Total).First();
                }

                var member = new GameMember(player, DefensePosition.Sub);

                // Up to 18 players, counting the nine starters, go to the game roster; everyone
                // after that becomes an outside member.
                if (newMembers.Count < 18)
                {
                    newMembers.Add(member);
                }
                else
                {
                    newOutSideMembers.Add(member);
                }

                allPlayers.Remove(player);
            }

            // New lists replace the team's default lists, and the current members are rebuilt from
            // them.
            this.TeamSetting.DefaultGameMembers = newMembers;
            this.TeamSetting.DefaultOutSideMembers = newOutSideMembers;

            // OuterMemberを作る
            this.TeamSetting.CreateCurrentMembersFromDefault();
        }

        /// <summary>
        /// Each autumn league game moves the round on. After the third game, when the round becomes
        /// 4, the league closes and the school qualifies if it won at least two. Example: win,
        /// draw, win gives LeagueWin 2, so October opens the autumn cup; win, loss, draw gives 1
        /// and no cup. For a win, the caller increments LeagueWin before calling.
        /// </summary>
        private void ApplyLeagueResult()
        {
            this.GameRound++;

            if (this.GameRound <= 3)
            {
                return;
            }

            this.IsPreviousWinner = this.LeagueWin >= 2;
            this.CurrentCup = CupKind.Nothing;
        }

        /// <summary>
        /// コールドでの終了イニング数と他校戦の得点を設定、取得する
        /// </summary>
        /// <param name="kind">試合結果</param>
        /// <param name="schoolGradeKind">相手校のレベル</param>
        /// <param name="teamNumber">相手高校の番号</param>
        /// <param name="calledGameWinInning">終了イニング数（０〜９）</param>
        /// <param name="comTeamScore">他校戦の得点</param>
        public void ApplyGameResult(GameResultKind kind, SchoolGradeKind schoolGradeKind, TeamNumber teamNumber
            , int calledGameWinInning = 0, int comTeamScore = -1)
        {
            // The called-game inning and the opponent's score are stored first because the
            // experience bonus below reads them from these properties; comTeamScore defaults to
            // -1.
            this.CalledGameWinInning = calledGameWinInning;
            this.ComTeamScore = comTeamScore;

            // 経験値アップ
            var gameExp = 200; // 練習試合

            // Team experience is 200 per game, plus 100 for a win, plus a bonus by opponent rank:
            // Week 0, Modestly 50, MiddleRank 100, Powerful 200, Great 300. Example: a win over a
            // MiddleRank school gives 200 + 100 + 100 = 400.
            if (kind == GameResultKind.Win)
            {
                gameExp += 100;
            }

            switch (schoolGradeKind)
            {
                case SchoolGradeKind.Week:
                    break;
                case SchoolGradeKind.Modestly:
                    gameExp += 50;
                    break;
                case SchoolGradeKind.MiddleRank:
                    gameExp += 100;
                    break;
                case SchoolGradeKind.Powerful:
                    gameExp += 200;
                    break;
                case SchoolGradeKind.Great:
                    gameExp += 300;
                    break;
                default:
                    throw new Exception("Invalid schoolKind for EXP");
            }

            switch (schoolGradeKind)
            {
                case SchoolGradeKind.Week:
                    // Against Week schools only, a called game adds 140 if it ended by inning 3,
                    // 120 by inning 6, or 100 later. Otherwise a win conceding 0, 1 or 2 runs adds
                    // 100, 80 or 60, and with the default comTeamScore of -1 a win lands in the 60
                    // branch. Example: a win over a Week school called after the 5th gives 200 +
                    // 100 + 120 = 420.
                    if (this.CalledGameWinInning > 0)
                    {
                        if (this.CalledGameWinInning <= 3)
                        {
                            gameExp += 140;
                        }
                        else if (this.CalledGameWinInning <= 6)
                        {
                            gameExp += 120;
                        }
                        else
                        {
                            gameExp += 100;
                        }
                    }
                    else if (kind == GameResultKind.Win && this.ComTeamScore <= 2)
                    {
                        if (this.ComTeamScore == 0)
                        {
                            gameExp += 100;
                        }
                        else if (this.ComTeamScore == 1)
                        {
                            gameExp += 80;
                        }
                        else
                        {
                            gameExp += 60;
                        }
                    }

                    break;
            }

            // 弱い学校レベルの学校に負けると経験値が少なめ
            if (kind != GameResultKind.Win && schoolGradeKind < EVManager.Instance.SchoolGradeKind)
            {
                if (EVManager.Instance.SchoolGradeKind - schoolGradeKind == 1)
                {
                    gameExp /= 2;
                }
                else
                {
                    gameExp = 0;

                    foreach (var w in this.TeamSetting.AllDefaultTeamMembers)
                    {
                        w.Player.GameExp = 0;
                    }
                }
            }

            // Team experience is split by each player's share of GameExp: new GameExp = gameExp ×
            // own / total, rounded down. Example: gameExp 420 with shares 10, 20 and 30 gives 70,
            // 140 and 210. When gameExp or the total is 0, the values stay as they were.
            var gameExpSum = 0;
            foreach (var member in this.TeamSetting.AllDefaultTeamMembers)
            {
                gameExpSum += member.Player.GameExp;
            }

            if (gameExp > 0 && gameExpSum > 0)
            {
                foreach (var member in this.TeamSetting.AllDefaultTeamMembers)
                {
                    member.Player.GameExp = gameExp * member.Player.GameExp / gameExpSum;
                }
            }

            foreach (var member in this.TeamSetting.AllDefaultTeamMembers)
            {
                // Every member's provisional scout evaluation is updated against the opponent's
                // rank, whatever the result.
                member.Player.ApplyTempScoutEvaluation(schoolGradeKind);
            }

            // チーム変化用
            if (teamNumber != TeamNumber.s000)
            {
                this.MatchUpTeamNumbers.Add(teamNumber);

                if (this.MatchUpTeamNumbers.Count > 100)
                {
                    this.MatchUpTeamNumbers.RemoveAt(0);
                }
            }

            // The tutorial neither moves school points nor counts in the win/loss records.
            if (this.CurrentCup != CupKind.TutorialGame)
            {
                this.UpdateSchoolGradePoint(kind, schoolGradeKind);
            }

            // Any rematch flag from an earlier draw is cleared; only a draw below sets it again.
            this.IsReMatch = false;

            bool needAddExp = false;

            if (this.CurrentCup != CupKind.TutorialGame)
            {
                switch (kind)
                {
                    case GameResultKind.Win:
                        this.Win++;
                        this.LatestGameResult = GameResultKind.Win;

                        // The autumn league is counted by ApplyLeagueResult. Every other cup is a
                        // knockout, where a win either ends the cup at the final or moves on to
                        // the next round.
                        if (this.CurrentCup != CupKind.AutumnPreliminary)
                        {
                            if (this.IsFinalGame)
                            {
                                // Final wins are counted here: the autumn cup counts a Spring
                                // Koshien appearance, the summer preliminary a Summer Koshien
                                // appearance, and each Koshien final a title.
                                if (this.CurrentCup == CupKind.AutumnCup)
                                {
                                    this.SpringKoshienCount++;
                                }

                                if (this.CurrentCup == CupKind.SummerPreliminary)
                                {
                                    this.SummerKoshienCount++;
                                }

                                if (this.CurrentCup == CupKind.SpringKoshien)
                                {
                                    this.SpringKoshienVictoryCount++;
                                }

                                if (this.CurrentCup == CupKind.SummerKoshien)
                                {
                                    this.SummerKoshienVictoryCount++;
                                }

                                // Checked after the counts above, so it fires on the win that
                                // brings total appearances to one, and again on a Koshien final
                                // won while the total is still one. Members aiming for Koshien
                                // then get the Koshien_Victory dream instead.
                                if (this.SumKoshienCount == 1)
                                {
                                    foreach (var member in this.TeamSetting.AllDefaultTeamMembers
                                        .Where(m => m.Player.DreamKindType == DreamKindType.AimingKoshien))
                                    {
                                        member.Player.DreamKind = DreamKind.Koshien_Victory;
                                    }
                                }

                                // These two finals qualify the school for a later Koshien: the
                                // summer preliminary for August and the autumn cup for March. Run
                                // reads the flag.
                                if (this.CurrentCup == CupKind.SummerPreliminary || this.CurrentCup == CupKind.AutumnCup)
                                {
                                    this.IsPreviousWinner = true;
                                }

                                // Winning Summer Koshien ends the third-graders' time on the team.
                                // Experience is paid first so they still receive it, then Graduate
                                // runs, and needAddExp keeps the payment at the end from happening
                                // a second time.
                                if (this.CurrentCup == CupKind.SummerKoshien)
                                {
                                    this.AddExpByGame(gameExp);
                                    needAddExp = true;
                                    this.Graduate();
                                }

                                // Any final ends the cup.
                                this.CurrentCup = CupKind.Nothing;
                            }
                            else
                            {
                                this.GameRound++;
                            }
                        }
                        else
                        {
                            this.LeagueWin++;
                            this.ApplyLeagueResult();
                        }

                        break;
                    case GameResultKind.Lose:
                        // A summer loss also ends the third-graders' time on the team. Here
                        // Graduate runs before the experience is paid at the end, so only the
                        // remaining players receive it.
                        if (this.CurrentCup == CupKind.SummerPreliminary || this.CurrentCup == CupKind.SummerKoshien)
                        {
                            this.Graduate();
                        }

                        this.Lose++;
                        this.LatestGameResult = GameResultKind.Lose;

                        // A knockout loss ends the cup; in the league it is just one of the three
                        // games.
                        if (this.CurrentCup != CupKind.AutumnPreliminary)
                        {
                            this.CurrentCup = CupKind.Nothing;
                        }
                        else
                        {
                            this.ApplyLeagueResult();
                        }

                        break;
                    case GameResultKind.Draw:
                        this.Draw++;
                        this.LatestGameResult = GameResultKind.Draw;

                        // A knockout draw keeps the cup and round and sets IsReMatch for a replay.
                        // A league draw counts as a played game without a win.
                        if (this.CurrentCup != CupKind.AutumnPreliminary)
                        {
                            this.IsReMatch = true;
                        }
                        else
                        {
                            this.ApplyLeagueResult();
                        }

                        break;
                    default:
                        throw new Exception("Invalid GameResultKind");
                }
            }
            else
            {
                // A tutorial game only records the result and then ends.
                switch (kind)
                {
                    case GameResultKind.Win:
                        this.LatestGameResult = GameResultKind.Win;
                        break;
                    case GameResultKind.Draw:
                        this.LatestGameResult = GameResultKind.Draw;
                        break;
                    case GameResultKind.Lose:
                        this.LatestGameResult = GameResultKind.Lose;
                        break;
                    default:
                        throw new Exception("TutorialGame Invalid GameResultKind");
                }

                this.CurrentCup = CupKind.Nothing;
            }

            // Experience is paid here in every case except the Summer Koshien title, which was
            // paid before graduation.
            if (!needAddExp)
            {
                this.AddExpByGame(gameExp);
            }
        }

        /// <summary>
        /// 学校ランクのポインを設定する
        /// </summary>
        /// <param name="kind">試合結果</param>
        /// <param name="schoolGradeKind">相手校のランク</param>
        private void UpdateSchoolGradePoint(GameResultKind kind, SchoolGradeKind schoolGradeKind)
        {
            // Gains and losses go through the singleton's SchoolGradePoint setter, so they are
            // clamped and limited to one rank per game. A win gives 1, 2, 4, 8 or 16 points by
            // opponent rank, doubled in easy mode, so a Powerful opponent in easy mode gives 16.
            // Losses depend on both ranks: Week never loses points, losing to a stronger school or
            // at Great's own rank costs nothing, and same-rank losses cost 1, 2 or 4 for Modestly,
            // MiddleRank and Powerful. Example: MiddleRank losing to a Week school loses 4. Draws
            // change nothing.
            switch (kind)
            {
                case GameResultKind.Win:

                    var upValue = 0;
                    switch (schoolGradeKind)
                    {
                        case SchoolGradeKind.Week:
                            upValue = 1;
                            break;
                        case SchoolGradeKind.Modestly:
                            upValue = 2;
                            break;
                        case SchoolGradeKind.MiddleRank:
                            upValue = 4;
                            break;
                        case SchoolGradeKind.Powerful:
                            upValue = 8;
                            break;
                        case SchoolGradeKind.Great:
                            upValue = 16;
                            break;
                        default:
                            throw new Exception("Invalid SchoolGradeKind");
                    }

                    if (Instance.IsEasyMode)
                    {
                        upValue *= 2;
                    }

                    Instance.SchoolGradePoint = Instance.SchoolGradePoint + upValue;

                    break;
                case GameResultKind.Lose:

                    int downValue = 0;
                    switch (Instance.SchoolGradeKind)
                    {
                        case SchoolGradeKind.Week:
                            break;
                        case SchoolGradeKind.Modestly:
                            switch (schoolGradeKind)
                            {
                                case SchoolGradeKind.Week:
                                    downValue = 2;
                                    break;
                                case SchoolGradeKind.Modestly:
                                    downValue = 1;
                                    break;
                            }

                            break;
                        case SchoolGradeKind.MiddleRank:
                            switch (schoolGradeKind)
                            {
                                case SchoolGradeKind.Week:
                                case SchoolGradeKind.Modestly:
                                    downValue = 4;
                                    break;
                                case SchoolGradeKind.MiddleRank:
                                    downValue = 2;
                                    break;
                            }

                            break;
                        case SchoolGradeKind.Powerful:
                            switch (schoolGradeKind)
                            {
                                case SchoolGradeKind.Week:
                                case SchoolGradeKind.Modestly:
                                case SchoolGradeKind.MiddleRank:
                                    downValue = 8;
                                    break;
                                case SchoolGradeKind.Powerful:
                                    downValue = 4;
                                    break;
                            }

                            break;
                        case SchoolGradeKind.Great:
                            switch (schoolGradeKind)
                            {
                                case SchoolGradeKind.Week:
                                case SchoolGradeKind.Modestly:
                                case SchoolGradeKind.MiddleRank:
                                case SchoolGradeKind.Powerful:
                                    downValue = 16;
                                    break;
                            }

                            break;
                        default:
                            throw new Exception("Invalid SchoolGradeKind");
                    }

                    Instance.SchoolGradePoint = Instance.SchoolGradePoint - downValue;
                    break;
                case GameResultKind.Draw:
                    // 引き分けは何もなし
                    break;
                default:
                    throw new Exception("Invalid GameResultKind");
            }
        }

        /// <summary>
        /// 練習を行った際のことを設定する
        /// </summary>
        private void AddExpByPractice()
        {
            // Monthly practice: no message header, and the team figure stays 0.
            this.AddExp(false);
        }

        /// <summary>
        /// 試合を行った際のことを設定する
        /// </summary>
        public void AddExpByGame(int teamExp)
        {
            // teamExp appears only in the message header; each player's gain comes from their own
            // GameExp.
            this.AddExp(true, teamExp);
        }

        /// <summary>
        /// 経験値を設定する
        /// </summary>
        private void AddExp(bool byGame, int teamExp = 0)
        {
            // Builds one message for the AfterAddExp handlers. After a game it starts with a
            // header, the team figure and one line per player whose GameExp is above 0 showing
            // GameExpRatio, closed by EndOfPageString; nothing is added if no player qualifies.
            // Then each member, ordered by DefenseType and higher grade first, applies its own
            // experience, and any text it returns is appended. The event is raised even with an
            // empty message.
            var message = new StringBuilder();

            if (byGame)
            {
                foreach (var w in this.TeamSetting.AllDefaultTeamMembers)
                {
                    if (w.Player.GameExp > 0)
                    {
                        var ratio = w.Player.GameExpRatio;

                        var msg = $"{w.Player.GradeString} {w.Player.FielderAbility.DefenseTypeString} {w.Name}：{ratio}%";

                        if (message.Length == 0)
                        {
                            message.AppendLine("獲得経験値（1ヶ月の練習を100%とした場合の比率）");
                            message.AppendLine($"チーム全体での経験値：{teamExp}%");
                        }

                        message.AppendLine(msg);
                    }
                }

                if (message.Length > 0)
                {
                    message.Append(EventConstants.EndOfPageString);
                }
            }

            foreach (var m in this.TeamSetting.AllDefaultTeamMembers.OrderBy(m => m.Player.FielderAbility.DefenseType).ThenByDescending(m => m.Player.Grade))
            {
                var msg = m.Player.AddExpByEvent(byGame);

                if (!string.IsNullOrEmpty(msg))
                {
                    message.Append(msg);
                }
            }

            this.AfterAddExp?.Invoke(message.ToString());
        }

        /// <summary>
        /// 卒業後のドラフト選手を設定する
        /// </summary>
        private void SetDraftPlayers()
        {
            // Graduates are scanned from the best ScoutEvaluation down. Rounds 1 to 6 go to
            // everyone above the matching thresholds, and the first graduate below the round-6
            // line ends the scan. Rounds 7 and 8 are given only when nobody earned rounds 1 to 6,
            // and then only to the top graduate. Round 8 also goes to a top graduate meeting
            // DraftFirst_Value while the cumulative DraftPlayersCount is still 0.
            var graduates = this.TeamSetting.AllDefaultTeamMembers
                                .Where(m => m.Player.Grade == 3)
                                .OrderByDescending(m => m.Player.ScoutEvaluation)
                                .Select(m => m.Player)
                                .ToList();

            bool existsDraftingPlayer = false;
            foreach (var player in graduates)
            {
                if (player.ScoutEvaluation >= EventConstants.Draft1_Value)
                {
                    player.Draft = 1;
                    existsDraftingPlayer = true;
                }
                else if (player.ScoutEvaluation >= EventConstants.Draft2_Value)
                {
                    player.Draft = 2;
                    existsDraftingPlayer = true;
                }
                else if (player.ScoutEvaluation >= EventConstants.Draft3_Value)
                {
                    player.Draft = 3;
                    existsDraftingPlayer = true;
                }
                else if (player.ScoutEvaluation >= EventConstants.Draft4_Value)
                {
                    player.Draft = 4;
                    existsDraftingPlayer = true;
                }
                else if (player.ScoutEvaluation >= EventConstants.Draft5_Value)
                {
                    player.Draft = 5;
                    existsDraftingPlayer = true;
                }
                else if (player.ScoutEvaluation >= EventConstants.Draft6_Value)
                {
                    player.Draft = 6;
                    existsDraftingPlayer = true;
                }
                else if (!existsDraftingPlayer && player.ScoutEvaluation >= EventConstants.Draft7_Value)
                {
                    player.Draft = 7;
                    break;
                }
                else if (!existsDraftingPlayer && player.ScoutEvaluation >= EventConstants.Draft8_Value)
                {
                    player.Draft = 8;
                    break;
                }
                else if (!existsDraftingPlayer && this.DraftPlayersCount == 0 && player.ScoutEvaluation >= EventConstants.DraftFirst_Value)
                {
                    player.Draft = 8;
                    break;
                }
                else
                {
                    break;
                }
            }

            // Rebuilt from this year's graduates with Draft above 0, highest Draft number first,
            // so round-1 picks come last.
            this.LatestDraftPlayers = new List<Player>();

            this.LatestDraftPlayers.AddRange(graduates.Where(p => p.Draft > 0).OrderByDescending(p => p.Draft));

            // The three-year window shifts by one slot. The latest slot gets this year's total,
            // its picks in rounds 1 to 3 and its round-1 picks; rounds 7 and 8 count only toward
            // the total.
            this.DraftPlayersCountThreeYearsAgo = this.DraftPlayersCountTwoYearsAgo;
            this.DraftTopThreePlayersCountThreeYearsAgo = this.DraftTopThreePlayersCountTwoYearsAgo;
            this.DraftOnePlayersCountThreeYearsAgo = this.DraftOnePlayersCountTwoYearsAgo;

            this.DraftPlayersCountTwoYearsAgo = this.DraftPlayersCountOneYearsAgo;
            this.DraftTopThreePlayersCountTwoYearsAgo = this.DraftTopThreePlayersCountOneYearsAgo;
            this.DraftOnePlayersCountTwoYearsAgo = this.DraftOnePlayersCountOneYearsAgo;

            this.DraftPlayersCountOneYearsAgo = this.LatestDraftPlayers.Count;
            this.DraftTopThreePlayersCountOneYearsAgo = this.LatestDraftPlayers.Count(p => p.Draft <= 3);
            this.DraftOnePlayersCountOneYearsAgo = this.LatestDraftPlayers.Count(p => p.Draft == 1);
        }

        /// <summary>
        /// 公開天才ドラフトを行う
        /// </summary>
        private void SetPublicDraft()
        {
            // November marks every archived player as a public-draft player and adds the latest
            // year's pick counts to the cumulative totals.
            foreach (var p in this.SuccessiveGenerationsFielders)
            {
                p.IsPublicDraft = true;
            }

            foreach (var p in this.SuccessiveGenerationsPitchers)
            {
                p.IsPublicDraft = true;
            }

            this.DraftPlayersCount += this.DraftPlayersCountOneYearsAgo;
            this.DraftTopThreePlayersCount += this.DraftTopThreePlayersCountOneYearsAgo;
            this.DraftOnePlayersCount += this.DraftOnePlayersCountOneYearsAgo;
        }

        /// <summary>
        /// セーブデータを作成する
        /// </summary>
        /// <returns>XMLにシリアライズしたもののバイナリ</returns>
        public byte[] Save()
        {
            // Each save gets a new id.
            this.SaveFileId = Guid.NewGuid();

            // The current in-game member lists are cleared so that only the default lists are
            // written, and UpdatePersistencePlayers runs before serialization.
            this.TeamSetting.CurrentGameMembers.Clear();
            this.TeamSetting.CurrentChangedMembers.Clear();
            this.TeamSetting.CurrentOutSideMembers.Clear();

            this.TeamSetting.UpdatePersistencePlayers();

            // True only while writing: every save file carries true, and the finally block returns
            // the live object to false even if serialization throws.
            this.LoadBySavePoint = true;

            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    var settings = new XmlWriterSettings() { Indent = true };
                    using (var writer = XmlWriter.Create(memoryStream, settings))
                    {
                        // The singleton is written, which is not necessarily the object Save was
                        // called on.
                        var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(EVManager));
                        
                        serializer.WriteObject(writer, EVManager.Instance);
                        
                        // Flush comes before ToArray because XmlWriter buffers its output, and the
                        // stream would otherwise miss the end of the document.
                        writer.Flush();
                        
                        return memoryStream.ToArray();
                    }
                }
            }
            finally
            {
                this.LoadBySavePoint = false;
            }
        }

        /// <summary>
        /// 対象のファイルを読込む
        /// </summary>
        /// <param name="bytes">セーブデータ</param>
        public void Load(byte[] bytes)
        {
            // Reading runs RandomBuffer's setter, so the shared random state is replaced even when
            // the data is then rejected as user-Koshien data. Only a manager that passes this
            // check becomes the singleton.
            var manager = this.GetEVManager(bytes);

            if (manager.IsUserKoshienData)
            {
                throw new Exception("これはセーブデータでなくユーザー甲子園データです。");
            }

            this.SetEVManager(manager);
        }

        /// <summary>
        /// Only the two mode flags are copied. Events on the new manager start with no handlers, so
        /// AfterAddExp and BeforeGraduate handlers have to be attached to the new Instance.
        /// </summary>
        public void SetEVManager(EVManager evManager)
        {
            // The modes belong to the running app, not to the save data: they carry over.
            evManager.IsScenarioMode = this.IsScenarioMode;
            evManager.IsDebugMode = this.IsDebugMode;
            EVManager.Instance = evManager;
        }

        /// <summary>
        /// DataContractSerializer skips constructors and initializers, so lists missing from the
        /// XML come back null, and the four lists checked below are replaced with empty ones. The
        /// manager is returned without becoming the singleton.
        /// </summary>
        public EVManager GetEVManager(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var ds = new System.Runtime.Serialization.DataContractSerializer(typeof(EVManager));
                var manager = (EVManager)ds.ReadObject(stream);

                // UpdateMemberPlayers runs right after reading. UserKoshienSetting is not saved,
                // so every loaded manager gets a new one.
                manager.TeamSetting.UpdateMemberPlayers();
                manager.UserKoshienSetting = new UserKoshienSetting();

                if (manager.MatchUpTeamNumbers == null)
                {
                    manager.MatchUpTeamNumbers = new List<TeamNumber>();
                }

                if (manager.SuccessiveGenerationsFielders == null)
                {
                    manager.SuccessiveGenerationsFielders = new List<Player>();
                }

                if (manager.SuccessiveGenerationsPitchers == null)
                {
                    manager.SuccessiveGenerationsPitchers = new List<Player>();
                }

                if (manager.GameResultList == null)
                {
                    manager.GameResultList = new List<string>();
                }

                return manager;
            }
        }

        /// <summary>
        /// 上級生の能力値を下げる
        /// </summary>
        /// <param name="value"></param>
        public void DownAbilities(int value)
        {
            // Lowers all nine stats of every member in the highest grade on the team by value; no
            // lower bound is applied here. Max throws InvalidOperationException when the team is
            // empty.
            var maxGrade = this.TeamSetting.AllDefaultTeamMembers.Max(m => m.Player.Grade);

            foreach (var member in this.TeamSetting.AllDefaultTeamMembers.Where(m => m.Player.Grade == maxGrade))
            {
                member.Player.FielderAbility.Meet -= value;
                member.Player.FielderAbility.Power -= value;
                member.Player.FielderAbility.Run -= value;
                member.Player.FielderAbility.Defense -= value;
                member.Player.FielderAbility.Wisdom -= value;
                member.Player.PitcherAbility.Fastball -= value;
                member.Player.PitcherAbility.Breakingball -= value;
                member.Player.PitcherAbility.Control -= value;
                member.Player.PitcherAbility.Stamina -= value;
            }
        }

        #region イベント
        /// <summary>
        /// Raised at the end of every AddExp with the message built there, which may be empty.
        /// </summary>
        public event Action<string> AfterAddExp;
        /// <summary>
        /// Raised inside Graduate after draft rounds are assigned and before the graduates are
        /// removed.
        /// </summary>
        public event NoParameterVoidDelegate BeforeGraduate;

        /// <summary>
        /// True exactly when no AfterAddExp handler is attached.
        /// </summary>
        public bool CanHandleAfterAddExp => this.AfterAddExp == null;
        #endregion

        #region セリフ表示用
        /// <summary>
        /// DataContractSerializer can use the private setter. The initializer applies only to newly
        /// constructed managers; GetEVManager sets an empty list for loaded data that lacks the
        /// element.
        /// </summary>
        [DataMember]
        public List<string> GameResultList { get; private set; } = new List<string>();
        #endregion
    }
}

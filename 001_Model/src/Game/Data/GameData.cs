/*
 * Holds the live state of one baseball game and derives tactical judgments from it. The state
 * covers both teams, inning, count, per-inning runs, base runners, runner statuses, fielder
 * coordinates and the latest pitch result. Runners are stored as 1-based batting-order numbers
 * into the attacking team's CurrentPlayingMembers, with 0 meaning an empty base, so every runner
 * and batter accessor resolves through CurrentAttackTeam and flips with IsCurrentInningTop. Save
 * and Load round-trip the [DataMember] members through DataContractSerializer as XML bytes.
 * UpdateTweetMessage only builds text when an earlier UpdateCurrentSituation call left
 * CurrentSituation non-empty.
 */
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Model.Game.Data {
    /// <summary>
    /// ゲームで利用・操作する情報
    /// </summary>
    [DataContract]
    public class GameData {
        /// <summary>
        /// Not a [DataMember], so it is not written by Save. DataContractSerializer skips
        /// constructors and field initializers when it reads, which is why Load assigns a fresh
        /// empty list.
        /// </summary>
        List<BattingMission> _RequestedBattingMissions = new List<BattingMission>();
        public List<BattingMission> RequestedBattingMissions {
            get { return _RequestedBattingMissions; }
            private set { _RequestedBattingMissions = value; }
        }

        /// <summary>
        /// The initializer gives new games true. A loaded game takes whatever value was saved,
        /// because deserialization does not run initializers.
        /// </summary>
        [DataMember]
        public bool NeedSimulation { get; set; } = true;

        /// <summary>表(先攻)のチームのイニングごとの得点</summary>
        [DataMember]
        public readonly int[] TopTeamRunScorePerInning = new int[Constants.ExtensionLastInning];

        /// <summary>裏(後攻)のチームのイニングごとの得点</summary>
        [DataMember]
        public readonly int[] BottomTeamRunScorePerInning = new int[Constants.ExtensionLastInning];

        /// <summary>
        /// ゲームの情報を構築
        /// </summary>
        /// <param name="topTeam">表(先攻)のチーム</param>
        /// <param name="bottomTeam">裏(後攻)のチーム</param>
        public GameData(TeamSetting topTeam, TeamSetting bottomTeam, bool userTeamTopOrBottom, bool existUserTeam = true) {
            // Either team may be null here. Any member that goes through CurrentAttackTeam or
            // CurrentDefenseTeam dereferences the team without a check, so both must be set before
            // those members are read.
            this.TopTeamSetting = topTeam;
            this.BottomTeamSetting = bottomTeam;
            this.UserTeamTopOrBottom = userTeamTopOrBottom;
            this.ExistUserTeam = existUserTeam;

            // Team numbers are copied only from non-null settings; a missing team leaves the
            // default TeamNumber.
            if(topTeam != null) {
                this.TopTeamNumber = topTeam.TeamNumber;
            }
            if(bottomTeam != null) {
                this.BottomTeamNumber = bottomTeam.TeamNumber;
            }

            //各種初期化
            this.CurrentInning = 1;
            this.IsCurrentInningTop = true;
            this.CurrentTopTeamBattingOrder = 1;
            this.CurrentBottomTeamBattingOrder = 1;

            // Empties the batter slot and all three bases, both the RunnerStatus slots and the
            // order numbers, so no runner accessor returns a member before play starts.
            this.ClearRnners();

            // The ball starts at home plate.
            this.BallPoint = Constants.PointHomeBase;
        }

        /// <summary>ゲーム記録に含まれるチームが自校含むか</summary>
        [DataMember]
        public bool ExistUserTeam { get; set; }
        /// <summary>先攻のチームが自校か(チュートリアル、記録編集では利用しない)</summary>
        [DataMember]
        public bool UserTeamTopOrBottom { get; set; }
        /// <summary>現在自校チームが攻撃か(チュートリアルでは利用しない)</summary>
        public bool UserTeamAttackOrDefense {
            // Example: the user team bats first (true); during the bottom half IsCurrentInningTop
            // is false, so this returns false. UserTeamOffenseOrDefense below computes the same
            // value.
            get { return this.UserTeamTopOrBottom ? this.IsCurrentInningTop : !this.IsCurrentInningTop; }
        }

        /// <summary>操作対象となるチーム情報(チュートリアル、記録編集では利用しない)</summary>
        public TeamSetting UserTeamSetting {
            // Selects by the fixed home/visitor flag, not by the current half-inning.
            get { return this.UserTeamTopOrBottom ? this.TopTeamSetting : this.BottomTeamSetting; }
        }

        /// <summary>他校チーム情報(チュートリアル、記録編集では利用しない)</summary>
        public TeamSetting ComTeamSetting {
            get { return !this.UserTeamTopOrBottom ? this.TopTeamSetting : this.BottomTeamSetting; }
        }

        /// <summary>現時点で 操作対象となるチームが攻撃(チュートリアル、記録編集では利用しない)</summary>
        public bool UserTeamOffenseOrDefense {
            get { return this.UserTeamTopOrBottom ? this.IsCurrentInningTop : !this.IsCurrentInningTop; }
        }

        /// <summary>表(先攻)のチーム</summary>
        [DataMember]
        public TeamSetting TopTeamSetting { get; set; }
        /// <summary>裏(後攻)のチーム</summary>
        [DataMember]
        public TeamSetting BottomTeamSetting { get; set; }

        /// <summary>現在の攻撃側</summary>
        public TeamSetting CurrentAttackTeam {
            // The top half means the visiting (top) team bats; CurrentDefenseTeam below is always
            // the other setting.
            get { return this.IsCurrentInningTop ? this.TopTeamSetting : this.BottomTeamSetting; }
        }

        /// <summary>現在の守備側</summary>
        public TeamSetting CurrentDefenseTeam {
            get { return this.IsCurrentInningTop ? this.BottomTeamSetting : this.TopTeamSetting; }
        }

        /// <summary>
        /// 表(先攻)のチーム番号<br />
        /// 記録編集のみ利用
        /// </summary>
        public TeamNumber TopTeamNumber { get; set; }

        /// <summary>
        /// 裏のチーム番号<br />
        /// 記録編集のみ利用
        /// </summary>
        public TeamNumber BottomTeamNumber { get; set; }

        /// <summary>現在の打者</summary>
        public GameMember CurrentBatter {
            // CurrentBattingOrder is 1-based while the lineup list is 0-based. For example, order
            // 3 reads CurrentPlayingMembers[2].
            get {
                var order = this.CurrentBattingOrder;
                return this.CurrentAttackTeam.CurrentPlayingMembers[order - 1];
            }
        }

        public GameMemberAbility CurrentBatterAbility {
            // Builds a new GameMemberAbility on every read; nothing is cached.
            get { return new GameMemberAbility(this.CurrentBatter, this); }
        }

        public GameMember CurrentPitcher {
            // Single throws if the defending lineup has no member at Pitcher or more than one, so
            // the lineup must hold exactly one.
            get { return this.CurrentDefenseTeam.CurrentPlayingMembers.Single(m => m.DefensePosition == Enum.DefensePosition.Pitcher); }
        }

        public GameMemberAbility CurrentPitcherAbirity {
            get { return new GameMemberAbility(this.CurrentPitcher, this); }
        }

        public GameMember CurrentCatcher {
            get { return this.CurrentDefenseTeam.CurrentPlayingMembers.Single(m => m.DefensePosition == Enum.DefensePosition.Catcher); }
        }

        /// <summary>相棒効果</summary>
        public int CurrentBatteryWisdom {
            // A catcher with the Catcher special fielder ability gets a floor of 14. Wisdom 9
            // gives 14, while wisdom 16 stays 16. Other catchers return their own Wisdom.
            get {
                var catcher = this.CurrentDefenseTeam.CurrentPlayingMembers.Single(m => m.DefensePosition == Enum.DefensePosition.Catcher);
                if(catcher.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.Catcher) {
                    return Math.Max(catcher.Wisdom, 14);
                }
                return catcher.Wisdom;
            }
        }

        public GameMember BallKeepMember {
            get { return this.GetDefenseMember(this.BallKeepingPosition); }
        }

        public GameMemberAbility BallKeepMemberAbirity {
            get { return this.GetDefenseMemberAbility(this.BallKeepingPosition); }
        }

        public GameMember NextBatter {
            get {
                int order;
                // Wraps after the ninth hitter. Order 9 gives 1, and order 4 gives 5.
                if(this.CurrentBattingOrder == 9) {
                    order = 1;
                } else {
                    order = this.CurrentBattingOrder + 1;
                }
                return this.CurrentAttackTeam.CurrentPlayingMembers[order - 1];
            }
        }

        public GameMember NextNextBatter {
            get {
                // Two slots ahead with wraparound: order 7 gives 9, order 8 gives 10 then 1, and
                // order 9 gives 11 then 2.
                var order = this.CurrentBattingOrder + 2;
                if(order >= 10) {
                    order -= 9;
                }
                return this.CurrentAttackTeam.CurrentPlayingMembers[order - 1];
            }
        }

        /// <summary>1塁ランナーのオーダー番号</summary>
        [DataMember]
        public int FirstRunnerOrderNumber { get; private set; }

        /// <summary>2塁ランナーのオーダー番号</summary>
        [DataMember]
        public int SecondRunnerOrderNumber { get; private set; }

        /// <summary>3塁ランナーのオーダー番号</summary>
        [DataMember]
        public int ThirdRunnerOrderNumber { get; private set; }
        
        /// <summary>1塁ランナー</summary>
        public GameMember FirstRunnerMember {
            // 0 means the base is empty. Any other value is a 1-based index into the attacking
            // lineup, so the member shown changes when the half-inning flips.
            get { return this.FirstRunnerOrderNumber == 0 ? null : this.CurrentAttackTeam.CurrentPlayingMembers[this.FirstRunnerOrderNumber - 1]; }
        }

        /// <summary>2塁ランナー</summary>
        public GameMember SecondRunnerMember {
            get { return this.SecondRunnerOrderNumber == 0 ? null : this.CurrentAttackTeam.CurrentPlayingMembers[this.SecondRunnerOrderNumber - 1]; }
        }

        /// <summary>3塁ランナー</summary>
        public GameMember ThirdRunnerMember {
            get { return this.ThirdRunnerOrderNumber == 0 ? null : this.CurrentAttackTeam.CurrentPlayingMembers[this.ThirdRunnerOrderNumber - 1]; }
        }

        /// <summary>1塁ランナー</summary>
        public GameMemberAbility FirstRunnerAbirity {
            // Null for an empty base, rather than an ability built around a null member.
            get { return  this.FirstRunnerMember == null ? null : new GameMemberAbility(this.FirstRunnerMember, this); }
        }

        /// <summary>2塁ランナー</summary>
        public GameMemberAbility SecondRunnerAbirity {
            get { return this.SecondRunnerMember == null ? null : new GameMemberAbility(this.SecondRunnerMember, this); }
        }

        /// <summary>3塁ランナー</summary>
        public GameMemberAbility ThirdRunnerAbirity {
            get { return this.ThirdRunnerMember == null ? null : new GameMemberAbility(this.ThirdRunnerMember, this); }
        }

        /// <summary>
        /// 盗塁の対象になるランナーの塁番号<br />
        /// 盗塁できる走者がいない場合は 0 を返す
        /// </summary>
        public int StealTargetRunnerNumber {
            // A runner on second with third open is preferred; otherwise a runner on first with
            // second open. With runners on first and second it returns 2. With first and third it
            // returns 1. With bases loaded or nobody on it returns 0.
            get {
                if(this.ThirdRunnerMember == null && this.SecondRunnerMember != null) {
                    return 2;
                }
                if(this.SecondRunnerMember == null && this.FirstRunnerMember != null) {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// 内野手がフライ、ライナーを捕球した後の、一塁への送球中に走者のリタッチを許す場合、リタッチオーダー<br />
        /// 0 はタッチアップなし
        /// </summary>
        public DefensePosition FinePlayPosition { get; set; }

        /// <summary>
        /// 限定された球数超過で交代か<br />
        /// ※この状態で球数は 30球
        /// </summary>
        public bool NeedChangingLimitedPitcher {
            // Reads CurrentPitcher, which uses Single, so the defending lineup must hold exactly
            // one pitcher.
            get { return this.CurrentPitcher.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.LimitedPitch && this.CurrentPitcher.PitchingResult.ThrowBallCount >= 30; }
        }

        /// <summary>投球内容</summary>
        public PitchingBallData RequestedPitchingBallData { get;  set; }

        /// <summary>バントの種類はバントか(セーフティーバント、バント、スクイズ)</summary>
        public bool CurrentBattingBunt {
            // A null swing means no swing was taken, so this reports false. Safety bunt, bunt and
            // squeeze all count as a bunt.
            get { return this.CurrentBattingSwingData == null ? false : this.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.SafetyBunt || this.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Bunt || this.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Squeeze; }
        }

        /// <summary>ギャンブルスタートか</summary>
        public bool CurrentBattingGambleStart { get { return this.CurrentBattingSwingData == null ? false : this.CurrentBattingSwingData.GambleStart; } }
        /// <summary>右打ちのスイングか</summary>
        public bool CurrentBattingRightBatting { get { return this.CurrentBattingSwingData == null ? false : this.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.RightBatting; } }

        /// <summary>投げた球に対するバッターのスイング方法 (スイングなしで null)</summary>
        public BattingSwingData CurrentBattingSwingData { get; set; }

        #region 記録編集用のメンバ

        /// <summary>進行中の球種が 変化球 or 長打可能球(元の変化球 or ストレート＋1) か</summary>
        [DataMember]
        public bool PreviousBallKind { get; set; }

        /// <summary>進行中の球種の投球回数</summary>
        [DataMember]
        public int ContinueingSameBallCount { get; set; }

        /// <summary>現在のストレート球数</summary>
        [DataMember]
        public int CurrentFastBallCount { get; set; }

        /// <summary>現在の変化球数</summary>
        [DataMember]
        public int CurrentBrakingBallCount { get; set; }

        /// <summary>
        /// Backing field for DefenseTermKind; the setter ties it to DefenseTermPassedSecond.
        /// </summary>
        Model.Game.Enum.DefenseTermKind _DefenseTermKind;
        /// <summary>守備の時間区間の種類</summary>
        public Model.Game.Enum.DefenseTermKind DefenseTermKind {
            get { return this._DefenseTermKind; }
            set {
                // Reassigning the same kind returns early, so the elapsed-seconds counter keeps
                // running. Only a real change resets it to 0.
                if(this._DefenseTermKind == value) {
                    return;
                }
                this._DefenseTermKind = value;
                this.DefenseTermPassedSecond = 0;
            }
        }

        /// <summary>守備の時間区間の経過時間</summary>
        public int DefenseTermPassedSecond { get; set; }

        /// <summary>打球が ”どこかで” 定常状態になってからの経過時間</summary>
        public int AllDefensePassedSecond { get; set; }

        /// <summary>ボールを保持した野手の位置</summary>
        public DefensePosition BallKeepingPosition { get; set; }

        /// <summary>
        /// 守備アクションが 打者がスイングしてから1秒以内に終了するか<br />
        /// 野手牽制、一塁牽制、野手タッチアウトの記録
        /// </summary>
        public bool DefenseActionFinishedImmediately { get; set; }
        #endregion

        /// <summary>データ重複削除用のID</summary>
        [DataMember]
        public string GameDataId { get; set; } = string.Empty;

        /// <summary>試合終了フラグ</summary>
        [DataMember]
        public bool IsEnd { get; set; }

        /// <summary>現在のボール数</summary>
        [DataMember]
        public int BallCount { get; set; }
        
        /// <summary>現在のストライク数</summary>
        [DataMember]
        public int StrikeCount { get; set; }

        /// <summary>現在のアウト数</summary>
        [DataMember]
        public int OutCount { get; set; }
        
        /// <summary>現在のイニング数 (1〜)</summary>
        [DataMember]
        public int CurrentInning { get; set; }

        /// <summary>現在の攻撃側の総打席数</summary>
        public int OffenseTeamTPA {
            // Sums TotalPlateAppearance over CurrentPlayedMembers rather than
            // CurrentPlayingMembers. AddPitchingResult passes this total to the pitcher.
            get { return this.CurrentAttackTeam.CurrentPlayedMembers.Sum(m => m.TotalPlateAppearance); }
        }
                
        /// <summary>表か。 true ならトップ、false ならボトム。</summary>
        [DataMember]
        public bool IsCurrentInningTop { get; set; }

        /// <summary>現在のイニングのトップ／ボトムの文字表記</summary>
        public string CurrentInningTopOrBottomString {
            get {
                return this.IsCurrentInningTop ? "表" : "裏";
            }
        }

        /// <summary>現在のイニング情報へのアクセサ</summary>
        public string CurrentInningInfo {
            get { return this.CurrentInning.ToString() + this.CurrentInningTopOrBottomString; }
        }
        
        /// <summary>トップの次打者の打順</summary>
        [DataMember]
        public int CurrentTopTeamBattingOrder { get; set; }

        /// <summary>ボトムの次打者の打順</summary>
        [DataMember]
        public int CurrentBottomTeamBattingOrder { get; set; }

        /// <summary>現在の攻撃側の次打者の打順</summary>
        public int CurrentBattingOrder {
            // Each team keeps its own 1-based order, so switching halves resumes each lineup where
            // it stopped.
            get { return this.IsCurrentInningTop ? this.CurrentTopTeamBattingOrder : this.CurrentBottomTeamBattingOrder; }
        }

        /// <summary>現在の打者の次打者の打順</summary>
        public int NextBattingOrder {
            // Example: order 9 gives 1, and order 5 gives 6.
            get { return this.CurrentBattingOrder < 9 ? this.CurrentBattingOrder + 1 : 1; }
        }

        /// <summary>終盤か</summary>
        public bool IsClosingInning {
            // RunScoreDelta is top minus bottom. The first clause is the top of exactly the 9th
            // with the top team behind. The second is the bottom of the 9th or later with the
            // bottom team behind. A trailing top team in the 10th does not count.
            get { return (this.CurrentInning == 9 && this.IsCurrentInningTop && this.RunScoreDelta < 0) || (this.CurrentInning >= 9 && !this.IsCurrentInningTop && this.RunScoreDelta > 0); }
        }

        /// <summary>同点でも試合を終了する回か (同点で終了していない場合は、ゲームセット後すぐ)</summary>
        public bool IsLastInning {
            get {
                // Same as IsClosingInning, plus any half of the 9th or later with the score tied.
                if(this.CurrentInning == 9 && (this.IsCurrentInningTop && this.RunScoreDelta < 0)) {
                    return true;
                }
                if(this.CurrentInning >= 9 && (!this.IsCurrentInningTop && this.RunScoreDelta > 0)) {
                    return true;
                }
                if(this.CurrentInning >= 9 && this.RunScoreDelta == 0) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>９回裏以降か</summary>
        public bool IsGoodByInning {
            get { return this.CurrentInning >= 9 && !this.IsCurrentInningTop; }
        }

        /// <summary>得点圏にランナーがいる</summary>
        public bool IsScoringPosition {
            // Second or third base occupied.
            get { return this.SecondRunnerMember != null || this.ThirdRunnerMember != null; }
        }

        /// <summary>得点圏にいるランナー人数</summary>
        public int ScoringPositionRunnerCount {
            get {
                var count = 0;
                if(this.SecondRunnerMember != null) {
                    count++;
                }
                if(this.ThirdRunnerMember != null) {
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// ロールできない打球を打つ守備側保持能力なし<br />
        /// 高弾道の内野フライ、内野の頭上を越えて前進する打球、アウトにならない内野ゴロ
        /// </summary>
        public bool UnableRollBall {
            get {
                // Returns false when the batter has power below 10 and meet at least 4 above
                // power; meet 12, power 8 gives false. The second test also returns false under an
                // infield draw-in or bunt shift when power is below 10 or meet exceeds power.
                // Every other batter gives true.
                if(this.CurrentBatter.Power < 10 && this.CurrentBatter.Meet - this.CurrentBatter.Power >= 4) {
                    return false;
                }
                if((this.InFielderDrawIn || this.BuntShift) && (this.CurrentBatter.Power < 10 || this.CurrentBatter.Meet > this.CurrentBatter.Power)){
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// フルスイングしない能力あり<br />
        /// 内野安打、走者一掃の可能性がないタイムリー、強い上がりの打球、強いゴロの打球
        /// </summary>
        public bool UnableFullSwing {
            get {
                // First exit: power at least 10 and at least meet, inning 8 or earlier, two outs,
                // and at most a runner on first. Second: power at least 14 and at least meet, with
                // nobody in scoring position. Third: power 20 or more. Power 15 and meet 12 with
                // the bases empty leaves through the second test.
                if(this.CurrentBatter.Power >= 10 && this.CurrentBatter.Power >= this.CurrentBatter.Meet && this.CurrentInning <= 8 && this.OutCount == 2 && this.AllRunnerMembers.Count <= 1 && this.SecondRunnerMember == null && this.ThirdRunnerMember == null) {
                    return false;
                }
                if(this.CurrentBatter.Power >= 14 && this.CurrentBatter.Power >= this.CurrentBatter.Meet && !this.IsScoringPosition) {
                    return false;
                }
                if(this.CurrentBatter.Power >= 20) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>現在ランナーがいるか、バントできるアウトカウントか</summary>
        public bool CanBunt {
            // Fewer than two outs, at least one runner, and third base empty.
            get { return this.OutCount < 2 && this.AllRunnerMembers.Count > 0 && this.ThirdRunnerMember == null; }
        }

        /// <summary>無条件にバントさせない能力あり</summary>
        public bool UnableBunt {
            get {
                // Any listed condition forbids the bunt. The !CanBunt term comes first, so when
                // the bases are empty the whole expression is true before AllRunnerMembers.Min is
                // reached. Min would throw on an empty list.
                if(!CanBunt || this.CurrentBatter.IsPinchHitter || (this.OutCount == 1 && this.SecondRunnerMember != null) || (this.CurrentInning == 8 && this.RunScoreDeltaForAttackTeam <= -4) || (this.IsLastInning && this.RunScoreDeltaForAttackTeam + this.AllRunnerMembers.Count < 0) || this.AllRunnerMembers.Min(r => r.RunnerAbility) < 6 || this.CurrentBatter.Wisdom < 8 || this.BuntShift){
                    return true;
                }
                // The bunt is allowed only when all three hold: wisdom is no more than 2 below
                // MeetAndPower (wisdom 10 against 12 passes), the next batter's ability exceeds
                // the current batter's minus 4, and the current batter is not among the lineup's
                // three best batters.
                if(this.CurrentBatter.Wisdom - this.CurrentBatter.MeetAndPower >= -2 && this.NextBatter.BatterAbility > this.CurrentBatter.BatterAbility - 4) {
                    // Ties in BatterAbility keep lineup order under OrderByDescending, so an
                    // equal-ability batter further down can fall outside the three taken.
                    if(!this.CurrentAttackTeam.CurrentPlayingMembers.OrderByDescending(m => m.BatterAbility).Take(3).Any(m => m == this.CurrentBatter)) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>シミュレーション中にバントさせない可能性効果</summary>
        [DataMember]
        public bool UnableBuntBySimulation { get; set; }

        /// <summary>３塁ランナーがいて、スクイズできるアウトカウント</summary>
        public bool CanSqueeze {
            get { return this.ThirdRunnerMember != null && this.OutCount < 2; }
        }

        /// <summary>無条件にスクイズさせない能力あり</summary>
        public bool UnableSqueeze {
            get {
                // The null test on the third runner comes first, so the later
                // ThirdRunnerMember.RunnerAbility read is reached only when a runner is there.
                if(this.ThirdRunnerMember == null || this.OutCount == 2 || (this.CurrentInning == 8 && this.RunScoreDeltaForAttackTeam <= -4) || (this.IsLastInning && this.RunScoreDeltaForAttackTeam <= -2) || this.ThirdRunnerMember.RunnerAbility < 8 || this.CurrentBatter.Wisdom < 10 || this.CurrentBatter.Wisdom < this.CurrentBatter.MeetAndPower || this.BuntShift) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>シミュレーション中にスクイズさせない可能性効果</summary>
        [DataMember]
        public bool UnableSqueezeBySimulation { get; set; }

        /// <summary>ヒットエンドラン実行不能の能力あり：打者が高パワー or 低ミート or ランナーなし</summary>
        public bool UnableHitAndRun {
            // && binds tighter than ||, so the last term is (!RunnerFirst &&
            // !RunnerFirstAndThird). Hit-and-run is ruled out unless the runners are exactly first
            // only, or first and third.
            get { return this.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PowerHitter || this.CurrentBatter.Meet < 10 || this.CurrentBatter.Power - this.CurrentBatter.Meet >= 4 || !this.RunnerFirst && !this.RunnerFirstAndThird; }
        }

        /// <summary>守備側がセーフティーバントを許す能力なし<br />※セーフティーバントを守備隊形で対応可能</summary>
        public bool UnableSafetyBuntForDefense {
            get {
                var batter = this.CurrentBatter;
                // Only the batter's Run value decides; below 12 the defense has nothing to allow.
                if(batter.Run < 12) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>従来（⑪以前）のセーフティーバント許可なしパターン</summary>
        public bool UnableSafetyBunt {
            get {
                var batter = this.CurrentBatter;
                // The Count > 0 guard stops Min from running on an empty runner list. With no
                // runners, only Run and SafetyBuntAbility against MeetAndPower decide this first
                // test.
                if(batter.Run < 12 || batter.SafetyBuntAbility <= batter.MeetAndPower || (this.AllRunnerMembers.Count > 0 && this.AllRunnerMembers.Min(r => r.RunnerAbility) < 6)) {
                    return true;
                }
                // Wisdom 14 or more permits the safety bunt even under a bunt shift, because this
                // check comes before the BuntShift test.
                if(batter.Wisdom >= 14) {
                    return false;
                }
                if(BuntShift) {
                    return true;
                }
                // Example: SafetyBuntAbility 14 against a third baseman with Defense 9 gives 5.
                // That clears the normal threshold of 4 but not the drawn-in threshold of 6.
                var bunted3Delta = batter.SafetyBuntAbility - this.GetDefenseMember(DefensePosition.Third).Defense;
                if((!this.InFielderDrawIn && bunted3Delta >= 4) || (this.InFielderDrawIn && bunted3Delta >= 6)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>シミュレーション中にセーフティーバントさせない能力効果</summary>
        [DataMember]
        public bool UnableSafetyBuntBySimulation { get; set; }

        /// <summary>サクフラさせない能力あり</summary>
        public bool UnableSacrificeFly {
            get {
                var batter = this.CurrentBatter;
                // A sacrifice fly needs fewer than two outs, a runner on third, and power at least
                // 12 and not below meet.
                if(this.OutCount == 2) {
                    return true;
                }
                if(this.ThirdRunnerMember == null) {
                    return true;
                }
                if(batter.Power < 12 || batter.Power < batter.Meet) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>ギャンブルスタートさせない能力あり</summary>
        public bool UnableGamleStart {
            get {
                var batter = this.CurrentBatter;
                // A gamble start needs fewer than two outs, a runner on third with RunnerAbility
                // at least 8, and a batter whose meet is at least 10 and not below power.
                if(this.OutCount == 2) {
                    return true;
                }
                if(ThirdRunnerMember == null) {
                    return true;
                }
                if(batter.Meet < 10 || batter.Meet < batter.Power) {
                    return true;
                }
                if(this.ThirdRunnerMember.RunnerAbility < 8) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>現打者の投球数</summary>
        [DataMember]
        public int ThrowBallCountForCurretBatter { get; set; }

        /// <summary>盗塁の投球数</summary>
        [DataMember]
        public int ThrowBallCountForSteal { get; set; }

        /// <summary>イニングの先頭打者か</summary>
        public bool IsTopBatter {
            get {
                if(this.IsCurrentInningTop) {
                    // The run check on the current half-inning keeps a batter from counting as
                    // leadoff when a run has already scored this half. For example, after a solo
                    // homer with nobody out and the bases empty, this is false.
                    return this.OutCount == 0 && this.AllRunnerMembers.Count == 0 && this.TopTeamRunScorePerInning[this.CurrentInning - 1] == 0;
                }
                return this.OutCount == 0 && this.AllRunnerMembers.Count == 0 && this.BottomTeamRunScorePerInning[this.CurrentInning - 1] == 0;
            }
        }
        
        /// <summary>現打席中のファウル回数(通常の振り)</summary>
        public int FoulCount {
            // Pitches to this batter minus strikes minus balls. Example: 6 pitches with 2 strikes
            // and 2 balls gives 2 fouls.
            get { return this.ThrowBallCountForCurretBatter - this.StrikeCount - this.BallCount; }
        }

        /// <summary>現打席中のファウル回数(特殊な振り)</summary>
        public int FoulCountForSwing {
            // One fewer than FoulCount, never below 0: 2 fouls give 1, and 0 fouls give 0.
            get { return Math.Max(0, this.FoulCount - 1); }
        }

        /// <summary>
        /// 右打撃可能状態<br />
        /// ノーアウトで走者が２塁のみのとき、左打席ではない打者で賢さが 8 以上の場合
        /// </summary>
        public bool EnableRightBatting {
            // Requires wisdom 8 or more, a batter not in the left box, no outs, and a lone runner
            // who is on second.
            get { return this.CurrentBatter.Wisdom >= 8 && !this.CurrentBatter.Player.IsLeftBox && this.OutCount == 0 && this.AllRunnerMembers.Count == 1 && this.SecondRunnerMember != null; }
        }

        /// <summary>
        /// 夢効果あり打順(夢 vs 得点差で判定)<br />
        /// </summary>
        public bool IsDreamOffsetBatter { get { return (this.CurrentBatter.Player.DreamKindType == DreamKindType.LovedByGirls && this.IsTurningPointCondition) || (this.CurrentBatter.Player.DreamKindType == DreamKindType.AimingKoshien && this.IsClosingInning); } }

        /// <summary>投手交代か</summary>
        [DataMember]
        public bool IsGearChanging { get; set; }

        /// <summary>攻撃側キャプテン能力発動したか</summary>
        [DataMember]
        public bool IsCaptainPowerUpByOffenseTeam { get; set; }
        
        /// <summary>守備側キャプテン能力発動したか</summary>
        [DataMember]
        public bool IsCaptainPowerUpByDefenseTeam { get; set; }

        /// <summary>表のチームがキャプテン能力発動したか</summary>
        [DataMember]
        public bool UseCaptainPowerUpByTopTeam { get; set; }

        /// <summary>裏のチームがキャプテン能力発動したか</summary>
        [DataMember]
        public bool UseCaptainPowerUpByBottomTeam { get; set; }

        /// <summary>攻撃側のチームがキャプテン能力発動したか</summary>
        public bool UseCaptainPowerUpByOffenseTeam {
            // The bottom half reads the bottom team's flag; otherwise the top team's.
            // UseCaptainPowerUpByDefenseTeam below reads the opposite one.
            get {
                if(!this.IsCurrentInningTop) {
                    return this.UseCaptainPowerUpByBottomTeam;
                }
                return this.UseCaptainPowerUpByTopTeam;
            }
        }

        /// <summary>守備側のチームがキャプテン能力発動したか</summary>
        public bool UseCaptainPowerUpByDefenseTeam {
            get {
                if(!this.IsCurrentInningTop) {
                    return this.UseCaptainPowerUpByTopTeam;
                }
                return this.UseCaptainPowerUpByBottomTeam;
            }
        }

        /// <summary>チュートリアルか</summary>
        public bool IsTutorialGame { get; set; }

        /// <summary>チュートリアル(試合の作法)時の攻撃</summary>
        public int TutorialOffenseIndex { get; set; }

        /// <summary>チュートリアル(試合の作法)時の守備</summary>
        public int TutorialDefenseIndex { get; set; }

        /// <summary>
        /// ボールの座標<br />
        /// X は打者から前方 3F 方向<br />
        /// Y は３階付近で右方向が正方向、ホームから1塁ベース方向が正方向<br />
        /// Z は地面から打者の高さを 1 とした高さ
        /// </summary>
        public MPoint BallPoint { get; set; }

        /// <summary>
        /// 打球が落ちる（着弾する）までの時間（秒）<br />
        /// マイナスだとすでに着弾している
        /// </summary>
        public int RemainingDropTime { get { return this.LatestPitchingBallResult.BattedBall.DropTime - this.AllDefensePassedSecond; } }
        /// <summary>打球が着弾していないか</summary>
        public bool IsBattedBallFlying {
            // A DropTime of 0 or less never counts as flying. Otherwise the ball is in the air
            // until AllDefensePassedSecond exceeds DropTime. LatestPitchingBallResult and its
            // BattedBall must be set.
            get {
                return this.LatestPitchingBallResult.BattedBall.DropTime > 0 && this.RemainingDropTime >= 0;
            }
        }
        /// <summary>内野手前進守備</summary>
        public bool InFielderDrawIn { get; set; }
        /// <summary>外野手前進守備</summary>
        public bool OutFielderDrawIn { get; set; }
        /// <summary>
        /// バントシフトか<br />
        /// 打者に対してバントの指示を出している場合、もしくは、相手のバント対策の作戦が出ている場合
        /// </summary>
        public bool BuntShift { get; set; }
        /// <summary>走者が１塁にいて２塁が空いているときの１塁けん制をする作戦か</summary>
        public bool FirstPickUpShift { get { return !this.BuntShift && this.FirstRunnerMember != null && this.SecondRunnerMember == null; } }

        /// <summary>走者のリスト</summary>
        public List<GameMember> AllRunnerMembers {
            // Builds a new list on every read, ordered third, second, first. Callers rely on its
            // Count and Min, and each read re-resolves the runners.
            get {
                List<GameMember> list = new List<GameMember>();
                if(this.ThirdRunnerMember != null) {
                    list.Add(this.ThirdRunnerMember);
                }
                if(this.SecondRunnerMember != null) {
                    list.Add(this.SecondRunnerMember);
                }
                if(this.FirstRunnerMember != null) {
                    list.Add(this.FirstRunnerMember);
                }
                return list;
            }
        }

        /// <summary>走者一塁のみか</summary>
        public bool RunnerFirst { get { return this.AllRunnerMembers.Count == 1 && this.FirstRunnerMember != null; } }

        /// <summary>１３塁走者か</summary>
        public bool RunnerFirstAndThird { get { return this.AllRunnerMembers.Count == 2 && FirstRunnerMember != null && this.ThirdRunnerMember != null; } }

        /// <summary>打者も含めたランナーの状態リスト</summary>
        public List<RunnerStatus> AllRunnerStatus {
            // Same lead-runner-first order as AllRunnerMembers, with the batter-runner last; null
            // slots are skipped.
            get {
                List<RunnerStatus> list = new List<RunnerStatus>();
                if(this.ThirdRunnerStatus != null) {
                    list.Add(this.ThirdRunnerStatus);
                }
                if(this.SecondRunnerStatus != null) {
                    list.Add(this.SecondRunnerStatus);
                }
                if(this.FirstRunnerStatus != null) {
                    list.Add(this.FirstRunnerStatus);
                }
                if(this.BatterRunnerStatus != null) {
                    list.Add(this.BatterRunnerStatus);
                }
                return list;
            }
        }

        /// <summary>打者走者の状態情報</summary>
        public RunnerStatus BatterRunnerStatus { get; set; }
        /// <summary>1塁走者の状態情報</summary>
        public RunnerStatus FirstRunnerStatus { get; set; }
        /// <summary>2塁走者の状態情報</summary>
        public RunnerStatus SecondRunnerStatus { get; set; }
        /// <summary>3塁走者の状態情報</summary>
        public RunnerStatus ThirdRunnerStatus { get;  set; }

        /// <summary>投手の守備地点</summary>
        public MPoint Defense1Point { get; set; }
        /// <summary>捕手の守備地点</summary>
        public MPoint Defense2Point { get; set; }
        /// <summary>一塁手の守備地点</summary>
        public MPoint Defense3Point { get; set; }
        /// <summary>二塁手の守備地点</summary>
        public MPoint Defense4Point { get; set; }
        /// <summary>三塁手の守備地点</summary>
        public MPoint Defense5Point { get; set; }
        /// <summary>遊撃手の守備地点</summary>
        public MPoint Defense6Point { get; set; }
        /// <summary>右翼手の守備地点</summary>
        public MPoint Defense9Point { get; set; }
        /// <summary>中堅手の守備地点</summary>
        public MPoint Defense8Point { get; set; }
        /// <summary>左翼手の守備地点</summary>
        public MPoint Defense7Point { get; set; }
        
        /// <summary>表(先攻)のチームの得点合計</summary>
        public int TopTeamRunScore { get { return this.TopTeamRunScorePerInning.Sum(); } }

        /// <summary>裏のチームの得点合計</summary>
        public int BottomTeamRunScore { get { return this.BottomTeamRunScorePerInning.Sum(); } }

        /// <summary>自分側の得点合計</summary>
        public int UserTeamRunScore {
            // Chosen by the fixed home/visitor flag, so the result does not change between halves.
            get { return this.UserTeamTopOrBottom ? this.TopTeamRunScore : this.BottomTeamRunScore; }
        }

        /// <summary>相手側の得点合計</summary>
        public int ComTeamRunScore {
            get { return !this.UserTeamTopOrBottom ? this.TopTeamRunScore : this.BottomTeamRunScore; }
        }

        /// <summary>自分目線の点差</summary>
        public int RunScoreDeltaForUser {
            get { return this.UserTeamTopOrBottom ? this.TopTeamRunScore - this.BottomTeamRunScore : this.BottomTeamRunScore - this.TopTeamRunScore; }
        }

        /// <summary>TOP目線の点差</summary>
        public int RunScoreDelta {
            // Positive means the top team leads. Top 3, bottom 5 gives -2.
            get { return this.TopTeamRunScore - this.BottomTeamRunScore; }
        }

        /// <summary>攻撃側目線の現在点差</summary>
        public int RunScoreDeltaForAttackTeam {
            // Same difference seen from the batting side. With top 3, bottom 5, the bottom half
            // gives +2 and the top half -2.
            get { return this.IsCurrentInningTop ? this.TopTeamRunScore - this.BottomTeamRunScore : this.BottomTeamRunScore - this.TopTeamRunScore; }
        }

        /// <summary>ホームランの場合の、攻撃側目線の得点差</summary>
        public int RunScoreDeltaForAttackTeamIfHomerun { get { return this.RunScoreDeltaForAttackTeam + this.AllRunnerMembers.Count + 1; } }

        /// <summary>現打者がここ一番の夢打者である状況か</summary>
        public bool IsTurningPointCondition {
            // Seventh inning or later, attack not ahead, and enough runners in scoring position to
            // tie. Down 2 with runners on second and third gives -2 + 2 = 0, so true. Down 2 with
            // only a runner on second gives -1, so false.
            get { return this.CurrentInning >= 7 && this.RunScoreDeltaForAttackTeam <= 0 && this.IsScoringPosition && (this.RunScoreDeltaForAttackTeam + this.ScoringPositionRunnerCount >= 0); }
        }

        /// <summary>
        /// カットインが発生する条件の前提<br />
        /// 7回以降、攻撃側が同点以下で、ファウル以外の打球(バント除く)の場合
        /// </summary>
        public bool FitCutInMinimumConditions {
            get {
                // When a user team exists, cut-ins are considered only while the user team is
                // batting.
                if(this.ExistUserTeam && !this.UserTeamOffenseOrDefense) {
                    return false;
                }
                // The latest pitch must be a batted ball in fair direction, not a bunt, in the
                // seventh or later with the attack not ahead.
                if(this.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall && !this.LatestPitchingBallResult.BattedBall.IsFoulDirection && !this.CurrentBattingBunt && this.CurrentInning >= 7 && this.RunScoreDeltaForAttackTeam <= 0) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>最終投球のカットインが発生する状態か</summary>
        public bool IsCutIn {
            get {
                // Past the minimum conditions and the batted ball's own cut-in flag, a home run or
                // a turning-point situation qualifies directly.
                if(!this.FitCutInMinimumConditions || !this.LatestPitchingBallResult.BattedBall.IsCutInBattedBall) {
                    return false;
                }
                if(this.LatestPitchingBallResult.BattedBall.IsHomeRun) {
                    return true;
                }
                if(this.IsTurningPointCondition) {
                    return true;
                }
                // Otherwise the deficit must be coverable by the current runners, and the ball
                // must travel at least as far as the default center-fielder depth. Down 1 with one
                // runner and a deep drive qualifies.
                if(this.RunScoreDeltaForAttackTeam + this.AllRunnerMembers.Count >= 0 && this.LatestPitchingBallResult.BattedBall.BattedBallDistance >= Math.Abs(Constants.Defense8PointDefault.Y)) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>最後の投球結果</summary>
        public PitchingBallResult LatestPitchingBallResult { get; set; }

        /// <summary>最終打席の結果</summary>
        public BattingResultKind LatestBattingResult { get; set; }

        /// <summary>最終打席の打点</summary>
        public int LatestRibby { get; set; }

        /// <summary>最終打席の犠牲の有無</summary>
        public bool LatestSacrificeBatting { get; set; }

        /// <summary>最終打席の得点</summary>
        public int LatestAddScore { get; set; }

        /// <summary>投手にとって最後の打者に安打したか(失点以外でイニングが終了したらリセットされる)</summary>
        [DataMember]
        public bool IsHitAtLatestBatter { get; set; }

        /// <summary>保存したセーブポイント読込か</summary>
        [DataMember]
        public bool LoadBySavePoint { get; set; }
        
        /// <summary>現在の乱数を保持するクラス（同期対象)</summary>
        [DataMember]
        public RandomCreator.PersistenceRandom RandomBuffer { get { return RandomCreator.GetPersistenceRandom(); } set { RandomCreator.SetRandom(value); } }

        /// <summary>
        /// SNS送信用の試合の状態<br />
        /// その時点で勝てる場合のみ内容が入る
        /// </summary>
        [DataMember]
        public string CurrentSituation { get; set; }
        /// <summary>
        /// SNS送信用の勝利ポイントメッセージ<br />
        /// 追加したときに取得する得点が決勝点として有効だった場合のみ内容が入る
        /// </summary>
        [DataMember]
        public string TurningPointMessage { get; set; }
        /// <summary>
        /// SNS送信用のメッセージ<br />
        /// CurrentSituation が設定されている場合のみ内容が入る
        /// </summary>
        [DataMember]
        public string TweetMessage { get; set; }

        /// <summary>３アウトチェンジ以外で得点を追加するとき利用</summary>
        public void AddRunScore(GameMember member) {
            // Every run scored through this overload adds one to LatestRibby as well as
            // LatestAddScore. The member is credited with the run, and the per-inning total goes
            // to the batting team.
            this.AddRunScore(1);
            member.AddRunCount();

            this.LatestRibby++;
            this.LatestAddScore++;
        }
        /// <summary>３アウトチェンジ以外で得点を追加するとき利用</summary>
        public void AddRunScore(int runScore) {
            // Writes into the batting team's array at CurrentInning - 1, which fixes the inning
            // range noted on the arrays.
            if(this.IsCurrentInningTop) {
                this.TopTeamRunScorePerInning[this.CurrentInning - 1] += runScore;
                return;
            }
            this.BottomTeamRunScorePerInning[this.CurrentInning - 1] += runScore;
        }

        /// <summary>アウトカウントを追加</summary>
        public void AddOutCount() {
            // Nothing here stops at three outs or changes the half-inning; callers handle the
            // change.
            this.OutCount++;
            this.AddOutCountForPitchingResult();

            // Every current defender gets a defensive-inning tally for each out recorded.
            foreach(var m in this.CurrentDefenseTeam.CurrentPlayingMembers) {
                m.AddDefenseInning();
            }
        }

        /// <summary>指定ランナーをアウトにする</summary>
        public void SetOutRunner(int runnerNumber) {
            // Only the RunnerStatus slot for runnerNumber (0 is the batter, 1 to 3 the bases) is
            // cleared. The base's order number is left for SetRunnerMember.
            this.AddOutCount();
            this.SetRunnerStatus(runnerNumber, null);
        }

        /// <summary>ランナーのオーダー番号を書き換える</summary>
        public void SetRunnerMember(BaseKind baseKind, GameMember member) {
            // IndexOf returns -1 for a member not in the attacking lineup, which becomes 0 and
            // leaves the base empty. A null member also empties the base.
            var orderNumber = 0;
            if(member != null) {
                orderNumber = this.CurrentAttackTeam.CurrentPlayingMembers.IndexOf(member) + 1;
            }
            switch(baseKind) {
                case BaseKind.FirstBase:
                    this.FirstRunnerOrderNumber = orderNumber;
                    break;
                case BaseKind.SecondBase:
                    this.SecondRunnerOrderNumber = orderNumber;
                    break;
                case BaseKind.ThirdBase:
                    this.ThirdRunnerOrderNumber = orderNumber;
                    break;
                // HomeBase and any other kind are rejected; only the three bases hold runner
                // numbers.
                default:
                    throw new Exception("Invalid Kind");
            }
        }

        /// <summary>
        /// 指定ランナーの取得 (0 は打者)
        /// </summary>
        public GameMember GetRunnerMember(int runnerNumber) {
            // 0 maps to the current batter. An empty base returns null.
            switch(runnerNumber) {
                case 3:
                    return this.ThirdRunnerMember;
                case 2:
                    return this.SecondRunnerMember;
                case 1:
                    return this.FirstRunnerMember;
                case 0:
                    return this.CurrentBatter;
                default:
                    throw new Exception("Invalid runnerNumber");
            }
        }

        /// <summary>指定ランナーの能力を取得</summary>
        public GameMemberAbility GetRunnerMemberAbility(int runnerNumber) {
            return new GameMemberAbility(this.GetRunnerMember(runnerNumber), this);
        }

        /// <summary>ランナーの状態を書き換える</summary>
        public void SetRunnerStatus(int runnerNumber, RunnerStatus runnerStatus) {
            // Numbering matches GetRunnerMember: 0 is the batter-runner, 1 to 3 the bases.
            // Anything else throws.
            switch(runnerNumber) {
                case 0:
                    this.BatterRunnerStatus = runnerStatus;
                    break;
                case 1:
                    this.FirstRunnerStatus = runnerStatus;
                    break;
                case 2:
                    this.SecondRunnerStatus = runnerStatus;
                    break;
                case 3:
                    this.ThirdRunnerStatus = runnerStatus;
                    break;
                default:
                    throw new Exception("Invalid RunnerNumber");
            }
        }

        /// <summary>このイニング回の走者をクリア</summary>
        public void ClearRnners() {
            // r runs from 0 to 3, so the batter-runner slot is cleared along with all three bases.
            for(var r = 0; r < 4; r++) {
                this.SetRunnerStatus(r, null);
            }
            this.SetRunnerMember(BaseKind.FirstBase, null);
            this.SetRunnerMember(BaseKind.SecondBase, null);
            this.SetRunnerMember(BaseKind.ThirdBase, null);
        }

        /// <summary>指定守備位置にいる選手の取得</summary>
        public GameMember GetDefenseMember(DefensePosition defensePosition) {
            // Sub is not a fielding spot. After the assertion this returns null instead of
            // searching the lineup, so GetDefenseMemberAbility then builds an ability around null.
            if(defensePosition == DefensePosition.Sub) {
                Assertion.Assert(defensePosition != DefensePosition.Sub, "defensePosition != DefensePosition.Sub");
                return null;
            }
            // Single throws unless exactly one current defender holds the position.
            var member = this.CurrentDefenseTeam.CurrentPlayingMembers.Single(m => m.DefensePosition == defensePosition);
            return member;
        }

        /// <summary>指定守備位置にいる選手の能力を取得</summary>
        public GameMemberAbility GetDefenseMemberAbility(DefensePosition defensePosition) {
            return new GameMemberAbility(this.GetDefenseMember(defensePosition), this);
        }

        /// <summary>守備隊形の座標を取得</summary>
        public MPoint GetDefensePoint(DefensePosition defensePosition) {
            // Position n maps to DefensenPoint, Pitcher to Defense1Point through Right to
            // Defense9Point. Unset points read as null.
            switch(defensePosition) {
                case DefensePosition.Pitcher:
                    return this.Defense1Point;
                case DefensePosition.Catcher:
                    return this.Defense2Point;
                case DefensePosition.First:
                    return this.Defense3Point;
                case DefensePosition.Second:
                    return this.Defense4Point;
                case DefensePosition.Third:
                    return this.Defense5Point;
                case DefensePosition.Short:
                    return this.Defense6Point;
                case DefensePosition.Left:
                    return this.Defense7Point;
                case DefensePosition.Center:
                    return this.Defense8Point;
                case DefensePosition.Right:
                    return this.Defense9Point;
                default:
                    throw new Exception("Invalid DefensePosition");
            }
        }

        /// <summary>野手が処理をする座標を設定</summary>
        public void SetDefensePoint(DefensePosition defensePosition, MPoint point) {
            // Same position-to-slot mapping as GetDefensePoint; both must change together.
            switch(defensePosition) {
                case DefensePosition.Pitcher:
                    this.Defense1Point = point;
                    break;
                case DefensePosition.Catcher:
                    this.Defense2Point = point;
                    break;
                case DefensePosition.First:
                    this.Defense3Point = point;
                    break;
                case DefensePosition.Second:
                    this.Defense4Point = point;
                    break;
                case DefensePosition.Third:
                    this.Defense5Point = point;
                    break;
                case DefensePosition.Short:
                    this.Defense6Point = point;
                    break;
                case DefensePosition.Left:
                    this.Defense7Point = point;
                    break;
                case DefensePosition.Center:
                    this.Defense8Point = point;
                    break;
                case DefensePosition.Right:
                    this.Defense9Point = point;
                    break;
                default:
                    throw new Exception("Invalid DefensePosition");
            }
        }

        /// <summary>夢確認に利用する守備側の効果か<br />7回以降で攻撃側が同点以上の場合に発揮</summary>
        public bool IsDreamOffsetDefenseMember(GameMember member) {
            // Unlike the batter-side checks, this needs the attack to be tied or ahead, from the
            // seventh inning on.
            return member.Player.DreamKindType == DreamKindType.BeProfessional && this.CurrentInning >= 7 && this.RunScoreDeltaForAttackTeam >= 0;
        }

        public static MPoint GetBasePoint(int baseNumber) {
            // 0 is mapped to HomeBase explicitly. Other numbers are cast straight to BaseKind, so
            // a value matching no case in the BaseKind overload throws there.
            if(baseNumber == 0) {
                return GetBasePoint(BaseKind.HomeBase);
            }
            return GetBasePoint((BaseKind)baseNumber);
        }

        /// <summary>baseNumber からベースの座標を取得</summary>
        public static MPoint GetBasePoint(BaseKind baseNumber) {
            switch(baseNumber) {
                case BaseKind.FirstBase:
                    return Constants.PointFirstBase;
                case BaseKind.SecondBase:
                    return Constants.PointSecondBase;
                case BaseKind.ThirdBase:
                    return Constants.PointThirdBase;
                case BaseKind.HomeBase:
                    return Constants.PointHomeBase;
                default:
                    throw new Exception("Invalid BaseKind");
            }
        }

        /// <summary>打席終了時に実行</summary>
        public void AddBattingResult() {
            // Credited to CurrentBatter, which comes from the current batting order, so this must
            // run before the order advances to the next hitter.
            this.CurrentBatter.AddBattingResult(this.LatestBattingResult, this.LatestRibby, this.LatestSacrificeBatting);
        }

        /// <summary>エラー記録追加</summary>
        public void AddError(GameMember member) {
            member.AddError();
        }

        /// <summary>ワイルドピッチ記録追加</summary>
        public void AddWildPitch(GameMember member) {
            member.AddWildPitch();
        }

        /// <summary>現打者、現投手の投球数を追加</summary>
        public void AddThrowBallCount() {
            // The steal counter copies the per-batter pitch count after each pitch rather than
            // counting on its own.
            this.CurrentPitcher.AddThrowBallCount();
            this.ThrowBallCountForCurretBatter++;
            this.ThrowBallCountForSteal = this.ThrowBallCountForCurretBatter;
        }

        /// <summary>投手のアウトカウント記録追加</summary>
        public void AddOutCountForPitchingResult() {
            this.CurrentPitcher.AddOutCountForPitchingResult();
        }

        /// <summary>投手の結果追加</summary>
        public void AddPitchingResult() {
            // Uses the attack's plate-appearance total at the time of the call, so the call must
            // come when that total reflects the finished at-bat.
            this.CurrentPitcher.AddPitchingResult(this.LatestBattingResult, this.LatestAddScore, this.OffenseTeamTPA);
        }

        /// <summary>成功成否付きの盗塁を記録</summary>
        public void AddStealCount(bool success) {
            // Credits the runner on second when present, otherwise the runner on first. With
            // runners on second and third the runner on second is credited.
            GameMember member = null;
            if(this.SecondRunnerMember != null) {
                member = this.SecondRunnerMember;
            } else if(this.FirstRunnerMember != null) {
                member = this.FirstRunnerMember;
            }
            if(member != null) {
                if(success) {
                    member.AddStealCount();
                } else {
                    member.AddStealOutCount();
                }
            }
        }

        /// <summary>試合中断時に現在の試合をバイナリデータで保存する</summary>
        public byte[] Save() {
            // Each team first syncs its persistence data so the serialized settings carry current
            // player state.
            TopTeamSetting.UpdatePersistencePlayers();
            BottomTeamSetting.UpdatePersistencePlayers();
            // Set only for the write: the saved bytes carry true, and the finally block restores
            // false on the live object even if serialization throws.
            this.LoadBySavePoint = true;
            try {
                using(var memory = new MemoryStream()) {
                    using(var xw = XmlWriter.Create(memory, new XmlWriterSettings() { Indent = true })) {
                        new System.Runtime.Serialization.DataContractSerializer(typeof(GameData)).WriteObject(xw, this);
                        // XmlWriter buffers output, so it is flushed before ToArray; without this
                        // the byte array could miss the tail of the document.
                        xw.Flush();
                        var bytes = memory.ToArray();
                        return bytes;
                    }
                }
            } finally {
                this.LoadBySavePoint = false;
            }
        }

        /// <summary>保存した試合の情報をバイナリファイルから読み込み、試合情報を復元して返す</summary>
        public static GameData Load(byte[] bytes) {
            GameData game;
            using(var memory = new MemoryStream(bytes)) {
                // The deserialized object is built without its constructor or initializers, so
                // non-[DataMember] state is left at defaults. The team settings then rebuild their
                // member players.
                game = (GameData)new System.Runtime.Serialization.DataContractSerializer(typeof(GameData)).ReadObject(memory);
                game.TopTeamSetting.UpdateMemberPlayers();
                game.BottomTeamSetting.UpdateMemberPlayers();
                game.RequestedBattingMissions = new List<BattingMission>();
            }
            return game;
        }

        /// <summary>
        /// 現在の状態を更新<br />
        /// 自分の試合で自校が攻撃中、かつ勝ち越しの可能性がある場合のみ設定する<br />
        /// チュートリアルでは設定しない
        /// </summary>
        public void UpdateCurrentSituation(bool highSpeedGameMode) {
            // True when a home run would still not put the attack ahead, or when the attack
            // already leads. Down 2 with one runner gives -2 + 2 = 0, so no chance. Down 1 with
            // one runner gives 1, a chance.
            bool IsNotChanceToWin() {
                if(this.RunScoreDeltaForAttackTeamIfHomerun <= 0) {
                    return true;
                }
                if(this.RunScoreDeltaForAttackTeam > 0) {
                    return true;
                }
                return false;
            }

            // Cleared first, so every early return leaves it empty, which UpdateTweetMessage
            // treats as nothing to report.
            this.CurrentSituation = string.Empty;
            if(this.IsTutorialGame) {
                return;
            }
            if(!this.ExistUserTeam || !this.UserTeamOffenseOrDefense) {
                return;
            }
            // Three routes. With Win and NP both 0, or in the final game of a spring or summer
            // Koshien cup, only IsNotChanceToWin filters. Every other game also excludes
            // high-speed mode and innings before the seventh.
            if(EVManager.Instance.Win == 0 && SystemSetting.Instance.NP == 0) {
                // ■勝利なし、NP 0 の場合、勝ち越しの可能性があれば記録
                if(IsNotChanceToWin()) {
                    return;
                }
            } else if(EVManager.Instance.IsFinalGame && (EVManager.Instance.CurrentCup == CupKind.SpringKoshien || EVManager.Instance.CurrentCup == CupKind.SummerKoshien)) {
                // ■甲子園の最終試合の場合、勝ち越しの可能性があれば記録
                if(IsNotChanceToWin()) {
                    return;
                }
            } else {
                // ■高速、3倍速、6倍速はダメ
                if(highSpeedGameMode) {
                    return;
                }
                // ■７回以降で
                if(this.CurrentInning < 7) {
                    return;
                }
                // ■ホームランで同点以上になるか
                if(this.RunScoreDeltaForAttackTeamIfHomerun <= 0) {
                    // As in IsNotChanceToWin, a home run must put the attack strictly ahead.
                    return;
                }
                // ■９回より前は負けている場合のみ
                if(this.CurrentInning < 9 && this.RunScoreDeltaForAttackTeam >= 0) {
                    // Before the ninth, the attack must be behind. From the ninth on it may also
                    // be tied, as the next test only rejects a lead.
                    return;
                }
                // ■９回以降はリードしていない場合のみ
                if(this.CurrentInning >= 9 && this.RunScoreDeltaForAttackTeam > 0) {
                    return;
                }
            }

            // Top score, bottom score, inning status without the offense/defense label, then the
            // batter's order, position name, name and grade.
            var situation = string.Format("{0} － {1} で {2}から\r\n{3}番 {4} {5}({6}年)が"
                                                    , this.TopTeamRunScore
                                                    , this.BottomTeamRunScore
                                                    , this.GetCurrentInningStatus(false)
                                                    , this.CurrentBattingOrder
                                                    , this.CurrentBatter.DefensePositionLongName
                                                    , this.CurrentBatter.Name
                                                    , this.CurrentBatter.Player.Grade);
            this.CurrentSituation = situation;
        }

        /// <summary>
        /// 試合結果を報告するツイート内容を作成する<br />
        /// CurrentSituation が設定されていて、攻撃側がリードする得点が入った場合のみ作成する
        /// </summary>
        public void UpdateTweetMessage() {
            // Needs a situation recorded earlier by UpdateCurrentSituation, a lead for the batting
            // side, and runs on the latest play.
            if(string.IsNullOrEmpty(this.CurrentSituation)) {
                return;
            }
            if(this.RunScoreDeltaForAttackTeam <= 0) {
                // ■攻撃側がリードしていないのでカット
                return;
            }
            if(this.LatestAddScore == 0) {
                // ■得点が入るプレーではないからカット
                return;
            }

            string turningPointMessage;
            // Runs just scored equal to all runs in the game means these were the game's first
            // runs; that label applies only through the sixth inning. At 0-0, two runs in the
            // fourth give this label.
            if(this.LatestAddScore == this.TopTeamRunScore + this.BottomTeamRunScore && this.CurrentInning <= 6) {
                turningPointMessage = "先制の";
            } else if(this.LatestAddScore - this.RunScoreDeltaForAttackTeam == 0) {
                turningPointMessage = "勝ち越しの";
            } else if(this.LatestAddScore - this.RunScoreDeltaForAttackTeam > 0) {
                turningPointMessage = "逆転の";
            } else {
                return;
            }

            var scoringPlay = string.Empty;
            if(BattingResultKindHelper.IsHomeRun(this.LatestBattingResult)) {
                // Home runs are labelled by RBI 1 to 4. Any other RBI count leaves the play text
                // empty.
                switch(this.LatestRibby) {
                    case 1:
                        scoringPlay = "ソロホームラン";
                        break;
                    case 2:
                        scoringPlay = "ツーランホームラン";
                        break;
                    case 3:
                        scoringPlay = "スリーランホームラン";
                        break;
                    case 4:
                        scoringPlay = "満塁ホームラン";
                        break;
                }
            } else if(BattingResultKindHelper.IsHit(this.LatestBattingResult)) {
                // A 2- or 3-RBI hit gets a prefix, then the suffix follows the hit type. A 3-RBI
                // double produces the bases-clearing prefix plus the timely two-base-hit text.
                switch(this.LatestRibby) {
                    case 2:
                        scoringPlay = "2点";
                        break;
                    case 3:
                        scoringPlay = "走者一掃の";
                        break;
                }
                if(BattingResultKindHelper.IsThreeBaseHit(this.LatestBattingResult)) {
                    scoringPlay += "タイムリースリーベースヒット";
                } else if(BattingResultKindHelper.IsTwoBaseHit(this.LatestBattingResult)) {
                    scoringPlay += "タイムリーツーベースヒット";
                } else {
                    scoringPlay += "タイムリーヒット";
                }
            } else if(this.LatestBattingResult == BattingResultKind.SacrificeBunt) {
                scoringPlay = "スクイズ";
            } else if(this.LatestBattingResult == BattingResultKind.SacrificeFly) {
                scoringPlay = "犠牲フライ";
            } else {
                scoringPlay = "なんやかんやで得点";
            }

            // The default phrase is replaced when Win is 0, or by the walk-off phrase when the
            // user team bats in the bottom of the ninth or later.
            string endPhrase = "劇的勝利！";
            if(EVManager.Instance.Win == 0) {
                endPhrase = "初勝利！";
            } else if(this.CurrentInning >= 9 && !this.UserTeamTopOrBottom && !this.IsCurrentInningTop) {
                endPhrase = "サヨナラ勝利！";
            }

            // Odd SeasonCount values take the first hashtag string, even values the second.
            var hashtag = (EVManager.Instance.SeasonCount % 2 == 1) ? "高校野球シミュレーションゲーム" : "高校野球 育成SLGアプリ";
            // The points shown are the sum of NP and TweetNP.
            var tweetMessage = string.Format("{0}監督率いる {1}\r\n{2}年目 {3}\r\n{4}\r\n{5}{6}で{7}\r\n(NP：{8})\r\n#栄冠にゃいん ({9})"
                                                                                , EVManager.Instance.BossName
                                                                                , EVManager.Instance.TeamName
                                                                                , EVManager.Instance.SeasonCount
                                                                                , EVManager.Instance.CurrentCupOrUserKoshienInfo
                                                                                , this.CurrentSituation
                                                                                , turningPointMessage
                                                                                , scoringPlay
                                                                                , endPhrase
                                                                                , SystemSetting.Instance.NP + SystemSetting.Instance.TweetNP
                                                                                , hashtag);
            this.TweetMessage = tweetMessage;
    }

        /// <summary>現在の試合状況文字列を取得する</summary>
        public string GetCurrentInningStatus(bool containsOffenseDefenseString = true) {
            var result = new StringBuilder();
            result.Append(string.Format("{0}回{1}", this.CurrentInning, this.CurrentInningTopOrBottomString));
            // & on two bools gives the same result as && here; both operands are plain property
            // reads.
            if(this.ExistUserTeam & containsOffenseDefenseString) {
                result.Append(this.UserTeamOffenseOrDefense ? "(攻撃) " : "(守備) ");
            }

            // Any OutCount other than 0 or 1, including 3, prints the two-out text.
            if(this.OutCount == 0) {
                result.Append("ノーアウト  ");
            } else if(this.OutCount == 1) {
                result.Append("1アウト  ");
            } else {
                result.Append("2アウト  ");
            }
            if(this.AllRunnerMembers.Count == 0) {
                result.Append("ランナーなし");
            } else if(this.AllRunnerMembers.Count == 1) {
                if(this.FirstRunnerMember != null) {
                    result.Append("一塁");
                } else if(this.SecondRunnerMember != null) {
                    result.Append("ニ塁");
                } else {
                    result.Append("三塁");
                }
            } else if(this.AllRunnerMembers.Count == 2) {
                // With two runners, an empty first means second and third, an empty second means
                // first and third, and otherwise first and second.
                if(this.FirstRunnerMember == null) {
                    result.Append("ニ三塁");
                } else if(this.SecondRunnerMember == null) {
                    result.Append("一三塁");
                } else {
                    result.Append("一二塁");
                }
            } else {
                result.Append("満塁");
            }
            return result.ToString();
        }
    }
}

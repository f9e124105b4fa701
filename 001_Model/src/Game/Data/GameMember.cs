/*
 * Wraps one Player for team and game use, holding the position, batting order, usage flags,
 * in-game stamina and per-game records, plus many read-through properties onto the Player. Each
 * Add method writes to both this member's game records and the Player's career records, and some
 * also add game experience to the Player. Properties edited on screens raise PropertyChanged
 * through OnPropertyChanged. Only DataMember fields are saved, so Player must be linked again
 * after loading. Clone gives an editable copy that shares the same Player but holds its own
 * records.
 */
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Model.Game.Data
{
    /// <summary>
    /// チーム・試合の中の1人の選手(守備位置、起用、試合中のスタミナと成績、交代の状態)
    /// Player is not a data member: TeamSetting saves each player once and re-links it by PlayerId.
    /// </summary>
    [DataContract]
    public class GameMember : INotifyPropertyChanged
    {
        /// <summary>
        /// Player is assigned through its property, so PlayerId is set too. The position goes to
        /// the backing field, so no event is raised. Stamina is filled after Player because
        /// MaxStamina reads the player's ability, which means a null player fails here.
        /// </summary>
        public GameMember(Player player, DefensePosition defensePosition)
        {
            this.Player = player;
            this._DefensePosition = defensePosition;
            this.RemainingStamina = this.MaxStamina;
            this.PitchingResult = new PitchingResult();
            this.BattingResult = new BattingResult();
            this.BattingResults = new List<BattingResultKind>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call means nothing happens when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region 選手
        private Player _Player;

        /// <summary> 選手 </summary>
        public Player Player
        {
            get { return this._Player; }
            set
            {
                this._Player = value;
                // The id is copied on every set, so the saved id always matches the linked player.
                // A null value throws here.
                this.PlayerId = value.PlayerId;
            }
        }

        /// <summary> 選手ID(ロード後にPlayerを結び直すため保存する) </summary>
        [DataMember]
        public Guid PlayerId { get; private set; }

        public string Name => this.Player.Name;
        public int Grade => this.Player.Grade;
        public string GradeString => this.Player.GradeString;
        public BreedType BreedType => this.Player.BreedType;
        public bool IsPitcher => this.Player.IsPitcher;
        public bool IsLeftThrow => this.Player.IsLeftThrow;
        public bool IsLeftBox => this.Player.IsLeftBox;

        /// <summary> 画像の左右反転(投手は左投、野手は左打) </summary>
        public bool IsLeftType => this.IsPitcher ? this.IsLeftThrow : this.IsLeftBox;

        public ColorKind UniformColor => this.Player.UniformColor;
        public ColorKind ArmColor => this.Player.ArmColor;
        public ColorKind LegColor => this.Player.LegColor;
        public string SpecialAbilityString => this.Player.SpecialAbilityString;
        public string SpecialAbilityDescription => this.Player.SpecialAbilityDescription;
        public string DefenseTypeString => this.Player.FielderAbility.DefenseTypeString;
        public DefenseTypeIncludingSubPos DefenseTypeIncludingSubPos => this.Player.FielderAbility.DefenseTypeIncludingSubPos;

        /// <summary> 練習メニュー </summary>
        public PracticeKind MainPractice
        {
            get { return this.Player.MainPractice; }
            set
            {
                // The value is written through to the Player, so the change outlives this member.
                // The event lets bound views refresh.
                this.Player.MainPractice = value;
                this.OnPropertyChanged(nameof(this.MainPractice));
            }
        }

        /// <summary>
        /// These flags only read Player.SelfPractices, and no change event is raised for them.
        /// </summary>
        public bool SelfPracticingMeet => this.Player.SelfPractices.Contains(PracticeKind.Meet);
        public bool SelfPracticingPower => this.Player.SelfPractices.Contains(PracticeKind.Power);
        public bool SelfPracticingRun => this.Player.SelfPractices.Contains(PracticeKind.Run);
        public bool SelfPracticingDefense => this.Player.SelfPractices.Contains(PracticeKind.Defense);
        public bool SelfPracticingWisdom => this.Player.SelfPractices.Contains(PracticeKind.Wisdom);
        public bool SelfPracticingFastball => this.Player.SelfPractices.Contains(PracticeKind.Fastball);
        public bool SelfPracticingBreakingball => this.Player.SelfPractices.Contains(PracticeKind.Breakingball);
        public bool SelfPracticingControl => this.Player.SelfPractices.Contains(PracticeKind.Control);
        public bool SelfPracticingStamina => this.Player.SelfPractices.Contains(PracticeKind.Stamina);
        #endregion

        #region 能力(素の値)
        public int Meet => this.Player.FielderAbility.Meet;
        public int Power => this.Player.FielderAbility.Power;
        public int Run => this.Player.FielderAbility.Run;
        public int Defense => this.Player.FielderAbility.Defense;
        public int Wisdom => this.Player.FielderAbility.Wisdom;
        public int Fastball => this.Player.PitcherAbility.Fastball;
        public int Breakingball => this.Player.PitcherAbility.Breakingball;
        public int Control => this.Player.PitcherAbility.Control;
        public int Stamina => this.Player.PitcherAbility.Stamina;
        public double BatterAbility => this.Player.FielderAbility.BatterAbility;
        public double RunnerAbility => this.Player.FielderAbility.RunnerAbility;
        public double MeetAndPower => this.Player.FielderAbility.MeetAndPower;
        public double SafetyBuntAbility => this.Player.FielderAbility.SafetyBuntAbility;
        public double CatcherAbility => this.Player.FielderAbility.CatcherAbility;
        public double PitcherTotal => this.Player.PitcherAbility.Total;

        /// <summary> 四球を狙える打者かどうか </summary>
        public bool CanFourBallBatting
            => this.Wisdom >= Constants.WisdomForTargetFourBall || this.Wisdom - this.MeetAndPower >= Constants.TargetFourBallMeetAndPowerDelta;
        #endregion

        #region 守備位置・起用
        private DefensePosition _DefensePosition;

        /// <summary> 守備位置(控えはSub) </summary>
        [DataMember]
        public DefensePosition DefensePosition
        {
            get { return this._DefensePosition; }
            set
            {
                // Only DefensePosition is notified. Derived values such as DefenseFitType and
                // DefensePositionName get no event of their own.
                this._DefensePosition = value;
                this.OnPropertyChanged(nameof(this.DefensePosition));
            }
        }

        public string DefensePositionName => this.DefensePosition.GetStringValue();
        public string DefensePositionLongName => DefensePositionHelper.GetPositionLongName(this.DefensePosition);
        public bool IsCurrentPitcher => this.DefensePosition == DefensePosition.Pitcher;
        public bool IsCurrentCatcher => this.DefensePosition == DefensePosition.Catcher;

        /// <summary> 現在の守備位置への適性 </summary>
        public DefenseFitType DefenseFitType
        {
            get
            {
                var ability = this.Player.FielderAbility;
                // The checks run in order, so a member matching the exact type is reported as Fit
                // before the sub-position check is tried.
                if (DefenseTypeHelper.FitDefensePosition(this.DefensePosition, ability.DefenseType)) { return DefenseFitType.Fit; }
                if (DefenseTypeHelper.MostFitDefensePosition(this.DefensePosition, ability.DefenseType, ability.SubPos)) { return DefenseFitType.MostFit; }
                return DefenseFitType.NoFit;
            }
        }

        /// <summary> 監督の起用方針 </summary>
        [DataMember]
        public UseKind UseKind { get; set; }

        /// <summary> 代打・代走で出場した(守備の見直しが済むまで) </summary>
        [DataMember]
        public bool ChangedOffense { get; set; }

        /// <summary> この回に守備で交代した </summary>
        [DataMember]
        public bool ChangedDefense { get; set; }

        /// <summary> 投手から野手に回った(守備の見直しが済むまで) </summary>
        [DataMember]
        public bool ChangeFromPitcher { get; set; }

        /// <summary> 代打・代走で出場した </summary>
        [DataMember]
        public bool IsPinchHitter { get; set; }

        /// <summary> リリーフで登板した </summary>
        [DataMember]
        public bool IsRelief { get; set; }

        /// <summary> 途中出場 </summary>
        [DataMember]
        public bool IsMidway { get; set; }

        private int _OrderNumber;

        /// <summary> 打順(画面用 1〜9、控えは0、ベンチ外は-1) </summary>
        [DataMember]
        public int OrderNumber
        {
            get { return this._OrderNumber; }
            set
            {
                this._OrderNumber = value;
                this.OnPropertyChanged(nameof(this.OrderNumber));
            }
        }

        /// <summary>
        /// For example, 3 shows "3", 0 shows the bench mark, and -1 or any other negative value
        /// shows "-".
        /// </summary>
        public string OrderNumberString => this.OrderNumber > 0 ? this.OrderNumber.ToString() : this.OrderNumber == 0 ? "控" : "-";

        // Kept as "hidden" so that a loaded member, whose fields start at their defaults, is shown.
        private bool _Hidden;

        /// <summary> 画面の一覧に表示するか </summary>
        public bool Visible
        {
            get { return !this._Hidden; }
            set
            {
                this._Hidden = !value;
                this.OnPropertyChanged(nameof(this.Visible));
            }
        }

        /// <summary>
        /// This compares references, so a Clone of the current batter is not treated as the current
        /// batter.
        /// </summary>
        public bool IsCurrentBatter(GameData gameData) => gameData.CurrentBatter == this;
        #endregion

        #region スタミナ
        /// <summary> 残りスタミナ </summary>
        [DataMember]
        public double RemainingStamina { get; set; }

        /// <summary> 最大スタミナ </summary>
        public double MaxStamina => this.Player.PitcherAbility.Stamina * Constants.StaminaValuePerStamina;

        /// <summary> 残りスタミナの割合(0〜100) </summary>
        public double RemainingStaminaRasio => this.MaxStamina > 0 ? this.RemainingStamina / this.MaxStamina * 100 : 0;

        /// <summary>
        /// The ratio is formatted with no decimals, so 37.6 shows "38%". A member with zero max
        /// stamina shows "0%".
        /// </summary>
        public string RemainingStaminaString => $"{this.RemainingStaminaRasio:0}%";

        /// <summary> スタミナが最大値の半分を切って能力が下がるかどうか </summary>
        public bool IsDownValueByRemainingStamina => this.RemainingStamina < this.MaxStamina * Constants.AbilityDownStamina;

        /// <summary> 1球分のスタミナを消費する(ギアチェンジ中、一球入魂は多く消費する) </summary>
        public void BurnUpStaminaByPitch(bool isGearChanging)
        {
            // The base cost per pitch is multiplied by the gear-change factor and then by 4 for
            // SoulPitch, so both together cost base × GearChangeOffset × 4. The result is
            // subtracted with no floor.
            var value = Constants.BurnUpStaminaValueByPitch;
            if (isGearChanging)
            {
                value *= Constants.GearChangeOffset;
            }

            if (this.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.SoulPitch)
            {
                value *= 4;
            }

            this.RemainingStamina -= value;
        }

        public void ClearRemainingStamina()
        {
            // Stamina is refilled to the maximum derived from the Player's current Stamina
            // ability.
            this.RemainingStamina = this.MaxStamina;
        }

        /// <summary> この試合でギアチェンジを使った回数 </summary>
        [DataMember]
        public int GearChangeUsedCount { get; set; }

        /// <summary> ギアチェンジの残り回数(通算投球回10・70・160回ごとに1回) </summary>
        public int GearChangeRemainingCount
        {
            get
            {
                // The allowance uses the Player's career innings, while GearChangeUsedCount counts
                // this game's uses. For example, career innings past the first two thresholds but
                // not the third give 2, and with 1 used the result is 1. Math.Max keeps the result
                // at zero or above.
                var inning = this.Player.PitchingResult.ThrowInningForInning;
                var allowed = new[] { Constants.GearChangeFirstRequiredInning, Constants.GearChangeSecondRequiredInning, Constants.GearChangeThirdRequiredInning }
                    .Count(required => inning >= required);
                return Math.Max(0, allowed - this.GearChangeUsedCount);
            }
        }
        #endregion

        #region この試合の成績
        /// <summary> この試合の投手成績 </summary>
        [DataMember]
        public PitchingResult PitchingResult { get; private set; }

        /// <summary> この試合の打撃・走塁・守備成績 </summary>
        [DataMember]
        public BattingResult BattingResult { get; private set; }

        /// <summary> この試合の打席結果 </summary>
        [DataMember]
        public List<BattingResultKind> BattingResults { get; private set; }

        /// <summary> 打席結果(表示用に9打席分まで空で埋める) </summary>
        public IList<BattingResultKind> BattingResultsForBinding
            => this.BattingResults.Concat(Enumerable.Repeat(BattingResultKind.Invalid, Math.Max(0, 9 - this.BattingResults.Count))).ToList();

        public int BatCount => this.BattingResult.BatCount;
        public int SacrificeCount => this.BattingResult.SacrificeCount;
        public int FourBallOrDeadBallCount => this.BattingResult.FourBallOrDeadBallCount;
        public int TotalPlateAppearance => this.BattingResult.TotalPlateAppearance;

        /// <summary> 打席の結果を試合と通算の成績、試合経験値に記録する </summary>
        public void AddBattingResult(BattingResultKind result, int ribby, bool sacrificeBatting)
        {
            // The raw result list, this game's record and the career record are each updated, so
            // all three stay in step.
            this.BattingResults.Add(result);
            this.BattingResult.AddBattingResult(result, ribby, sacrificeBatting);
            this.Player.BattingResult.AddBattingResult(result, ribby, sacrificeBatting);

            // Every plate appearance earns experience, and more is added on top for a hit, a long
            // hit and a home run. A home run that the helpers also report as a hit and a long hit
            // earns all four amounts.
            this.Player.GameExp += EventConstants.AddGameExpByBat;
            if (result.IsHit())
            {
                this.Player.GameExp += EventConstants.AddGameExpByBatSuccess;
            }

            if (BattingResultKindHelper.IsTwoBaseHit(result) || BattingResultKindHelper.IsThreeBaseHit(result) || BattingResultKindHelper.IsHomeRun(result))
            {
                this.Player.GameExp += EventConstants.AddGameExpByLongHit;
            }

            if (BattingResultKindHelper.IsHomeRun(result))
            {
                this.Player.GameExp += EventConstants.AddGameExpByHomeRun;
            }
        }

        public void AddRunCount()
        {
            // Both the game and career run counts rise, but no experience is given, unlike a
            // steal.
            this.BattingResult.RunCount++;
            this.Player.BattingResult.RunCount++;
        }

        public void AddStealCount()
        {
            this.BattingResult.StealCount++;
            this.Player.BattingResult.StealCount++;
            this.Player.GameExp += EventConstants.AddGameExpBySteal;
        }

        public void AddStealOutCount()
        {
            this.BattingResult.StealOutCount++;
            this.Player.BattingResult.StealOutCount++;
        }

        public void AddDefenseInning()
        {
            // DefenseInning counts outs, so three calls make one inning in
            // DefenseInningFloorString.
            this.BattingResult.DefenseInning++;
            this.Player.BattingResult.DefenseInning++;
        }

        /// <summary> 守備でアウトを取った(補殺か刺殺) </summary>
        public void AddOutCount(bool isAssistOut)
        {
            // One loop applies the same increment to the game record and the career record.
            foreach (var record in new[] { this.BattingResult, this.Player.BattingResult })
            {
                if (isAssistOut) { record.AssistOutCount++; } else { record.PutOutCount++; }
            }
        }

        public void AddError()
        {
            this.BattingResult.ErrorCount++;
            this.Player.BattingResult.ErrorCount++;
        }

        public void AddThrowBallCount()
        {
            this.PitchingResult.ThrowBallCount++;
            this.Player.PitchingResult.ThrowBallCount++;
        }

        public void AddWildPitch()
        {
            this.PitchingResult.WildPitchCount++;
            this.Player.PitchingResult.WildPitchCount++;
        }

        /// <summary> 投手として取ったアウト </summary>
        public void AddOutCountForPitchingResult()
        {
            // The count rises once per out taken, and the Player's PitchingResult is what
            // GearChangeRemainingCount reads, so career outs unlock gear changes.
            this.PitchingResult.ThrowInning++;
            this.Player.PitchingResult.ThrowInning++;
            this.Player.GameExp += EventConstants.AddGameExpByOut;
        }

        /// <summary> 投手として対戦した打席の結果 </summary>
        public void AddPitchingResult(BattingResultKind result, int addScore, int offenseTeamTPA)
        {
            // Both records get the same counters. addScore is added to runs allowed as given,
            // including zero.
            foreach (var record in new[] { this.PitchingResult, this.Player.PitchingResult })
            {
                if (BattingResultKindHelper.IsBatCount(result)) { record.BatSuffered++; }
                if (result.IsHit()) { record.HitSuffered++; }
                if (BattingResultKindHelper.IsHomeRun(result)) { record.HomeRunSuffered++; }
                if (BattingResultKindHelper.IsStrikeOut(result)) { record.GetStrikeOutCount++; }
                if (result.IsFourBallOrDeadBall()) { record.GiveFourBallOrDeadBallCount++; }
                record.RunsAllowed += addScore;
            }

            if (result.IsHit())
            {
                this.Player.GameExp += EventConstants.AddGameExpByPitch;
            }
        }
        #endregion

        #region 表示用の補正情報
        /// <summary> 打者に今かかっている補正(素の値との差) </summary>
        public string GetCurrentBatterOffsetInfo(GameData gameData)
        {
            // The in-game ability is rebuilt on every call, so the text reflects the game state at
            // that moment.
            var ability = new GameMemberAbility(this, gameData);
            return GetOffsetInfo(
                (PracticeKind.Meet, ability.Meet, this.Meet),
                (PracticeKind.Power, ability.Power, this.Power),
                (PracticeKind.Wisdom, ability.Wisdom, this.Wisdom));
        }

        /// <summary> 投手に今かかっている補正(素の値との差) </summary>
        public string GetCurrentPitcherOffsetInfo(GameData gameData)
        {
            var ability = new GameMemberAbility(this, gameData);
            return GetOffsetInfo(
                (PracticeKind.Fastball, ability.Fastball, this.Fastball),
                (PracticeKind.Breakingball, ability.Breakingball, this.Breakingball),
                (PracticeKind.Control, ability.Control, this.Control));
        }

        private static string GetOffsetInfo(params (PracticeKind kind, double value, int raw)[] abilities)
        {
            // GameMemberAbility adds 5 to every value it returns, so that is not an offset.
            return string.Join(" ", abilities
                .Select(a => (a.kind, delta: (int)Math.Round(a.value - 5 - a.raw)))
                .Where(a => a.delta != 0)
                .Select(a => $"{a.kind.GetStringValue()}{a.delta:+0;-0}"));
        }
        #endregion

        /// <summary> 同じ選手を指す複製(画面で編集してキャンセルできるように) </summary>
        public GameMember Clone()
        {
            // MemberwiseClone shares the Player and copies value fields. The following lines
            // replace the references that must not be shared.
            var member = (GameMember)this.MemberwiseClone();
            // Subscribers are dropped so views bound to the original are not notified by edits to
            // the copy.
            member.PropertyChanged = null;
            // Fresh record copies keep edits to the copy's game results away from the original.
            // The Player's career records stay shared.
            member.PitchingResult = this.PitchingResult.Clone();
            member.BattingResult = this.BattingResult.Clone();
            member.BattingResults = this.BattingResults.ToList();
            return member;
        }
    }
}

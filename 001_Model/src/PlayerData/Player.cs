/*
 * Holds one club member's profile, abilities, practice state, results and scouting data, and turns
 * monthly or post-match experience into ability gains. AddExpByEvent drives growth: it spreads
 * experience over favourite practices, the training policy and the chosen menu through
 * AddPracticeExp. It then converts full buckets into ability points gated by CanAbilityUp, which
 * combines CanPractice with the growth caps. Several members read global state from
 * EVManager.Instance, such as the training policy and whether third-years are present. Scout
 * evaluation accumulates in TempScoutEvaluation from GameExp, so it has to be applied before
 * GameExp is consumed.
 */
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Event.Practice;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Model.PlayerData
{
    /// <summary>
    /// 選手(部員)のデータ
    /// </summary>
    [DataContract]
    public class Player
    {
        /// <summary>
        /// Each new player gets a fresh Guid; TeamSetting rebinds loaded members by this id, so two
        /// players must never share one.
        /// </summary>
        public Player()
        {
            this.PlayerId = Guid.NewGuid();
            this.FielderAbility = new FielderAbility();
            this.PitcherAbility = new PitcherAbility();
            this.SelfPractices = new List<PracticeKind>();
            this.PracticeExp = new PracticeExp();
            this.PitchingResult = new PitchingResult();
            this.BattingResult = new BattingResult();
            this.UniformColor = ColorKind.White;
            this.ArmColor = ColorKind.White;
            this.LegColor = ColorKind.White;
        }

        #region プロフィール
        /// <summary> 選手ID </summary>
        [DataMember]
        public Guid PlayerId { get; set; }

        /// <summary> 名前 </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary> 学年(1〜3) </summary>
        [DataMember]
        public int Grade { get; set; }

        /// <summary> 学年の文字列 </summary>
        public string GradeString => $"{this.Grade}年";

        /// <summary> 最上級生かどうか(8月の引退後は2年生が最上級生) </summary>
        public bool IsHighestGrade => this.Grade >= (EVManager.Instance.IsThirdGradeExisting ? 3 : 2);

        /// <summary> 入学した年目 </summary>
        [DataMember]
        public int AdmissionSeason { get; set; }

        /// <summary> 入学した年目の文字列 </summary>
        public string AdmissionYearString => $"{this.AdmissionSeason}年目";

        /// <summary> 左投げかどうか </summary>
        [DataMember]
        public bool IsLeftThrow { get; set; }

        /// <summary> 左打ちかどうか </summary>
        [DataMember]
        public bool IsLeftBox { get; set; }

        /// <summary> 投打の文字列(例:右投左打) </summary>
        public string ThrowTypeAndBoxTypeShort => this.ThrowTypeShort + (this.IsLeftBox ? "左打" : "右打");

        /// <summary> 投の文字列(例:右投) </summary>
        public string ThrowTypeShort => this.IsLeftThrow ? "左投" : "右投";

        /// <summary> 体(種類と色) </summary>
        [DataMember]
        public BreedType BreedType { get; set; }

        /// <summary> 性格(体の種類から決まる) </summary>
        public PersonalityKind PersonalityKind
        {
            get
            {
                // Each colour has the nine personalities in PersonalityKind order.
                if (this.BreedType == BreedType.Cat_Black_Genius) { return PersonalityKind.Genius; }
                // Cat_Black_Genius and Cat_Black are handled before the modulo, so their enum
                // values never reach it.
                if (this.BreedType == BreedType.Cat_Black) { return PersonalityKind.Other; }
                // Results run from 1 to 9, so PersonalityKind value 0 never comes from this line;
                // e.g. a BreedType value of 10 gives 10 % 9 + 1 = 2.
                return (PersonalityKind)((int)this.BreedType % 9 + 1);
            }
        }

        /// <summary> 性格の文字列 </summary>
        public string PersonalityKindString => this.PersonalityKind.GetStringValue();

        /// <summary> ユニフォームの色 </summary>
        [DataMember]
        public ColorKind UniformColor { get; set; }

        /// <summary> 腕の色 </summary>
        [DataMember]
        public ColorKind ArmColor { get; set; }

        /// <summary> 足の色 </summary>
        [DataMember]
        public ColorKind LegColor { get; set; }

        /// <summary> 将来の夢 </summary>
        [DataMember]
        public DreamKind DreamKind { get; set; }

        /// <summary> 将来の夢の種類 </summary>
        public DreamKindType DreamKindType => DreamKindTypeHelper.GetDreamKindType(this.DreamKind);

        /// <summary> 将来の夢の文字列 </summary>
        public string DreamString => this.DreamKind.GetStringValue();

        /// <summary> 好きな漫画 </summary>
        [DataMember]
        public TeamNumber FavoriteComic { get; set; }

        /// <summary> 主将かどうか </summary>
        [DataMember]
        public bool IsCaptain { get; set; }
        #endregion

        #region 能力
        /// <summary> 野手能力 </summary>
        [DataMember]
        public FielderAbility FielderAbility { get; private set; }

        /// <summary> 投手能力 </summary>
        [DataMember]
        public PitcherAbility PitcherAbility { get; private set; }

        /// <summary> 初期能力値ランク </summary>
        [DataMember]
        public InitialAbility InitialAbility { get; set; }

        /// <summary> 初期能力値ランクの文字列 </summary>
        public string InitialAbilityString => this.InitialAbility.GetStringValue();

        /// <summary> 投手かどうか </summary>
        public bool IsPitcher => this.FielderAbility.DefenseType == DefenseType.Pitcher;

        /// <summary> 特殊能力の文字列(投手は投手の特殊能力) </summary>
        public string SpecialAbilityString
            => this.IsPitcher ? this.PitcherAbility.SpecialPitcherAbilityString : this.FielderAbility.SpecialFielderAbilityString;

        /// <summary> 特殊能力の説明 </summary>
        public string SpecialAbilityDescription
            => this.IsPitcher
                ? DescriptionEnumAttribute.GetStringValue(this.PitcherAbility.SpecialPitcherAbility)
                : DescriptionEnumAttribute.GetStringValue(this.FielderAbility.SpecialFielderAbility);

        /// <summary> 作成タイプ </summary>
        [DataMember]
        public PlayerCreationType CreationType { get; set; }

        /// <summary> 作成タイプの文字列 </summary>
        public string CreationTypeString => this.CreationType.GetStringValue();

        /// <summary> 練習の種類に対応する能力値を返す </summary>
        public int GetAbilityValue(PracticeKind kind)
        {
            // Only the nine ability practices from Meet to Stamina map to a value; menu kinds such
            // as Random or the position changes throw.
            switch (kind)
            {
                case PracticeKind.Meet: return this.FielderAbility.Meet;
                case PracticeKind.Power: return this.FielderAbility.Power;
                case PracticeKind.Run: return this.FielderAbility.Run;
                case PracticeKind.Defense: return this.FielderAbility.Defense;
                case PracticeKind.Wisdom: return this.FielderAbility.Wisdom;
                case PracticeKind.Fastball: return this.PitcherAbility.Fastball;
                case PracticeKind.Breakingball: return this.PitcherAbility.Breakingball;
                case PracticeKind.Control: return this.PitcherAbility.Control;
                case PracticeKind.Stamina: return this.PitcherAbility.Stamina;
                default: throw new Exception("Invalid PracticeKind:" + kind);
            }
        }

        /// <summary> 練習の種類に対応する能力値を加算する </summary>
        public void AddAbilityValue(PracticeKind kind, int value)
        {
            // Mirrors GetAbilityValue kind by kind and adds without any cap, so callers check
            // CanAbilityUp first, as AddExpByEvent does.
            switch (kind)
            {
                case PracticeKind.Meet: this.FielderAbility.Meet += value; break;
                case PracticeKind.Power: this.FielderAbility.Power += value; break;
                case PracticeKind.Run: this.FielderAbility.Run += value; break;
                case PracticeKind.Defense: this.FielderAbility.Defense += value; break;
                case PracticeKind.Wisdom: this.FielderAbility.Wisdom += value; break;
                case PracticeKind.Fastball: this.PitcherAbility.Fastball += value; break;
                case PracticeKind.Breakingball: this.PitcherAbility.Breakingball += value; break;
                case PracticeKind.Control: this.PitcherAbility.Control += value; break;
                case PracticeKind.Stamina: this.PitcherAbility.Stamina += value; break;
                default: throw new Exception("Invalid PracticeKind:" + kind);
            }
        }

        /// <summary>
        /// その能力が練習で伸びるかどうか。特殊能力で練習できない能力と、成長限界(天才は最大値、
        /// 練習方針の能力は方針の限界、それ以外はバランス練習の限界)に達した能力は伸びない。
        /// </summary>
        public bool CanAbilityUp(PracticeKind kind)
        {
            // Special abilities that forbid a practice block growth regardless of the cap.
            if (!this.CanPractice(kind))
            {
                return false;
            }

            int limit;
            // Players with InitialAbility D can grow to the overall maximum; for others the cap
            // depends on whether the current training policy covers this kind.
            if (this.InitialAbility == InitialAbility.D)
            {
                limit = (int)Constants.MaxAbilityValue;
            }
            else if (GetPolicyPractices(EVManager.Instance.TrainingPolicyKind).Contains(kind))
            {
                // The policy is read on every call, so changing it changes which cap applies
                // immediately.
                limit = Constants.MaxAbilityValueByTrainingPolicy;
            }
            else
            {
                limit = Constants.MaxAbilityValueByBalanceTraining;
            }

            // Strictly below the cap, so a value one below the limit can still rise once and then
            // stops at the limit.
            return this.GetAbilityValue(kind) < limit;
        }

        /// <summary> 特殊能力の説明にある「練習不可」に当たらないかどうか </summary>
        private bool CanPractice(PracticeKind kind)
        {
            // Both special abilities are read because a player carries one of each, even if one is
            // Nothing.
            var fielder = this.FielderAbility.SpecialFielderAbility;
            var pitcher = this.PitcherAbility.SpecialPitcherAbility;
            // Rehabilitation on either side blocks every practice kind.
            if (fielder == SpecialFielderAbility.Rehabilitation || pitcher == SpecialPitcherAbility.Rehabilitation)
            {
                return false;
            }

            // BadFielderAbility on a pitcher blocks all five fielder practices, Power is also
            // blocked by BadPower, and Fastball and Breakingball fall to default, so past the
            // rehabilitation check they are never blocked.
            switch (kind)
            {
                case PracticeKind.Meet:
                    return fielder != SpecialFielderAbility.BadBatting && pitcher != SpecialPitcherAbility.BadFielderAbility;
                case PracticeKind.Power:
                    return fielder != SpecialFielderAbility.BadBatting && fielder != SpecialFielderAbility.BadPower && pitcher != SpecialPitcherAbility.BadFielderAbility;
                case PracticeKind.Run:
                    return fielder != SpecialFielderAbility.BadRun && pitcher != SpecialPitcherAbility.BadFielderAbility;
                case PracticeKind.Defense:
                    return fielder != SpecialFielderAbility.BadStartMember && pitcher != SpecialPitcherAbility.BadFielderAbility;
                case PracticeKind.Wisdom:
                    return fielder != SpecialFielderAbility.BadWisdom && pitcher != SpecialPitcherAbility.BadFielderAbility;
                case PracticeKind.Control:
                    return pitcher != SpecialPitcherAbility.BadControl;
                case PracticeKind.Stamina:
                    return pitcher != SpecialPitcherAbility.LimitedPitch;
                default:
                    return true;
            }
        }

        /// <summary> 練習方針で伸ばす野手能力 </summary>
        private static PracticeKind[] GetPolicyPractices(TrainingPolicyKind policy)
        {
            // A new array is returned on every call; policies without a listed practice give an
            // empty array, so no kind gets the policy cap or the policy bonus.
            switch (policy)
            {
                case TrainingPolicyKind.Batting: return new[] { PracticeKind.Meet, PracticeKind.Power };
                case TrainingPolicyKind.Defense: return new[] { PracticeKind.Defense };
                case TrainingPolicyKind.Running: return new[] { PracticeKind.Run };
                default: return new PracticeKind[0];
            }
        }

        /// <summary>
        /// The fielder pool is two runs of consecutive enum values, 24 from ConsecutiveHits and 6
        /// from LastStage, 30 entries in all, so it depends on the enum order staying as it is.
        /// </summary>
        private static readonly SpecialFielderAbility[] _GoodFielderAbilities = Enumerable.Range((int)SpecialFielderAbility.ConsecutiveHits, 24)
            .Concat(Enumerable.Range((int)SpecialFielderAbility.LastStage, 6)).Select(i => (SpecialFielderAbility)i).ToArray();

        /// <summary>
        /// The pitcher pool is 13 consecutive values from Pinch plus four named ones, 17 entries in
        /// all.
        /// </summary>
        private static readonly SpecialPitcherAbility[] _GoodPitcherAbilities = Enumerable.Range((int)SpecialPitcherAbility.Pinch, 13)
            .Concat(new[] { (int)SpecialPitcherAbility.LastStage, (int)SpecialPitcherAbility.ClutchPitcher, (int)SpecialPitcherAbility.FullRecovery, (int)SpecialPitcherAbility.CloseGame })
            .Select(i => (SpecialPitcherAbility)i).ToArray();

        /// <summary>
        /// 特殊能力を決め直す。投手は投手の、野手は野手の特殊能力を(天才は必ず、それ以外は半分の確率で)
        /// 良い特殊能力から抽選し、もう一方はなしにする。
        /// </summary>
        public void ChangeSpecialAbility()
        {
            // The chance is decided before anything is cleared; D players always get a new
            // ability, others only when the percent roll is under 50.
            var hasAbility = this.InitialAbility == InitialAbility.D || RandomCreator.GetPercentValue() < 50;
            // Both sides are cleared so the side not drawn below stays Nothing, and a failed roll
            // leaves the player with none.
            this.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
            this.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
            if (!hasAbility)
            {
                return;
            }

            if (this.IsPitcher)
            {
                // The bounds passed are 0 and Length - 1 of the pool, so the draw is limited to
                // the listed good abilities.
                this.PitcherAbility.SpecialPitcherAbility = _GoodPitcherAbilities[RandomCreator.GetRandomValue(0, _GoodPitcherAbilities.Length - 1)];
            }
            else
            {
                this.FielderAbility.SpecialFielderAbility = _GoodFielderAbilities[RandomCreator.GetRandomValue(0, _GoodFielderAbilities.Length - 1)];
            }
        }
        #endregion

        #region 練習
        /// <summary> 得意練習(重複は重み) </summary>
        [DataMember]
        public List<PracticeKind> SelfPractices { get; set; }

        /// <summary> 得意練習(重複なし、最初に出た順) </summary>
        public IEnumerable<PracticeKind> UniqueSelfPractices => this.SelfPractices.Distinct();

        /// <summary> 練習経験値 </summary>
        [DataMember]
        public PracticeExp PracticeExp { get; private set; }

        /// <summary> 練習メニュー </summary>
        [DataMember]
        public PracticeKind MainPractice { get; set; }

        /// <summary> 選べる練習メニュー </summary>
        public List<PracticeKind> EnablePracticeList
        {
            get
            {
                // Random is always offered first, so the list is never empty.
                var list = new List<PracticeKind> { PracticeKind.Random };
                // Rehabilitation is offered only to players created as one of the two
                // rehabilitation types.
                if (this.CreationType == PlayerCreationType.RehabilitationPitcher || this.CreationType == PlayerCreationType.RehabilitationFielder)
                {
                    list.Add(PracticeKind.Rehabilitation);
                }

                // Relies on Meet through Stamina being consecutive in PracticeKind; fielders see
                // only fielder practices, pitchers see all nine, and CanPractice removes blocked
                // ones.
                for (var kind = PracticeKind.Meet; kind <= PracticeKind.Stamina; kind++)
                {
                    if ((this.IsPitcher || PracticeKindHelper.IsFielderPractice(kind)) && this.CanPractice(kind))
                    {
                        list.Add(kind);
                    }
                }

                // Position-change practices are offered only for positions the current DefenseType
                // does not already fit.
                for (var kind = PracticeKind.ChangeCatcher; kind <= PracticeKind.ChangePitcher; kind++)
                {
                    if (!DefenseTypeHelper.FitDefensePosition(GetChangePosition(kind), this.FielderAbility.DefenseType))
                    {
                        list.Add(kind);
                    }
                }

                // Only pitchers can learn a sub position, and only one they do not already have.
                if (this.IsPitcher)
                {
                    if (this.FielderAbility.SubPos != DefenseType.Infielder) { list.Add(PracticeKind.SubPosInFielder); }
                    if (this.FielderAbility.SubPos != DefenseType.Outfielder) { list.Add(PracticeKind.SubPosOutFielder); }
                }

                return list;
            }
        }

        /// <summary> ポジション変更練習の変更先 </summary>
        private static DefensePosition GetChangePosition(PracticeKind kind)
        {
            // ChangeCatcher..ChangeRight follow DefensePosition Catcher..Right; ChangePitcher is last.
            return kind == PracticeKind.ChangePitcher
                ? DefensePosition.Pitcher
                : DefensePosition.Catcher + (kind - PracticeKind.ChangeCatcher);
        }

        /// <summary> 試合で得た経験値(試合後に1か月の練習を100とした比率に配分される) </summary>
        [DataMember]
        public int GameExp { get; set; }

        /// <summary> 試合で得た経験値の、1か月の練習に対する比率(%) </summary>
        public int GameExpRatio => this.GameExp;

        /// <summary>
        /// 1か月分の練習(byGameのときは試合経験値の比率分)の経験値を能力に反映し、能力の変化を表す文章を返す
        /// </summary>
        public string AddExpByEvent(bool byGame)
        {
            // A full month counts as 100; after a match GameExp is used directly as that
            // percentage, e.g. GameExp 40 gives 40 percent of every monthly amount.
            var ratio = byGame ? this.GameExp : 100;
            if (byGame)
            {
                // GameExp is cleared even when it is zero or negative, so match experience is
                // consumed exactly once.
                this.GameExp = 0;
            }

            // At zero or below nothing is added, so practice experience stays unchanged.
            if (ratio <= 0)
            {
                return string.Empty;
            }

            // 得意練習、練習方針、練習メニューの順に経験値を積む(おまかせは経験値の最も多い練習)
            foreach (var kind in this.SelfPractices)
            {
                // Multiplying before dividing leaves integer rounding to the last step; duplicates
                // in SelfPractices add the amount again, which is how they weight a favourite.
                this.AddPracticeExp(kind, EventConstants.SelfPracticeExp * ratio / 100);
            }

            foreach (var kind in GetPolicyPractices(EVManager.Instance.TrainingPolicyKind))
            {
                // Pitchers get a different offset, but the kinds still come from the policy list
                // of fielder practices.
                var offset = this.IsPitcher ? EventConstants.TrainingPolicyPitchingOffset : EventConstants.TrainingPolicyOffset;
                this.AddPracticeExp(kind, offset * ratio / 100);
            }

            // The chosen menu goes last, so Random and similar kinds are resolved in
            // AddPracticeExp against experience already added above.
            this.AddPracticeExp(this.MainPractice, EventConstants.MainPracticeExp * ratio / 100);

            var changes = new List<string>();
            for (var kind = PracticeKind.Meet; kind <= PracticeKind.Stamina; kind++)
            {
                var up = 0;
                // A bucket can hold several levels' worth; each pass spends one ExpByLevelUp, and
                // the experience is spent even when the cap blocks the gain.
                while (this.PracticeExp[kind] >= EventConstants.ExpByLevelUp)
                {
                    this.PracticeExp[kind] -= EventConstants.ExpByLevelUp;
                    if (this.CanAbilityUp(kind))
                    {
                        this.AddAbilityValue(kind, 1);
                        up++;
                    }
                }

                if (up > 0)
                {
                    // Three level-ups in one kind, for example, add that kind's name followed by
                    // +3.
                    changes.Add($"{kind.GetStringValue()}+{up}");
                }
            }

            // This range is taken to run from the position changes through both sub-position kinds
            // in PracticeKind order.
            for (var kind = PracticeKind.ChangeCatcher; kind <= PracticeKind.SubPosOutFielder; kind++)
            {
                if (this.PracticeExp[kind] < EventConstants.ExpByLevelUp)
                {
                    continue;
                }

                // Unlike the ability buckets, the whole bucket is reset, so each kind converts at
                // most once per call and any surplus experience is dropped.
                this.PracticeExp[kind] = 0;
                if (kind == PracticeKind.SubPosInFielder || kind == PracticeKind.SubPosOutFielder)
                {
                    this.FielderAbility.SubPos = kind == PracticeKind.SubPosInFielder ? DefenseType.Infielder : DefenseType.Outfielder;
                }
                else
                {
                    // GetChangePosition maps the practice to a position, which ConvertDefenseType
                    // turns into the new main type.
                    this.FielderAbility.DefenseType = DefensePositionHelper.ConvertDefenseType(GetChangePosition(kind));
                }

                // The menu returns to Random so the finished conversion practice is not kept as
                // the target.
                this.MainPractice = PracticeKind.Random;
                changes.Add(kind.GetStringValue());
            }

            // Players with no change produce an empty string, so callers can append results
            // unconditionally.
            if (changes.Count == 0)
            {
                return string.Empty;
            }

            // The line holds grade, name, a full-width colon and the changes joined by spaces,
            // ending in a newline so several players' lines can be concatenated.
            return $"{this.GradeString} {this.Name}：{string.Join(" ", changes)}{Environment.NewLine}";
        }

        private void AddPracticeExp(PracticeKind kind, int exp)
        {
            switch (kind)
            {
                // Random and Rehabilitation go to the kind with most experience for the player's
                // role, concentrating growth where experience already leads; FielderRandom and
                // PitcherRandom pick from that side regardless of role.
                case PracticeKind.Random:
                case PracticeKind.Rehabilitation:
                    kind = this.PracticeExp.GetMostExpKind(this.IsPitcher);
                    break;
                case PracticeKind.FielderRandom:
                    kind = this.PracticeExp.GetMostExpKind(false);
                    break;
                case PracticeKind.PitcherRandom:
                    kind = this.PracticeExp.GetMostExpKind(true);
                    break;
            }

            // Any other kind, including the position changes, is used as given.
            this.PracticeExp[kind] += exp;
        }
        #endregion

        #region エピソード選手
        /// <summary> エピソード選手かどうか </summary>
        public bool IsEpisodePlayer => this.CreationType.IsEpisodeType();

        /// <summary> エピソード選手が達成する成績の種類 </summary>
        [DataMember]
        public ResultKindForEpisodePlayer ResultKindForEpisodePlayer { get; set; }

        /// <summary> エピソード選手が達成する成績の数 </summary>
        [DataMember]
        public int RequiredResultCountForEposodePlayer { get; set; }
        #endregion

        #region 成績・評価・ドラフト
        /// <summary> 通算の投手成績 </summary>
        [DataMember]
        public PitchingResult PitchingResult { get; private set; }

        /// <summary> 通算の打撃・走塁・守備成績 </summary>
        [DataMember]
        public BattingResult BattingResult { get; private set; }

        /// <summary> 通算の打数 </summary>
        public int BatCount => this.BattingResult.BatCount;

        /// <summary> 試合で積み上げたスカウト評価 </summary>
        [DataMember]
        public int TempScoutEvaluation { get; set; }

        /// <summary> 試合後にスカウト評価を積む(相手校が強いほど多い) </summary>
        public void ApplyTempScoutEvaluation(SchoolGradeKind opponentGrade)
        {
            // Multiplies before the integer division: e.g. GameExp 30 and a grade value of 5 add
            // 150 / 10 = 15; this must run before AddExpByEvent(true), which sets GameExp to 0.
            this.TempScoutEvaluation += this.GameExp * (int)opponentGrade / 10;
        }

        /// <summary> 能力の総合値からの評価 総合10を超えた分の2乗×50 </summary>
        private static int GetEvaluation(double total)
            => (int)(Math.Pow(Math.Max(0d, total - 10d), 2) * 50);

        /// <summary> 野手としてのスカウト評価(投手は0) </summary>
        public int ScoutFielderEvaluation
            => this.IsPitcher ? 0 : GetEvaluation(this.FielderAbility.Total) + this.TempScoutEvaluation;

        /// <summary> 投手としてのスカウト評価(野手は0) </summary>
        public int ScoutPitcherEvaluation
            => this.IsPitcher ? GetEvaluation(this.PitcherAbility.Total) + this.TempScoutEvaluation : 0;

        /// <summary> スカウト評価 </summary>
        public int ScoutEvaluation => Math.Max(this.ScoutFielderEvaluation, this.ScoutPitcherEvaluation);

        /// <summary> ドラフト順位(0は指名なし) </summary>
        [DataMember]
        public int Draft { get; set; }

        /// <summary> 公開ドラフト済みかどうか </summary>
        [DataMember]
        public bool IsPublicDraft { get; set; }

        /// <summary>
        /// Shared by the fielder and pitcher columns; 0 or below shows as a dash.
        /// </summary>
        private string DraftString => this.Draft > 0 ? $"{this.Draft}位" : "-";

        public string DraftStringForFielder => this.DraftString;

        public string DraftStringForPitcher => this.DraftString;

        /// <summary> 画面の並べ替え用(指名なしは最後) </summary>
        public int DraftForFielderSortByUI => this.Draft > 0 ? this.Draft : int.MaxValue;

        /// <summary>
        /// int.MaxValue puts undrafted players after every ranked one in an ascending sort.
        /// </summary>
        public int DraftForPitcherSortByUI => this.Draft > 0 ? this.Draft : int.MaxValue;
        #endregion

        /// <summary>
        /// チーム表の列の値を返す(列名はプロパティ名。選手、野手能力、投手能力、成績の順に探す)
        /// </summary>
        public object GetValue(string columnName)
        {
            // The two totals are matched explicitly because these column names are not property
            // names the reflection search below could find.
            switch (columnName)
            {
                case "FielderAbilityTotal": return this.FielderAbility.Total;
                case "PitcherAbilityTotal": return this.PitcherAbility.Total;
            }

            // Sources are searched in this order and the first public property with that exact
            // name wins, so a name on Player hides the same name on its abilities or results.
            foreach (var source in new object[] { this, this.FielderAbility, this.PitcherAbility, this.BattingResult, this.PitchingResult })
            {
                var property = source.GetType().GetProperty(columnName);
                if (property != null)
                {
                    return property.GetValue(source);
                }
            }

            // Unknown column names throw rather than returning null.
            throw new Exception("Invalid columnName:" + columnName);
        }
    }
}

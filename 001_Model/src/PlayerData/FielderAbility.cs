/*
 * Holds a fielder's and a pitcher's integer ratings as data-contract values, and derives weighted
 * averages from them each time they are read. Whether a fielder fits a position is decided by
 * DefenseTypeHelper from DefenseType, and in GetDefenseValue also from SubPos, with 2 or 6 points
 * taken off Defense. GetDefenseAbility builds on GetDefenseValue, so both use the same penalty
 * tiers. Display text comes from GetStringValue on the enum values.
 */
using Common;
using Model.Game.Enum;
using System;
using System.Linq;
using Model.PlayerData.Enum;
using System.Runtime.Serialization;

namespace Model.PlayerData
{
    /// <summary>野手能力(ミート, パワー, 走力(走塁), 守備力(肩力), 捕球)を扱うクラス</summary>
    [DataContract]
    public class FielderAbility
    {
        /// <summary>
        /// Only members marked DataMember are serialized, so Shoulder and the computed averages are
        /// recalculated from them on every read.
        /// </summary>
        public FielderAbility( ) { }

        /// <summary> ミートの値をセットする </summary>
        [DataMember]
        public int Meet { get; set; }

        /// <summary> パワーの値をセットする </summary>
        [DataMember]
        public int Power { get; set; }

        /// <summary> 走力(走塁)の値をセットする </summary>
        [DataMember]
        public int Run { get; set; }

        /// <summary> 守備力の値をセットする </summary>
        [DataMember]
        public int Defense { get; set; }

        /// <summary> 肩力を返す。デフォルトの守備力とイコールになる。 </summary>
        public int Shoulder { get { return this.Defense; } }

        /// <summary> 選球眼の値をセットする </summary>
        [DataMember]
        public int Wisdom { get; set; }

        /// <summary> 総合力を返す </summary>
        public double Total { get { return (this.Meet + this.Power + this.Run + this.Defense + this.Wisdom) / 5.00d; } }

        /// <summary> ミートとパワーの平均値を返す </summary>
        public double MeetAndPower { get { return (double)(this.Meet + this.Power) / 2d; } }

        /// <summary> 打撃能力値を返す </summary>
        public double BatterAbility
        {
            // Meet and Power count three times each and Wisdom once, so Meet 10, Power 12 and
            // Wisdom 6 give (30 + 36 + 6) / 7 ≈ 10.29.
            get { return (double)(this.Meet * 3 + this.Power * 3 + this.Wisdom) / 7d; }
        }

        /// <summary> 走力能力値を返す </summary>
        public double RunnerAbility
        {
            // Run 8 and Wisdom 6 give (24 + 6) / 4 = 7.5.
            get { return (double)(this.Run * 3 + this.Wisdom) / 4d; }
        }

        /// <summary> 捕手としての能力値を返す </summary>
        public double CatcherAbility
        {
            get
            {
                var defense = (double)this.Defense;
                // Only DefenseType is checked here, not SubPos, and a misfit costs the full 6
                // points, so a non-catcher with Defense 14 and Wisdom 6 gets (8 + 6) / 2 = 7.
                if (!DefenseTypeHelper.FitDefensePosition(DefensePosition.Catcher, this.DefenseType)) { defense -= 6.00d; }
                return (defense + this.Wisdom) / 2d;
            }
        }

        /// <summary> セーフティバント能力値を返す </summary>
        public double SafetyBuntAbility
        {
            get
            {
                // Wisdom is capped at 20 before averaging, so Run 10 and Wisdom 24 give (10 + 20)
                // / 2 = 15.
                return (double)(this.Run + Math.Min(20, this.Wisdom)) / 2d;
            }
        }

        /// <summary> 内野手・外野手・捕手の種別を返す </summary>
        [DataMember]
        public DefenseType DefenseType { get; set; }

        /// <summary> 内野手・外野手・捕手の種別(文字列)を返す </summary>
        public string DefenseTypeString { get { return this.DefenseTypeIncludingSubPos.GetStringValue(); } }

        /// <summary> サブポジを返す </summary>
        [DataMember]
        public DefenseType SubPos { get; set; }

        /// <summary> [メインポジ＋サブポジ]を返す(MJ規約)</summary>
        public DefenseTypeIncludingSubPos DefenseTypeIncludingSubPos
        {
            get
            {
                // Only a pitcher whose sub position is infielder or outfielder gets a combined
                // value, and SubPos is ignored for every other main position.
                if (this.DefenseType == DefenseType.Pitcher && this.SubPos == DefenseType.Infielder) { return DefenseTypeIncludingSubPos.PitcherAndInFielder; }
                if (this.DefenseType == DefenseType.Pitcher && this.SubPos == DefenseType.Outfielder) { return DefenseTypeIncludingSubPos.PitcherAndOutFielder; }
                // The cast maps by underlying number, so it yields whichever
                // DefenseTypeIncludingSubPos member has the same number as DefenseType.
                return (DefenseTypeIncludingSubPos)this.DefenseType;
            }
        }

        /// <summary> 特殊能力を返す(基本的に選手データ作成のときのみ使用する) </summary>
        [DataMember]
        public SpecialFielderAbility SpecialFielderAbility { get; set; }

        /// <summary> 特殊能力の説明を返す </summary>
        public string SpecialFielderAbilityString { get { return this.SpecialFielderAbility.GetStringValue(); } }

        /// <summary> 各ポジションごとの守備力(総合)を返す </summary>
        public double GetDefenseAbility(DefensePosition position)
        {
            // Position defense weighs four times and Run and Wisdom once each, so a fitting
            // Defense 14 with Run 8 and Wisdom 6 gives (56 + 8 + 6) / 6 ≈ 11.67.
            return (this.GetDefenseValue(position) * 4d + this.Run + this.Wisdom) / 6d;
        }

        /// <summary> 各ポジションごとの守備力を返す </summary>
        public double GetDefenseValue(DefensePosition position)
        {
            // The checks run from best fit to worst, so a direct fit on DefenseType is taken
            // before the check that also uses SubPos can apply the 2-point penalty. With no clamp,
            // the result can fall below zero.
            if (DefenseTypeHelper.FitDefensePosition(position, this.DefenseType))
            {
                // 当該ポジションの適正がある場合
                return this.Defense;
            }
            else if (DefenseTypeHelper.MostFitDefensePosition(position, this.DefenseType, this.SubPos))
            {
                // メインポジションの適正がある場合
                return (double)this.Defense - 2.00d;
            }
            else
            {
                // それ以外
                return (double)this.Defense - 6.00d;
            }
        }
    }

    /// <summary>投手能力(球速, 変化球, 制球力, スタミナ)を扱うクラス</summary>
    [DataContract]
    public class PitcherAbility
    {
        /// <summary>
        /// Total averages the four ratings, and DeltaControl is negative when Control trails the
        /// higher of Fastball and Breakingball, so Control 10, Fastball 14 and Breakingball 12 give
        /// -4.
        /// </summary>
        public PitcherAbility() { }

        /// <summary> 球速の値 </summary>
        [DataMember]
        public int Fastball { get; set; }

        /// <summary> 変化球の値 </summary>
        [DataMember]
        public int Breakingball { get; set; }

        /// <summary> 制球力の値 </summary>
        [DataMember]
        public int Control { get; set; }

        /// <summary> スタミナの値 </summary>
        [DataMember]
        public int Stamina { get; set; }

        /// <summary> 総合力を返す </summary>
        public double Total { get { return (double)(this.Fastball + this.Breakingball + this.Control + this.Stamina) / 4.00d; } }

        /// <summary> 制球力の値から球速・変化球の高い方を引いた値 </summary>
        public int DeltaControl { get { return this.Control - Math.Max(this.Fastball, this.Breakingball); } }

        /// <summary> 先発・中継ぎ・抑えの種別 </summary>
        [DataMember]
        public PitchingStyle PitchingStyle { get; set; }

        /// <summary> 先発・中継ぎ・抑えの種別(文字列)を返す </summary>
        public string PitchingStyleString { get { return this.PitchingStyle.GetStringValue(); } }

        /// <summary> 特殊能力を返す(基本的に選手データ作成のときのみ使用する) </summary>
        [DataMember]
        public SpecialPitcherAbility SpecialPitcherAbility { get; set; }

        /// <summary> 特殊能力の説明を返す </summary>
        public string SpecialPitcherAbilityString { get { return this.SpecialPitcherAbility.GetStringValue(); } }
    }			
}

/*
 * Counts one player's batting, running and fielding events, either for one game or across a
 * career, and derives rate statistics from those counts. AddBattingResult turns a plate-appearance
 * result into counter increments through the BattingResultKind helpers. The rate properties divide
 * the counters and return "-" or 0 when the denominator is zero. DefenseInning counts outs, so
 * DefenseInningFloorString divides it by 3, and RangeFactor uses 27 outs for nine innings. Only
 * the counters are saved; the derived values are recomputed on every read.
 */
using Model.Game.Enum;
using System.Runtime.Serialization;

namespace Model.Game.Data
{
    /// <summary>
    /// 打撃・走塁・守備の成績データ(1試合分、または選手の通算)
    /// </summary>
    [DataContract]
    public class BattingResult
    {
        /// <summary>打数</summary>
        [DataMember]
        public int BatCount { get; set; }

        /// <summary>安打数</summary>
        [DataMember]
        public int HitCount { get; set; }

        /// <summary>二塁打数</summary>
        [DataMember]
        public int TwoBaseHitCount { get; set; }

        /// <summary>三塁打数</summary>
        [DataMember]
        public int ThreeBaseHitCount { get; set; }

        /// <summary>本塁打数</summary>
        [DataMember]
        public int HomeRunCount { get; set; }

        /// <summary>打点</summary>
        [DataMember]
        public int Ribby { get; set; }

        /// <summary>得点</summary>
        [DataMember]
        public int RunCount { get; set; }

        /// <summary>四死球数</summary>
        [DataMember]
        public int FourBallOrDeadBallCount { get; set; }

        /// <summary>犠打・犠飛の数</summary>
        [DataMember]
        public int SacrificeCount { get; set; }

        /// <summary>走者を進めたアウト(進塁打)の数</summary>
        [DataMember]
        public int SacrificeBattingCount { get; set; }

        /// <summary>三振数</summary>
        [DataMember]
        public int StrikeOutCount { get; set; }

        /// <summary>盗塁数</summary>
        [DataMember]
        public int StealCount { get; set; }

        /// <summary>盗塁失敗数</summary>
        [DataMember]
        public int StealOutCount { get; set; }

        /// <summary>補殺数</summary>
        [DataMember]
        public int AssistOutCount { get; set; }

        /// <summary>刺殺数</summary>
        [DataMember]
        public int PutOutCount { get; set; }

        /// <summary>失策数</summary>
        [DataMember]
        public int ErrorCount { get; set; }

        /// <summary>守備についていた間のアウト数</summary>
        [DataMember]
        public int DefenseInning { get; set; }

        /// <summary>打席数</summary>
        public int TotalPlateAppearance => this.BatCount + this.FourBallOrDeadBallCount + this.SacrificeCount;

        /// <summary>塁打数</summary>
        private int TotalBases => this.HitCount + this.TwoBaseHitCount + this.ThreeBaseHitCount * 2 + this.HomeRunCount * 3;

        /// <summary>
        /// This is hits plus walks over plate appearances, where plate appearances include
        /// sacrifices. For example, 3 hits, 1 walk, 8 at-bats and 1 sacrifice give 4/10 = 0.4.
        /// OnBasePercentage and OPS both use it.
        /// </summary>
        private double OnBaseRate
            => this.TotalPlateAppearance == 0 ? 0 : (this.HitCount + this.FourBallOrDeadBallCount) / (double)this.TotalPlateAppearance;

        /// <summary>
        /// Total bases count every hit once and add 1, 2 or 3 for a double, triple or home run. For
        /// example, 4 hits including one double and one home run give 4+1+3 = 8 bases, and over 10
        /// at-bats that is 0.8.
        /// </summary>
        private double SluggingRate => this.BatCount == 0 ? 0 : this.TotalBases / (double)this.BatCount;

        /// <summary>打率</summary>
        public string BattingAverage => this.BatCount == 0 ? "-" : (this.HitCount / (double)this.BatCount).ToString(".000");

        /// <summary>出塁率</summary>
        public string OnBasePercentage => this.TotalPlateAppearance == 0 ? "-" : this.OnBaseRate.ToString(".000");

        /// <summary>長打率</summary>
        public string SluggingAverage => this.BatCount == 0 ? "-" : this.SluggingRate.ToString(".000");

        /// <summary>OPS</summary>
        public string OPS => this.TotalPlateAppearance == 0 ? "-" : (this.OnBaseRate + this.SluggingRate).ToString("0.000");

        /// <summary>得点創出数 (安打+四死球)×塁打÷(打数+四死球)</summary>
        public double RunsCreated
        {
            get
            {
                // Sacrifices are left out of the opportunity here, unlike in TotalPlateAppearance.
                // For example, 3 hits, 1 walk, 6 total bases and 10 at-bats give 4*6/11 ≈ 2.18.
                var opportunity = this.BatCount + this.FourBallOrDeadBallCount;
                return opportunity == 0 ? 0 : (this.HitCount + this.FourBallOrDeadBallCount) * (double)this.TotalBases / opportunity;
            }
        }

        /// <summary>27アウトあたりの得点創出数</summary>
        public double RunsCreated27
        {
            get
            {
                // Outs are at-bats minus hits, plus sacrifices and caught stealing. Strikeouts are
                // already inside at-bats. For example, 10 at-bats, 3 hits and 1 sacrifice give 8
                // outs, so 2.18*27/8 ≈ 7.36. The "<= 0" guard covers an empty record.
                var outs = this.BatCount - this.HitCount + this.SacrificeCount + this.StealOutCount;
                return outs <= 0 ? 0 : this.RunsCreated * 27 / outs;
            }
        }

        /// <summary>守備率</summary>
        public string DefenseAverage
        {
            get
            {
                // Chances are put-outs, assists and errors. For example, 9 put-outs, 3 assists and
                // 1 error give 12/13 ≈ 0.923.
                var chances = this.PutOutCount + this.AssistOutCount + this.ErrorCount;
                return chances == 0 ? "-" : ((this.PutOutCount + this.AssistOutCount) / (double)chances).ToString("0.000");
            }
        }

        /// <summary>守備イニング(floor)の文字列</summary>
        public string DefenseInningFloorString => $"{this.DefenseInning / 3}回";

        /// <summary>レンジファクター (刺殺+補殺)×9÷守備イニング</summary>
        public double RangeFactor => this.DefenseInning == 0 ? 0 : (this.PutOutCount + this.AssistOutCount) * 27d / this.DefenseInning;

        /// <summary>
        /// 打席の結果を記録する
        /// </summary>
        public void AddBattingResult(BattingResultKind result, int ribby, bool sacrificeBatting)
        {
            // Each check is independent, so one result can raise several counters. A result the
            // helpers report as both a hit and a home run raises HitCount and HomeRunCount. Runs
            // scored are not counted here.
            if (result.IsFourBallOrDeadBall()) { this.FourBallOrDeadBallCount++; }
            if (BattingResultKindHelper.IsSacrifice(result)) { this.SacrificeCount++; }
            if (BattingResultKindHelper.IsBatCount(result)) { this.BatCount++; }
            if (result.IsHit()) { this.HitCount++; }
            if (BattingResultKindHelper.IsTwoBaseHit(result)) { this.TwoBaseHitCount++; }
            if (BattingResultKindHelper.IsThreeBaseHit(result)) { this.ThreeBaseHitCount++; }
            if (BattingResultKindHelper.IsHomeRun(result)) { this.HomeRunCount++; }
            if (BattingResultKindHelper.IsStrikeOut(result)) { this.StrikeOutCount++; }
            if (sacrificeBatting) { this.SacrificeBattingCount++; }
            // The RBI count is added as given.
            this.Ribby += ribby;
        }

        public BattingResult Clone()
        {
            // A shallow copy is enough because every field is an int, so the copy shares no state
            // with the original.
            return (BattingResult)this.MemberwiseClone();
        }
    }
}

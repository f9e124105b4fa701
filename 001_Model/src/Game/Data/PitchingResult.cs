/*
 * Holds a pitcher's stored counters, marked as DataContract members, and derives display strings
 * from them. ThrowInning counts outs, that is thirds of an inning: innings come from dividing by
 * 3, and per-nine rates multiply by 27. Every rate string returns "-" when its denominator would
 * be zero. Clone copies only the stored counters, because the derived strings are recomputed on
 * read.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Model.Game.Data
{
    /// <summary>
    /// 投球結果データ
    /// </summary>
    [DataContract]
    public class PitchingResult
    {
        /// <summary>
        /// 防御率
        /// </summary>
        public string RunsAllowedAverage
        {
            get
            {
                if (ThrowInning == 0)
                {
                    return "-";
                }
                // Runs per out times 27 gives runs per nine innings. For example, 3 runs over 27
                // outs gives 3.00. The result is capped at 99.99 so it never reaches three integer
                // digits.
                var value = System.Math.Round((double)RunsAllowed / ThrowInning * 27, 2);
                if (value >= 100)
                {
                    value = 99.99;
                }
                return value.ToString("0.00");
            }
        }

        /// <summary>
        /// 投球回
        /// </summary>
        [DataMember]
        public int ThrowInning { get; set; }

        /// <summary>
        /// 回数を計算
        /// </summary>
        public int ThrowInningForInning => ThrowInning / 3;

        /// <summary>
        /// 投球回(小数)のは計算用
        /// </summary>
        private double ThrowInningForCalc => ThrowInning / (double)3;

        /// <summary>
        /// 投球回の文字列を返す
        /// </summary>
        public string ThrowInningString
        {
            get
            {
                // 20 outs gives "6回2/3". A whole number of innings, such as 18 outs, is padded
                // with three spaces as wide as a fraction like "1/3".
                int inning = ThrowInning / 3;
                int remainder = ThrowInning % 3;
                if (remainder == 0)
                {
                    return $"{inning}回   ";
                }
                return $"{inning}回{remainder}/3";
            }
        }

        /// <summary>
        /// 投球回(floor)の文字列を返す
        /// </summary>
        public string ThrowInningFloorString
        {
            get
            {
                // Drops partial innings, so 20 outs gives "6回".
                int inning = ThrowInning / 3;
                return $"{inning}回";
            }
        }

        /// <summary>
        /// 被打率
        /// </summary>
        public string HitRate
        {
            get
            {
                if (BatSuffered == 0)
                {
                    return "-";
                }
                // The ".000" format omits the leading zero, so 25 hits in 100 at-bats shows
                // ".250".
                return (HitSuffered / (double)BatSuffered).ToString(".000");
            }
        }

        /// <summary>
        /// 奪三振率
        /// </summary>
        public string StrikeOutAverage
        {
            get
            {
                if (ThrowInning == 0)
                {
                    return "-";
                }
                // Strikeouts per 27 outs, so 9 strikeouts over 27 outs shows "9.00".
                return (GetStrikeOutCount / (double)ThrowInning * 27).ToString("0.00");
            }
        }

        /// <summary>
        /// WHIP
        /// </summary>
        public string WHIP
        {
            get
            {
                if (ThrowInning == 0)
                {
                    return "-";
                }
                // Walks or hit-by-pitch plus hits, divided by fractional innings. For example, 4
                // plus 6 over 30 outs (10 innings) shows "1.00".
                return ((GiveFourBallOrDeadBallCount + HitSuffered) / ThrowInningForCalc).ToString("0.00");
            }
        }

        /// <summary>
        /// 残塁率
        /// </summary>
        public string LOB
        {
            get
            {
                if (HitSuffered + GiveFourBallOrDeadBallCount == 0)
                {
                    return "-";
                }
                // (H+BB−R)/(H+BB−1.4·HR). For example, 8 hits, 2 walks, 3 runs and 1 home run give
                // 7/8.6 ≈ 0.81. Clamping to 0..1 makes out-of-range ratios display as 0% or 100%,
                // and P0 formats according to the current culture.
                double lobRate = (HitSuffered + GiveFourBallOrDeadBallCount - RunsAllowed) / (HitSuffered + GiveFourBallOrDeadBallCount - 1.4 * HomeRunSuffered);
                if (lobRate > 1)
                {
                    lobRate = 1;
                }
                if (lobRate < 0)
                {
                    lobRate = 0;
                }
                return lobRate.ToString("P0");
            }
        }

        /// <summary>
        /// 投球数
        /// </summary>
        [DataMember]
        public int ThrowBallCount { get; set; }

        /// <summary>
        /// 投球した打席の延べ数
        /// </summary>
        public int TotalPlateAppearanceSuffered => BatSuffered + GiveFourBallOrDeadBallCount;

        /// <summary>
        /// 打者
        /// </summary>
        [DataMember]
        public int BatSuffered { get; set; }

        /// <summary>
        /// 被安打
        /// </summary>
        [DataMember]
        public int HitSuffered { get; set; }

        /// <summary>
        /// 被本塁打
        /// </summary>
        [DataMember]
        public int HomeRunSuffered { get; set; }

        /// <summary>
        /// 奪三振
        /// </summary>
        [DataMember]
        public int GetStrikeOutCount { get; set; }

        /// <summary>
        /// 与四球or死球
        /// </summary>
        [DataMember]
        public int GiveFourBallOrDeadBallCount { get; set; }

        /// <summary>
        /// 失点
        /// </summary>
        [DataMember]
        public int RunsAllowed { get; set; }

        /// <summary>
        /// 暴投
        /// </summary>
        [DataMember]
        public int WildPitchCount { get; set; }

        /// <summary>
        /// クローンを作る
        /// </summary>
        /// <returns></returns>
        public PitchingResult Clone()
        {
            // Only the nine stored counters are copied. The derived strings and properties read
            // from these counters, so they match automatically.
            return new PitchingResult
            {
                ThrowInning = this.ThrowInning,
                ThrowBallCount = this.ThrowBallCount,
                BatSuffered = this.BatSuffered,
                HitSuffered = this.HitSuffered,
                HomeRunSuffered = this.HomeRunSuffered,
                GetStrikeOutCount = this.GetStrikeOutCount,
                GiveFourBallOrDeadBallCount = this.GiveFourBallOrDeadBallCount,
                RunsAllowed = this.RunsAllowed,
                WildPitchCount = this.WildPitchCount
            };
        }

        public string ToStringForDebug()
        {
            var debugStr = new StringBuilder();
            debugStr.AppendLine($"防御率：{RunsAllowedAverage}");
            debugStr.AppendLine($"投球数：{ThrowBallCount}");
            debugStr.AppendLine($"投球回：{ThrowInningString}");
            debugStr.AppendLine($"打者\u3000：{BatSuffered}");
            debugStr.AppendLine($"被安打：{HitSuffered}");
            debugStr.AppendLine($"被本塁打：{HomeRunSuffered}");
            debugStr.AppendLine($"奪三振：{GetStrikeOutCount}");
            debugStr.AppendLine($"与四死：{GiveFourBallOrDeadBallCount}");
            debugStr.AppendLine($"失点\u3000：{RunsAllowed}");
            debugStr.AppendLine($"暴投\u3000：{WildPitchCount}");
            return debugStr.ToString();
        }
    }
}

/*
 * Holds one pitch: its course, whether it is a fastball, its speed and break, a mistake level, and
 * the course the batter perceived through the batting eye. Derived properties turn these numbers
 * into a combined ball value, a speed for display, text summaries and a strike check, and the
 * debug output lists the core fields.
 */
using Common;
using Model.Game.Enum;
using Model.PlayerData;
using System;
using System.Linq;
using System.Text;

namespace Model.Game.Data
{
    public class PitchingBallData
    {
        public PitchingCourse PitchingCourse { get; set; }

        public double CourseValue { get; set; }

        public bool IsFastBall { get; set; }

        public double BallSpeed { get; set; }

        public double BreakingAmount { get; set; }

        /// <summary>
        /// ボールの球種の値を返す。変化球は変化量、直球は球の速さ
        /// </summary>
        public double BallValue
        {
            get
            {
                // Sums both fields without checking IsFastBall, so a non-zero value in the other
                // field also counts.
                return this.BallSpeed + this.BreakingAmount;
            }
        }

        /// <summary>
        /// 画面出力のため、数値を補正する
        /// </summary>
        public int BallSpeedForUser
        {
            get
            {
                // Fastballs show 125 plus BallSpeed and other pitches show 110 plus
                // BreakingAmount, truncated to int, so BallSpeed 20 shows 145.
                if (this.IsFastBall)
                {
                    return (int)(125 + this.BallSpeed);
                }
                else
                {
                    return (int)(110 + this.BreakingAmount);
                }
            }
        }

        /// <summary>
        /// 投球情報
        /// </summary>
        public string PitchingBallInfo
        {
            get
            {
                string info;
                if (this.IsFastBall)
                {
                    // The strength shown is the value minus 5, floored at 0 and truncated.
                    // BallSpeed 20 shows 145 km/h with 15, and a breaking amount of 4 shows 0.
                    var stuff = (int)Math.Max(this.BallSpeed - 5, 0);
                    info = string.Format("直球{0}km/h(球威{1})", this.BallSpeedForUser, stuff);
                }
                else
                {
                    var kiretoku = (int)Math.Max(this.BreakingAmount - 5, 0);
                    info = string.Format("変化球(変化量{0})", kiretoku);
                }
                return info;
            }
        }

        /// <summary>
        /// コース情報
        /// </summary>
        public string PitchingCourseInfo
        {
            get
            {
                string info = this.PitchingCourse.GetStringValue();
                // Any non-zero MistakeLevel, positive or negative, appends the mistake marker.
                if (MistakeLevel != 0)
                {
                    info += "(失投)";
                }
                return info;
            }
        }

        /// <summary>
        /// 失投レベル
        /// </summary>
        public int MistakeLevel { get; set; }

        /// <summary>
        /// 選球眼で見極めた実際のコース
        /// </summary>
        public PitchingCourse PitchingCourseByBattingEye { get; set; }

        /// <summary>
        /// ストライクかどうか
        /// </summary>
        public bool IsStrike
        {
            get
            {
                // Strike status comes from the course actually thrown, not from
                // PitchingCourseByBattingEye.
                return this.PitchingCourse.IsStrike();
            }
        }

        /// <summary>
        /// Debug用の文字列を返す
        /// </summary>
        /// <returns></returns>
        public string ToStringForDebug()
        {
            // Lists only the course, fastball flag, speed and break; MistakeLevel, CourseValue and
            // the perceived course are left out.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("PitchingCourse:{0}", this.PitchingCourse));
            sb.AppendLine(string.Format("IsFastBall:{0}", this.IsFastBall));
            sb.AppendLine(string.Format("BallSpeed:{0}", this.BallSpeed));
            sb.AppendLine(string.Format("BreakingAmount:{0}", this.BreakingAmount));

            return sb.ToString();
        }
    }
}

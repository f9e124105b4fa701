/*
 * Records the outcome of one pitch: the result kind, the pitch that was thrown, the batted ball, a
 * passed-ball flag, and a steal flag for each base. The constructor makes sure a BattedBall object
 * exists, and the debug text joins this result with the debug strings of the pitch and the batted
 * ball.
 */
using Common;
using Model.Game.Enum;
using System.Linq;
using System.Text;

namespace Model.Game.Data
{
    public class PitchingBallResult
    {
        public PitchingBallResult(PitchingBallResultKind kind, PitchingBallData pitchingBallData, BattedBall battedBall)
        {
            this.PitchingBallResultKind = kind;
            this.PitchingBallData = pitchingBallData;
            this.BattedBall = battedBall;
            // A null battedBall is replaced with an empty BattedBall, so BattedBall can be read
            // without a null check right after construction.
            if (this.BattedBall == null)
            {
                this.BattedBall = new BattedBall();
            }
        }

        /// <summary>
        /// 結果
        /// </summary>
        public PitchingBallResultKind PitchingBallResultKind { get; set; }

        /// <summary>
        /// パスボールかどうか
        /// </summary>
        public bool PassBall { get; set; }

        /// <summary>
        /// 投球情報
        /// </summary>
        public PitchingBallData PitchingBallData { get; set; }

        /// <summary>
        /// 打撃情報
        /// </summary>
        public BattedBall BattedBall { get; set; }

        /// <summary>
        /// 盗塁したかどうか
        /// </summary>
        public bool AnyRunnerSteal
        {
            get
            {
                // True when at least one of the three per-base steal flags is set.
                return this.FirstRunnerSteal || this.SecondRunnerSteal || this.ThirdRunnerSteal;
            }
        }

        /// <summary>
        /// 一塁ランナーが盗塁したかどうか
        /// </summary>
        public bool FirstRunnerSteal { get; set; }

        /// <summary>
        /// 二塁ランナーが盗塁したかどうか
        /// </summary>
        public bool SecondRunnerSteal { get; set; }

        /// <summary>
        /// 三塁ランナーが盗塁したかどうか
        /// </summary>
        public bool ThirdRunnerSteal { get; set; }

        /// <summary>
        /// Debug用の文字列を返す
        /// </summary>
        /// <returns></returns>
        public string ToStringForDebug()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("PitchingBallResultKind:{0}", this.PitchingBallResultKind));
            sb.AppendLine("■PitchingBallData");
            sb.Append(this.PitchingBallData.ToStringForDebug());
            // The public setter can still assign null after construction, so the batted-ball
            // section is written only when one is present.
            if (this.BattedBall != null)
            {
                sb.AppendLine("■BattedBall");
                sb.Append(this.BattedBall.ToStringForDebug());
            }
            sb.AppendLine();

            return sb.ToString();
        }
    }
}

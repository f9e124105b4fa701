using Common;
using Model.Game.Enum;
using System;
using System.Text;
namespace Model.Game.Data
{
    /// <summary>
    /// 打球データ
    /// </summary>
    public class BattedBall
    {
        /// <summary>
        /// 初速
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// 右方向への偏り
        /// </summary>
        public double SideDirection { get; set; }

        /// <summary>
        /// 右打ちかどうか
        /// </summary>
        public bool RightBatting { get; set; }

        /// <summary>
        /// ファウル方向へ向かってるかどうか
        /// </summary>
        public bool IsFoulDirection { get { return 45 < SideDirection || -45 > SideDirection; } }

        /// <summary>
        /// 落下までの時間フレーム数
        /// </summary>
        public int DropTime { get; set; }

        /// <summary>
        /// フライかどうか
        /// </summary>
        public bool IsFly { get { return 0 < DropTime; } }

        /// <summary>
        /// フライの種類
        /// </summary>
        public FlyKind FlyKind { get; set; }

        /// <summary>
        /// 会心の一撃かどうか
        /// </summary>
        public bool HitCore { get; set; }

        /// <summary>
        /// 威力のパーセント
        /// </summary>
        public double ImpactPercent { get; set; }

        /// <summary>
        /// 強いゴロかどうか
        /// </summary>
        public bool IsStrongGroundBall { get; set; }

        /// <summary>
        /// 捕球エラーの方向
        /// </summary>
        public int errorDirection { get; set; }

        /// <summary>
        /// パスボールが発生するかどうか
        /// </summary>
        public bool IsPassBall { get; set; }

        /// <summary>
        /// ホームランかどうか
        /// </summary>
        public bool IsHomeRun { get; set; }

        /// <summary>
        /// 飛距離
        /// </summary>
        public int BattedBallDistance { get; set; }

        /// <summary>
        /// 差し込まれた打球かどうか
        /// </summary>
        public bool IsCutInBattedBall { get; set; }

        /// <summary>
        /// Debug用の文字列を取得する
        /// </summary>
        /// <returns></returns>
        public string ToStringForDebug()
        {
            // Speed is rounded to 2 decimals and ImpactPercent is truncated to an int, so this
            // output is only for display.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format("Speed:{0}", Math.Round(Speed, 2)));
            builder.AppendLine(string.Format("DropTime:{0}", DropTime));
            builder.AppendLine(string.Format("ImpactPercent:{0}", (int)ImpactPercent));
            builder.AppendLine(string.Format("FlyKind:{0}", FlyKind));
            return builder.ToString();
        }
    }
}

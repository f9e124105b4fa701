/*
 * Holds one batting decision: whether and how to swing, which ball kind or course to aim at, and
 * runner orders such as steal, all-runner start and gamble start. Only IsFly is computed; it is
 * derived from BattingSwingKind on every read, so changing the swing kind changes the fly setting
 * with it.
 */
using System;
using Model.Game.Enum;

namespace Model.Game.Data
{
    /// <summary>
    /// バッティングアクションのうち、スイング関係のデータ
    /// </summary>
    public class BattingSwingData
    {
        /// <summary>
        /// スイングするか
        /// </summary>
        public bool IsSwing { get; set; }

        /// <summary>
        /// プレー
        /// </summary>
        public BattingSwingKind BattingSwingKind { get; set; }

        /// <summary>
        /// 球種打ちするか
        /// </summary>
        public bool IsTargetBallKind { get; set; }

        /// <summary>
        /// コース打ちするか
        /// </summary>
        public bool IsTargetCourse { get; set; }

        /// <summary>
        /// 打球フライ配分
        /// </summary>
        public bool? IsFly
        {
            get
            {
                // Normal and Cut give null, meaning no fly preference. FullSwing gives true. Every
                // bunt, roll-ball, right-side and hit-and-run kind gives false.
                switch (BattingSwingKind)
                {
                    case BattingSwingKind.Normal:
                        return null;
                    case BattingSwingKind.FullSwing:
                        return true;
                    case BattingSwingKind.RollBall:
                    case BattingSwingKind.RightBatting:
                    case BattingSwingKind.HitAndRun:
                        return false;
                    case BattingSwingKind.Bunt:
                    case BattingSwingKind.SafetyBunt:
                    case BattingSwingKind.Squeeze:
                        return false;
                    case BattingSwingKind.Cut:
                        return null;
                    default:
                        // Any swing kind not listed above throws on read, so a new enum value
                        // needs a case here.
                        throw new Exception("Invalid BattingSwingKind");
                }
            }
        }

        /// <summary>
        /// スチールするか
        /// </summary>
        public bool IsSteal { get; set; }

        /// <summary>
        /// オールランナースタート
        /// </summary>
        public bool AllRunnerStart { get; set; }

        /// <summary>
        /// ギャンブルスタート
        /// </summary>
        public bool GambleStart { get; set; }
    }
}

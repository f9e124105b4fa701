using System;
namespace Model.Game.Enum
{
    /// <summary>
    /// BattingResultKindに関するヘルパー
    /// </summary>
    public static class BattingResultKindHelper
    {
        /// <summary>
        /// ヒットかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsHit(this BattingResultKind result)
        {
            // Relies on every hit kind lying in one block of the enum, from PitcherHit to
            // LeftHomerun; reordering or inserting members outside that block changes the result.
            return result >= BattingResultKind.PitcherHit &&
                  result <= BattingResultKind.LeftHomerun;
        }

        /// <summary>
        /// 二塁打かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsTwoBaseHit(BattingResultKind result)
        {
            // Range check over the enum, so all two-base kinds must stay contiguous between
            // RightDouble and LeftDouble.
            return result >= BattingResultKind.RightDouble &&
                  result <= BattingResultKind.LeftDouble;
        }

        /// <summary>
        /// 三塁打かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsThreeBaseHit(BattingResultKind result)
        {
            // Range check; the three-base kinds must stay contiguous between RightTriple and
            // LeftTriple.
            return result >= BattingResultKind.RightTriple &&
                  result <= BattingResultKind.LeftTriple;
        }

        /// <summary>
        /// ホームランかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsHomeRun(BattingResultKind result)
        {
            // Range check; the home run kinds must stay contiguous and end at LeftHomerun, which
            // also closes the hit range in IsHit.
            return result >= BattingResultKind.RightHomerun &&
                  result <= BattingResultKind.LeftHomerun;
        }

        /// <summary>
        /// 四死球かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsFourBallOrDeadBall(this BattingResultKind result)
        {
            // Walks and hit-by-pitch are grouped so callers can treat both as reaching base
            // without an at-bat.
            return result == BattingResultKind.FourBall ||
                  result == BattingResultKind.DeadBall;
        }

        /// <summary>
        /// 犠打・犠飛かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsSacrifice(BattingResultKind result)
        {
            // Covers both bunt and fly sacrifices; IsSuccess counts these as productive outcomes.
            return result == BattingResultKind.SacrificeBunt ||
                  result == BattingResultKind.SacrificeFly;
        }

        /// <summary>
        /// 三振かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsStrikeOut(BattingResultKind result)
        {
            return result == BattingResultKind.StrikeOut;
        }

        /// <summary>
        /// エラーかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsError(BattingResultKind result)
        {
            // Range check; every error kind must sit between PitcherError and LeftError in the
            // enum.
            return result >= BattingResultKind.PitcherError &&
                  result <= BattingResultKind.LeftError;
        }

        /// <summary>
        /// 打数がカウントされるかどうかを取得する
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsBatCount(BattingResultKind result)
        {
            // Has no upper bound, so every member declared after PitcherHit counts as an at-bat,
            // and walks, hit-by-pitch and sacrifices must be declared before it.
            return result >= BattingResultKind.PitcherHit;
        }

        /// <summary>
        /// 内野安打かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsInFielderHit(BattingResultKind result)
        {
            // Shares its lower bound with IsHit, so the infield hit kinds must come first in the
            // hit block and end at ShortHit.
            return result >= BattingResultKind.PitcherHit &&
                  result <= BattingResultKind.ShortHit;
        }

        /// <summary>
        /// 内野ゴロかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsInFielderGround(BattingResultKind result)
        {
            // Explicit list rather than a range, so double-play grounders count as infield
            // grounders here too.
            return result == BattingResultKind.PitcherGround ||
                   result == BattingResultKind.CatcherGround ||
                   result == BattingResultKind.FirstGround ||
                   result == BattingResultKind.SecondGround ||
                   result == BattingResultKind.ThirdGround ||
                   result == BattingResultKind.ShortGround ||
                   result == BattingResultKind.PitcherGetTwo ||
                   result == BattingResultKind.CatcherGetTwo ||
                   result == BattingResultKind.FirstGetTwo ||
                   result == BattingResultKind.SecondGetTwo ||
                   result == BattingResultKind.ThirdGetTwo ||
                   result == BattingResultKind.ShortGetTwo;
        }

        /// <summary>
        /// 内野フライかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsInFielderFly(BattingResultKind result)
        {
            return result == BattingResultKind.PitcherFly ||
                   result == BattingResultKind.CatcherFly ||
                   result == BattingResultKind.FirstFly ||
                   result == BattingResultKind.SecondFly ||
                   result == BattingResultKind.ThirdFly ||
                   result == BattingResultKind.ShortFly;
        }

        /// <summary>
        /// 外野ゴロかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsOutFielderGround(BattingResultKind result)
        {
            // Double-play grounders to the outfield also count as outfield grounders.
            return result == BattingResultKind.RightGround ||
                   result == BattingResultKind.CenterGround ||
                   result == BattingResultKind.LeftGround ||
                   result == BattingResultKind.RightGetTwo ||
                   result == BattingResultKind.CenterGetTwo ||
                   result == BattingResultKind.LeftGetTwo;
        }

        /// <summary>
        /// 外野フライかどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsOutFielderFly(BattingResultKind result)
        {
            return result == BattingResultKind.RightFly ||
                   result == BattingResultKind.CenterFly ||
                   result == BattingResultKind.LeftFly;
        }

        /// <summary>
        /// 併殺打かどうか
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsGetTwo(BattingResultKind result)
        {
            // Covers both infield and outfield double-play kinds.
            return result == BattingResultKind.PitcherGetTwo ||
                   result == BattingResultKind.CatcherGetTwo ||
                   result == BattingResultKind.FirstGetTwo ||
                   result == BattingResultKind.SecondGetTwo ||
                   result == BattingResultKind.ThirdGetTwo ||
                   result == BattingResultKind.ShortGetTwo ||
                   result == BattingResultKind.RightGetTwo ||
                   result == BattingResultKind.CenterGetTwo ||
                   result == BattingResultKind.LeftGetTwo;
        }

        /// <summary>
        /// ヒット・四死球・犠牲系
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsSuccess(BattingResultKind result)
        {
            // A plate appearance counts as a success if it is a hit, a walk or hit-by-pitch, or a
            // sacrifice.
            return IsHit(result) || IsFourBallOrDeadBall(result) || IsSacrifice(result);
        }
    }
}

/*
 * Ranks a school from Week to Great and maps an average player rating to that rank using fixed
 * bands 2.0 wide.
 */
using Common;

namespace Model.Event.Enum
{
    /// <summary>
    /// 学校のクラス
    /// </summary>
    public enum SchoolGradeKind
    {
        [ResourceStringEnum("弱小")]
        Week,

        [ResourceStringEnum("そこそこ")]
        Modestly,

        [ResourceStringEnum("中堅")]
        MiddleRank,

        [ResourceStringEnum("強豪")]
        Powerful,

        [ResourceStringEnum("名門")]
        Great
    }

    /// <summary>
    /// SchoolGradeKindを扱うヘルパークラス
    /// </summary>
    public class SchoolGradeKindHelper
    {
        /// <summary>
        /// SchoolGradeKindを取得する
        /// </summary>
        /// <param name="total">選手の判定値の平均</param>
        /// <returns>SchoolGradeKind</returns>
        public static SchoolGradeKind GetSchoolGrade(double total)
        {
            // Each test is a strict upper bound, so a boundary value takes the higher rank: 9.99
            // gives Modestly, 10.0 gives MiddleRank, and 14.0 or more gives Great. NaN fails every
            // test and also ends at Great.
            if (total < 8.0) return SchoolGradeKind.Week;
            if (total < 10.0) return SchoolGradeKind.Modestly;
            if (total < 12.0) return SchoolGradeKind.MiddleRank;
            if (total < 14.0) return SchoolGradeKind.Powerful;
            return SchoolGradeKind.Great;
        }
    }
}

/*
 * Lists the tournaments a season can hold, each with a Japanese display label through
 * ResourceStringEnum. Nothing means no tournament and TutorialGame is a practice game; the rest
 * follow in season order.
 */
using Common;

namespace Model.Event.Enum
{
    /// <summary>
    /// 大会
    /// </summary>
    public enum CupKind
    {
        [ResourceStringEnum("なし")]
        Nothing,

        [ResourceStringEnum("練習試合")]
        TutorialGame,

        [ResourceStringEnum("春の地区大会")]
        SpringCup,

        [ResourceStringEnum("夏の予選")]
        SummerPreliminary,

        [ResourceStringEnum("夏の甲子園")]
        SummerKoshien,

        [ResourceStringEnum("秋季予選リーグ")]
        AutumnPreliminary,

        [ResourceStringEnum("秋季決勝大会")]
        AutumnCup,

        [ResourceStringEnum("春の甲子園")]
        SpringKoshien
    }
}

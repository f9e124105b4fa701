/*
 * Enumerates at-bat outcomes, each labelled through ResourceStringEnum with a short score-sheet
 * mark. Members are grouped in declaration order: sacrifices and walks, singles, then extra-base
 * hits by field, the strikeout, outs by fielder and finally errors by fielder.
 */
using Common;

namespace Model.Game.Enum
{
    /// <summary>
    /// バッティングの結果の種類
    /// </summary>
    public enum BattingResultKind
    {
        /// <summary>
        /// Invalid is the zero default, and unlike the other members its attribute takes two
        /// arguments.
        /// </summary>
        [ResourceStringEnum("", "")]Invalid,

        [ResourceStringEnum("犠打")]SacrificeBunt,
        [ResourceStringEnum("犠飛")]SacrificeFly,
        [ResourceStringEnum("死球")]DeadBall,
        [ResourceStringEnum("四球")]FourBall,
        /// <summary>
        /// Singles run by fielder: pitcher, catcher, first, second, third and short, then right,
        /// center and left. Every later group uses this same outfield order, which is the reverse
        /// of DefensePosition's Left, Center, Right.
        /// </summary>
        [ResourceStringEnum("投安")]PitcherHit,
        [ResourceStringEnum("捕安")]CatcherHit,
        [ResourceStringEnum("一安")]FirstHit,
        [ResourceStringEnum("ニ安")]SecondHit,
        [ResourceStringEnum("三安")]ThirdHit,
        [ResourceStringEnum("遊安")]ShortHit,
        [ResourceStringEnum("右安")]RightHit,
        [ResourceStringEnum("中安")]CenterHit,
        [ResourceStringEnum("左安")]LeftHit,
        /// <summary>
        /// Doubles, triples and home runs list only the three outfield directions, in the order
        /// right, center, left.
        /// </summary>
        [ResourceStringEnum("右ニ")]RightDouble,
        [ResourceStringEnum("中ニ")]CenterDouble,
        [ResourceStringEnum("左ニ")]LeftDouble,
        [ResourceStringEnum("右三")]RightTriple,
        [ResourceStringEnum("中三")]CenterTriple,
        [ResourceStringEnum("左三")]LeftTriple,
        [ResourceStringEnum("右本")]RightHomerun,
        [ResourceStringEnum("中本")]CenterHomerun,
        [ResourceStringEnum("左本")]LeftHomerun,
        [ResourceStringEnum("三振")]StrikeOut,
        /// <summary>
        /// Each fielder gets a ground out, a fly out and a double play, in that order, and the
        /// outfield positions keep the same three entries.
        /// </summary>
        [ResourceStringEnum("投ゴ")]PitcherGround,
        [ResourceStringEnum("投飛")]PitcherFly,
        [ResourceStringEnum("投併")]PitcherGetTwo,
        [ResourceStringEnum("捕ゴ")]CatcherGround,
        [ResourceStringEnum("捕飛")]CatcherFly,
        [ResourceStringEnum("捕併")]CatcherGetTwo,
        [ResourceStringEnum("一ゴ")]FirstGround,
        [ResourceStringEnum("一飛")]FirstFly,
        [ResourceStringEnum("一併")]FirstGetTwo,
        [ResourceStringEnum("ニゴ")]SecondGround,
        [ResourceStringEnum("ニ飛")]SecondFly,
        [ResourceStringEnum("ニ併")]SecondGetTwo,
        [ResourceStringEnum("三ゴ")]ThirdGround,
        [ResourceStringEnum("三飛")]ThirdFly,
        [ResourceStringEnum("三併")]ThirdGetTwo,
        [ResourceStringEnum("遊ゴ")]ShortGround,
        [ResourceStringEnum("遊飛")]ShortFly,
        [ResourceStringEnum("遊併")]ShortGetTwo,
        [ResourceStringEnum("右ゴ")]RightGround,
        [ResourceStringEnum("右飛")]RightFly,
        [ResourceStringEnum("右併")]RightGetTwo,
        [ResourceStringEnum("中ゴ")]CenterGround,
        [ResourceStringEnum("中飛")]CenterFly,
        [ResourceStringEnum("中併")]CenterGetTwo,
        [ResourceStringEnum("左ゴ")]LeftGround,
        [ResourceStringEnum("左飛")]LeftFly,
        [ResourceStringEnum("左併")]LeftGetTwo,
        /// <summary>
        /// Errors follow the same fielder order as the singles.
        /// </summary>
        [ResourceStringEnum("投失")]PitcherError,
        [ResourceStringEnum("捕失")]CatcherError,
        [ResourceStringEnum("一失")]FirstError,
        [ResourceStringEnum("ニ失")]SecondError,
        [ResourceStringEnum("三失")]ThirdError,
        [ResourceStringEnum("遊失")]ShortError,
        [ResourceStringEnum("右失")]RightError,
        [ResourceStringEnum("中失")]CenterError,
        [ResourceStringEnum("左失")]LeftError,
    }
}

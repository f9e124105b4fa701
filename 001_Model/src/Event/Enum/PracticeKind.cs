/*
 * Lists the practice menu choices with their display labels and classifies them by contiguous
 * ranges of declaration order. Batting and fielding drills run from Meet to Wisdom, pitching
 * drills from Fastball to Stamina, position changes from ChangeCatcher to ChangePitcher, and then
 * come the two sub-position drills. FielderRandom and PitcherRandom sit after Invalid, so
 * GetValues leaves them out, but the fielder and pitcher checks still count them. Reordering
 * members changes every helper.
 */
using Common;

namespace Model.Event.Enum
{
    /// <summary>
    /// 練習種別
    /// </summary>
    public enum PracticeKind
    {
        [ResourceStringEnum("おまかせ")]Random,

        [ResourceStringEnum("ミート")]Meet,
        [ResourceStringEnum("パワー")]Power,
        [ResourceStringEnum("走力")]Run,
        [ResourceStringEnum("守備力")]Defense,
        [ResourceStringEnum("智力")]Wisdom,

        [ResourceStringEnum("直球")]Fastball,
        [ResourceStringEnum("変化球")]Breakingball,
        [ResourceStringEnum("制球")]Control,
        [ResourceStringEnum("スタミナ")]Stamina,

        [ResourceStringEnum("捕手に変更")]ChangeCatcher,

        [ResourceStringEnum("一塁に変更")]ChangeFirst,
        [ResourceStringEnum("二塁に変更")]ChangeSecond,
        [ResourceStringEnum("三塁に変更")]ChangeThird,
        [ResourceStringEnum("遊撃に変更")]ChangeShort,

        [ResourceStringEnum("左翼に変更")]ChangeLeft,
        [ResourceStringEnum("中堅に変更")]ChangeCenter,
        [ResourceStringEnum("右翼に変更")]ChangeRight,

        [ResourceStringEnum("投手に変更")]ChangePitcher,

        [ResourceStringEnum("サブポジ内野")]SubPosInFielder,
        [ResourceStringEnum("サブポジ外野")]SubPosOutFielder,
        [ResourceStringEnum("リハビリ")]Rehabilitation,

        /// <summary>
        /// Invalid is where GetValues stops, so any member declared after it is missing from that
        /// list.
        /// </summary>
        [ResourceStringEnum("無効な値")]Invalid,

        [ResourceStringEnum("おまかせ(野手)")]FielderRandom,
        [ResourceStringEnum("おまかせ(投手)")]PitcherRandom
    }

    public static class PracticeKindHelper
    {
        public static System.Collections.Generic.List<PracticeKind> GetValues()
        {
            var practiceList = new System.Collections.Generic.List<PracticeKind>();

            // Yields Random through Rehabilitation, 22 kinds in all, and excludes FielderRandom
            // and PitcherRandom.
            for (var pk = PracticeKind.Random; pk != PracticeKind.Invalid; ++pk)
                practiceList.Add(pk);

            return practiceList;
        }

        /// <summary>
        /// 野手練習であるか
        /// </summary>
        public static bool IsFielderPractice(PracticeKind kind)
        {
            // Plain Random does not count here; FielderRandom is the only random kind treated as a
            // fielder practice.
            return (kind >= PracticeKind.Meet && kind <= PracticeKind.Wisdom) ||
                         kind == PracticeKind.FielderRandom;
        }

        /// <summary>
        /// 投手練習であるか
        /// </summary>
        public static bool IsPitcherPractice(PracticeKind kind)
        {
            return (kind >= PracticeKind.Fastball && kind <= PracticeKind.Stamina) ||
                         kind == PracticeKind.PitcherRandom;
        }

        /// <summary>
        /// Covers the catcher, infield, outfield and pitcher changes, which are values 10 to 18.
        /// </summary>
        public static bool IsChangeDefensePractice(PracticeKind kind)
        {
            return kind >= PracticeKind.ChangeCatcher && kind <= PracticeKind.ChangePitcher;
        }

        public static bool IsSubPosPractice(PracticeKind kind)
        {
            // True only for SubPosInFielder and SubPosOutFielder; Rehabilitation falls outside
            // every helper's range.
            return kind >= PracticeKind.SubPosInFielder & kind <= PracticeKind.SubPosOutFielder;
        }
    }
}

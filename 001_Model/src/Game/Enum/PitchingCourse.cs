/*
 * Grades where a pitch lands, with a display label per course and fixed integer values from 0 to 7
 * that run from dead centre to a pitch thrown outside on purpose.
 */
using Common;

namespace Model.Game.Enum
{
    /// <summary>
    /// 投球のコース
    /// </summary>
    public enum PitchingCourse
    {
        [ResourceStringEnum("ど真ん中")]
        Center = 0,
        [ResourceStringEnum("甘いコース")]
        Sweet = 1,
        [ResourceStringEnum("厳しいコース")]
        Severe = 2,
        [ResourceStringEnum("コーナーいっぱい")]
        Corner = 3,
        /// <summary>
        /// From ScantBall upward the labels describe balls, ranging from slightly off the zone to a
        /// wild pitch and a pitch-out.
        /// </summary>
        [ResourceStringEnum("わずかにボール")]
        ScantBall = 4,
        [ResourceStringEnum("完全にボール")]
        NormalBall = 5,
        [ResourceStringEnum("暴投")]
        WildPitchBall = 6,
        [ResourceStringEnum("一球外した")]
        PitchOut = 7,
    }
}

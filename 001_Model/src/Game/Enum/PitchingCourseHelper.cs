/*
 * Classifies pitch courses for the swing decisions and pitch-outcome checks that test them.
 */
namespace Model.Game.Enum
{
    /// <summary>
    /// PitchingCourseに関するヘルパー
    /// </summary>
    public static class PitchingCourseHelper
    {
        /// <summary>
        /// ストライクゾーンの投球かどうか
        /// </summary>
        /// <param name="course"></param>
        /// <returns></returns>
        public static bool IsStrike(this PitchingCourse course)
        {
            // True only for Center, Sweet, Severe and Corner; every other course, ScantBall
            // included, returns false.
            return course == PitchingCourse.Center ||
                   course == PitchingCourse.Sweet ||
                   course == PitchingCourse.Severe ||
                   course == PitchingCourse.Corner;
        }

        /// <summary>
        /// 暴投球かピッチアウトかどうか
        /// </summary>
        /// <param name="cource"></param>
        /// <returns></returns>
        public static bool IsPitchOutOrWildPitch(this PitchingCourse cource)
        {
            // True only for WildPitchBall and PitchOut; other non-strike courses, ScantBall among
            // them, return false.
            return cource == PitchingCourse.WildPitchBall ||
                   cource == PitchingCourse.PitchOut;
        }
    }
}

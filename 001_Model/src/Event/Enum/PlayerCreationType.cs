/*
 * Defines how a player is generated: plain ability types, ForAllG types with display labels, and
 * episode types, where IntEnum attaches a number to each episode member. The helper classifies
 * episode types only by declaration order. Pitcher episodes run from RehabilitationPitcher to
 * LimitedPitcher, and fielder episodes follow up to BadChanceFielder, so inserting or reordering
 * members changes every check. GetEpisodeTypeList builds the selectable subset from those same
 * checks.
 */
using System.Collections.Generic;

namespace Model.Event.Enum
{
    /// <summary>
    /// 選手の作成タイプ
    /// </summary>
    public enum PlayerCreationType
    {
        Nothing,

        MeetAndPower,

        DefenseAndWisdom,

        RunAndWisdom,

        [Common.ResourceStringEnum("打撃型")]
        PowerAndMeetForAllG,

        [Common.ResourceStringEnum("走力型")]
        RunAndWisdomForAllG,

        [Common.ResourceStringEnum("守備型")]
        DefenseAndRunForAllG,

        [Common.ResourceStringEnum("智力型")]
        WisdomAndMeetForAllG,

        [Common.ResourceStringEnum("旧守備型")]
        DefenseAndWisdomForAllG,


        // リハビリ・まぐれ型


        [Common.IntEnum(1)]
        RehabilitationPitcher,

        [Common.IntEnum(1)]
        BadControlPitcher,

        [Common.IntEnum(1)]
        CheckRunnerYipsPitcher,

        [Common.IntEnum(1)]
        BadFielderAbilityPitcher,

        [Common.IntEnum(1)]
        CloseGameYipsPitcher,

        [Common.IntEnum(1)]
        LimitedPitcher,



        [Common.IntEnum(3)]
        RehabilitationFielder,

        [Common.IntEnum(3)]
        BadBattingFielder,

        [Common.IntEnum(3)]
        BadPowerFielder,

        [Common.IntEnum(4)]
        BadWisdomFielder,

        [Common.IntEnum(2)]
        BadRunFielder,

        [Common.IntEnum(4)]
        BadCatchFielder,

        [Common.IntEnum(3)]
        BadThrowFielder,

        [Common.IntEnum(4)]
        BadStartMemberFielder,

        [Common.IntEnum(4)]
        BadChanceFielder,

        /// <summary>
        /// Invalid must stay last, because GetEpisodeTypeList loops from 0 up to it and never
        /// visits members placed after it.
        /// </summary>
        Invalid,
    }

    public static class PlayerCreationTypeHelper
    {
        public static bool IsEpisodeType(this PlayerCreationType creationType)
        {
            // This is an inclusive range over underlying values 9 to 23; Nothing, the ability
            // types, the ForAllG types and Invalid all fall outside it.
            return creationType >= PlayerCreationType.RehabilitationPitcher &&
                   creationType <= PlayerCreationType.BadChanceFielder;
        }

        /// <summary>
        /// エピソードタイプが投手かどうか
        /// </summary>
        /// <param name="creationType"></param>
        /// <returns>投手だったらtrue</returns>
        public static bool IsEpisodePitcher(PlayerCreationType creationType)
        {
            // Episode types up to LimitedPitcher are pitchers, six in all; for example
            // BadControlPitcher passes both checks, while BadRunFielder fails the second.
            return IsEpisodeType(creationType) && creationType <= PlayerCreationType.LimitedPitcher;
        }

        /// <summary>
        /// エピソードタイプが野手かどうか
        /// </summary>
        /// <param name="creationType"></param>
        /// <returns>野手だったらtrue</returns>
        public static bool IsEpisodeFielder(PlayerCreationType creationType)
        {
            // Every member of the episode range that is not a pitcher counts as a fielder, which
            // means RehabilitationFielder through BadChanceFielder.
            return IsEpisodeType(creationType) && !IsEpisodePitcher(creationType);
        }

        public static List<PlayerCreationType> GetEpisodeTypeList()
        {
            var list = new List<PlayerCreationType>();

            // Walks every value below Invalid and keeps the episode types except the seven listed.
            // That leaves eight, in declaration order: BadControlPitcher, CheckRunnerYipsPitcher,
            // BadFielderAbilityPitcher, LimitedPitcher, BadPowerFielder, BadWisdomFielder,
            // BadThrowFielder and BadStartMemberFielder. A new list is built on each call.
            for (var type = 0; type != (int)PlayerCreationType.Invalid; ++type)
            {
                var pct = (PlayerCreationType)type;

                if (IsEpisodeType(pct) &&
                    // 都合により除外するエピソードタイプ
                    pct != PlayerCreationType.RehabilitationPitcher &&
                    pct != PlayerCreationType.CloseGameYipsPitcher &&
                    pct != PlayerCreationType.RehabilitationFielder &&
                    pct != PlayerCreationType.BadBattingFielder &&
                    pct != PlayerCreationType.BadRunFielder &&
                    pct != PlayerCreationType.BadCatchFielder &&
                    pct != PlayerCreationType.BadChanceFielder)
                    list.Add(pct);
            }
            return list;
        }
    }
}

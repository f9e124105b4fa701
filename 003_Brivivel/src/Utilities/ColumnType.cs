/*
 * Identifies the columns a player table can show. Values are implicit and run from OrderNumber (0)
 * to DraftStringForPitcher (65). Adding, removing or reordering a member changes the number of
 * every member after it, which matters wherever these values are stored or compared as integers.
 */
namespace Brivivel.Utilities
{
    public enum ColumnType
    {
        OrderNumber,
        GradeString,
        AdmissionYearString,
        DefensePositionName,
        Name,
        PersonalityKindString,
        InitialAbilityString,
        DefenseType,
        DreamString,
        Meet,
        Power,
        Run,
        Defense,
        Wisdom,
        SpecialAbilityString,

        /// <summary>
        /// FielderAbilityTotal is 15. This block runs through DraftStringForFielder at 43.
        /// </summary>
        FielderAbilityTotal,
        ThrowTypeAndBoxTypeShort,
        BattingAverage,
        OnBasePercentage, // 出塁率
        SluggingAverage, // 長打率
        OPS,
        RunsCreated, // 得点創出数
        RunsCreated27,
        BatCount, // 打数
        HitCount, // 安打数
        TwoBaseHitCount, // 二塁打数
        ThreeBaseHitCount, // 三塁打数
        HomeRunCount, // HR数
        Ribby, // Ribby
        RunCount,
        FourBallOrDeadBallCount, // 四球等数
        SacrificeCount, // 犠打数
        SacrificeBattingCount, // 犠飛数
        StrikeOutCount, // 三振数
        StealCount, // 盗塁数
        StealOutCount, // 盗塁失敗数
        AssistOutCount,
        PutOutCount,
        ErrorCount,
        DefenseAverage, // 守備率
        DefenseInningFloorString,
        RangeFactor,
        ScoutFielderEvaluation,
        DraftStringForFielder,

        /// <summary>
        /// Fastball is 44 and Stamina is 47.
        /// </summary>
        Fastball,
        Breakingball,
        Control,
        Stamina,

        /// <summary>
        /// PitcherAbilityTotal is 48. This last block ends at 65.
        /// </summary>
        PitcherAbilityTotal,
        RemainingStaminaString,
        ThrowTypeShort,
        PitchingStyleString,
        RunsAllowedAverage,
        HitRate, // 被安打率
        StrikeOutAverage,
        WHIP,
        LOB,
        ThrowInningFloorString,
        HitSuffered,
        HomeRunSuffered, // 被本塁打数
        GetStrikeOutCount, // 奪三振数
        GiveFourBallOrDeadBallCount, // 与四球等数
        RunsAllowed, // 失点
        WildPitchCount, // 暴投数
        ScoutPitcherEvaluation,
        DraftStringForPitcher,
    }
}

/*
 * Team training policies with display labels; Balance is 0 and so the default.
 */
using Common;

namespace Model.Event.Enum
{
    /// <summary>
    /// 練習方針
    /// </summary>
    public enum TrainingPolicyKind
    {
        [ResourceStringEnum("バランス重視タイプ")]Balance,
        [ResourceStringEnum("打撃力重視タイプ")]Batting,
        [ResourceStringEnum("守備力重視タイプ")]Defense,
        [ResourceStringEnum("機動力重視タイプ")]Running
    }
}

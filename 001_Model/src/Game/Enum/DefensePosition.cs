using Common;

namespace Model.Game.Enum
{
    /// <summary>
    /// 守備位置
    /// </summary>
    public enum DefensePosition
    {
        // 控え
        [ResourceStringEnum("控", "Sub")] Sub,

        // 投手
        [ResourceStringEnum("投", "P")] Pitcher,

        // 捕手
        [ResourceStringEnum("捕", "C")] Catcher,

        // 一塁
        [ResourceStringEnum("一", "1B")] First,

        // 二塁
        [ResourceStringEnum("二", "2B")] Second,

        // 三塁
        [ResourceStringEnum("三", "3B")] Third,

        // 遊撃
        [ResourceStringEnum("遊", "SS")] Short,

        // 左翼
        [ResourceStringEnum("左", "LF")] Left,

        // 中堅
        [ResourceStringEnum("中", "CF")] Center,

        // 右翼
        [ResourceStringEnum("右", "RF")] Right,

        // 場外
        [ResourceStringEnum("除", "Out")] Outside,
    }
}

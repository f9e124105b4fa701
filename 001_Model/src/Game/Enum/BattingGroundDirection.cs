namespace Model.Game.Enum
{
    /// <summary>
    /// バッティングの方向
    /// </summary>
    public enum BattingGroundDirection
    {
        /// <summary>
        /// 方向が存在しないとき
        /// </summary>
        Invalid,

        /// <summary>
        /// Invalid is 0, used when a ball has no direction.
        /// </summary>
        Center,

        Right,

        Left,

        FirstBase,

        ThirdBase
    }
}

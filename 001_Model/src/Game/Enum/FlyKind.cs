namespace Model.Game.Enum
{
    /// <summary>
    /// フライの種別
    /// </summary>
    public enum FlyKind
    {
        /// <summary>
        /// Invalid is 0, the default value for no fly.
        /// </summary>
        Invalid,

        PopFly,  // ポップフライ
        NormalFly, // 通常フライ
        Liner, // ライナー
        LowLiner, // 低いライナー
    }
}

namespace Model.Game.Enum
{
    /// <summary>
    /// ベースの種別
    /// </summary>
    public enum BaseKind
    {
        /// <summary>
        /// Starts at 1 so the value equals the base number.
        /// </summary>
        FirstBase = 1,  // 一塁
        SecondBase = 2,  // 二塁
        ThirdBase = 3,  // 三塁
        HomeBase = 4,  // 本塁
    }
}

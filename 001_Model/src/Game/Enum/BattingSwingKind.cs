namespace Model.Game.Enum
{
    /// <summary>
    /// バッティングスイングの種別
    /// </summary>
    public enum BattingSwingKind
    {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,

        /// <summary>
        /// フルスイング
        /// </summary>
        FullSwing,

        /// <summary>
        /// ロールボール
        /// </summary>
        RollBall,

        /// <summary>
        /// カット
        /// </summary>
        Cut,

        /// <summary>
        /// 右打ち
        /// </summary>
        RightBatting,
        
        /// <summary>
        /// ヒットエンドラン
        /// </summary>
        HitAndRun,
        
        /// <summary>
        /// バント
        /// </summary>
        Bunt,

        /// <summary>
        /// セーフティーバント
        /// </summary>
        SafetyBunt,

        /// <summary>
        /// スクイズ
        /// </summary>
        Squeeze
    }
}

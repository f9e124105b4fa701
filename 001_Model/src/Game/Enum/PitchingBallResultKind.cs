namespace Model.Game.Enum
{
    /// <summary>
    /// 投球結果の種別
    /// </summary>
    public enum PitchingBallResultKind
    {
        /// <summary>
        /// 空振り
        /// </summary>
        SwingMiss,

        /// <summary>
        /// 見逃しストライク
        /// </summary>
        NoSwingStrike,

        /// <summary>
        /// ボール
        /// </summary>
        Ball,

        /// <summary>
        /// 死球
        /// </summary>
        DeadBall,

        /// <summary>
        /// 打球
        /// </summary>
        BattingBall,
        
        /// <summary>
        /// スリーバント失敗
        /// </summary>
        ThreeBuntFail
    }
}

namespace Model.Game.Enum
{
    /// <summary>
    /// ゲーム進行の種別
    /// </summary>
    public enum GameProgressKind
    {
        /// <summary>
        /// Listed in the order a game progresses.
        /// </summary>
        Preparation, // 準備中
        PitchingBall, // 投げている最中
        AfterPitchBall, // 一球投げ終わったあと
        DefenseAction, // 守備のアクション中
        EndInning, // 回の終了
        EndGame // 試合の終了
    }
}

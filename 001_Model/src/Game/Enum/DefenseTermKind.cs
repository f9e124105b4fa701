namespace Model.Game.Enum
{
    /// <summary>
    /// 送球先を決める際に使用する
    /// </summary>
    public enum DefenseTermKind
    {
        /// <summary>
        /// Steps are listed in the order a fielder handles the ball.
        /// </summary>
        ChasingBall, // 追いかける
        KeepingBall, // 抑える
        TurningforThrow, // 投げる準備をする
        Throwing, // 投げる
        ReadyingTouch, // 受ける準備をする
        WaitingRunner, // ランナーを待つ
        Finished // 終了
    }
}

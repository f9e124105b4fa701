namespace Model.Game.Enum
{
    /// <summary>
    /// PitchingMissionの種別
    /// </summary>
    public enum PitchingMissionKind
    {
        /// <summary>
        /// 任せるモード
        /// </summary>
        Random,

        /// <summary>
        /// 球を先行させるためにストライクを取る
        /// </summary>
        StrikeFirst,

        /// <summary>
        /// 球をどれだけ活かせるか
        /// </summary>
        UtilizeBall,

        /// <summary>
        /// 球をどれだけ活かせるか
        /// </summary>
        UtilizeBallByUser,

        /// <summary>
        /// 投手の球種を切り替えて球をどれだけ活かせるか
        /// </summary>
        SavingPower,

        /// <summary>
        /// 四球を避ける
        /// </summary>
        AvoidFourBall,

        /// <summary>
        /// 強打されないように
        /// </summary>
        StrongBall,

        /// <summary>
        /// 球種を変えてジャストミートされないように
        /// </summary>
        StrongBallByChangeBallKind,

        /// <summary>
        /// 一球外すタイミングを伺う
        /// </summary>
        UtilizePitchOut,

        /// <summary>
        /// 厳しいコースのみ投げる
        /// </summary>
        AllSevere,
    }
}

namespace Model.Game.Enum
{
    /// <summary>
    /// バッティングのミッションの種別
    /// </summary>
    public enum BattingMissionKind
    {
        /// <summary>
        /// 空振り
        /// </summary>
        SwingStrike,

        /// <summary>
        /// 能力値によるコースバントを狙う
        /// </summary>
        RollBallByAbility,

        /// <summary>
        /// 右打ち
        /// </summary>
        RightBatting,

        /// <summary>
        /// 能力値によるフルスイングを狙う
        /// </summary>
        FullSwingByAbility,

        /// <summary>
        /// 犠牲フライを狙う
        /// </summary>
        SacrificeFly,

        /// <summary>
        /// ヒットエンドランを狙う
        /// </summary>
        GambleStart,

        /// <summary>
        /// ユーザー操作によるノーマルスイングを狙う
        /// </summary>
        NormalSwingByUser,

        /// <summary>
        /// ユーザー操作によるフルスイングを狙う
        /// </summary>
        FullSwingByUser,

        /// <summary>
        /// ユーザー操作によるコースバントを狙う
        /// </summary>
        RollBallByUser,

        /// <summary>
        /// ヒットエンドランを狙う
        /// </summary>
        GambleStartByUser,

        /// <summary>
        /// 追い込まれてから甘いコースを狙う
        /// </summary>
        TargetSweetCourseByTwoStrike,

        /// <summary>
        /// 打たれて飛ばされるボールを狙う
        /// </summary>
        TargetStrongBall,

        /// <summary>
        /// 甘いコースを甘い直球もしくは変化球を狙う
        /// </summary>
        TargetSweetAndFastOrBreakingBall,

        /// <summary>
        /// ユーザー操作によるストレートを狙う。
        /// </summary>
        TargetFastBallByUser,

        /// <summary>
        /// ユーザー操作による変化球を狙う。
        /// </summary>
        TargetBreakingBallByUser,

        /// <summary>
        /// ユーザー操作による甘いコースを狙う。
        /// </summary>
        TargetSweetCourseByUser,

        /// <summary>
        /// ユーザー操作による甘いストレートを狙う。
        /// </summary>
        TargetSweetFastBallByUser,

        /// <summary>
        /// ユーザー操作による変化球を狙う。
        /// </summary>
        TargetSweetBreakingBallByUser,

        /// <summary>
        /// 球にかすっただけ
        /// </summary>
        CutScantBall,

        /// <summary>
        /// 打者がバントを指示した時のバッティングのミッション
        /// </summary>
        Bunt,

        /// <summary>
        /// 絶対に四球を死守する
        /// </summary>
        TargetFourBall,

        /// <summary>
        /// セーフティーバント
        /// </summary>
        SafetyBunt,

        /// <summary>
        /// 盗塁を狙う
        /// </summary>
        Steal,

        /// <summary>
        /// スクイズを狙う
        /// </summary>
        Squeeze,

        /// <summary>
        /// ヒットエンドランを狙う
        /// </summary>
        HitAndRun,

        /// <summary>
        /// ユーザー操作によるセーフティーバント
        /// </summary>
        SafetyBuntByUser,

        /// <summary>
        /// ユーザー操作によるバント
        /// </summary>
        BuntByUser,

        /// <summary>
        /// ユーザー操作による盗塁
        /// </summary>
        StealByUser,

        /// <summary>
        /// ユーザー操作によるスクイズ
        /// </summary>
        SqueezeByUser,

        /// <summary>
        /// ユーザー操作によるヒットエンドラン
        /// </summary>
        HitAndRunByUser,

        /// <summary>
        /// ユーザー操作によるウェイト
        /// </summary>
        WaitByUser
    }
}

namespace Model.Game.Enum
{
    /// <summary>
    /// 応援の種類
    /// </summary>
    public enum CheeringKind
    {
        /// <summary>
        /// Invalid is 0, the default value.
        /// </summary>
        Invalid,

        /// <summary>
        /// ピンチのバッター
        /// </summary>
        AdversityBatting,

        /// <summary>
        /// 得点圏のバッター
        /// </summary>
        ScoringPositionBatting,

        /// <summary>
        /// 勝負所のバッター
        /// </summary>
        TurningPointBatting,

        /// <summary>
        /// ストレート狙い
        /// </summary>
        TargetFastBallBatting,

        /// <summary>
        /// 変化球狙い
        /// </summary>
        TargetBreakingBallBatting,

        /// <summary>
        /// スチール
        /// </summary>
        StealBatting,

        /// <summary>
        /// コースバント
        /// </summary>
        RollBallBatting,

        /// <summary>
        /// フルスイング
        /// </summary>
        FullSwingBatting,

        /// <summary>
        /// バント
        /// </summary>
        BuntBatting,

        /// <summary>
        /// セーフティーバント
        /// </summary>
        SafetyBuntBatting,

        /// <summary>
        /// 犠牲フライ
        /// </summary>
        SacrificeFlyBatting,

        /// <summary>
        /// ヒットエンドラン
        /// </summary>
        GambleStartBatting,

        /// <summary>
        /// スクイズ
        /// </summary>
        SqueezeBatting,

        /// <summary>
        /// ヒットエンドラン
        /// </summary>
        HitAndRunBatting,

        /// <summary>
        /// 走塁死
        /// </summary>
        OutAndRun,

        /// <summary>
        /// 走往成功
        /// </summary>
        SuccessAndRun,

        /// <summary>
        /// ホームランによる走塁成功
        /// </summary>
        HomeRun,

        /// <summary>
        /// HomerunWhenTie..ErrorAndGetRunner are one block: CheeringManager gives each of them up
        /// to 6 messages by a range check, so members added to the block stay inside it.
        /// ホームランによる走塁成功(ゲームが同点のとき)
        /// </summary>
        HomerunWhenTie,

        /// <summary>
        /// 走往成功(ゲームが同点のとき)
        /// </summary>
        SuccessAndRunWhenTie,

        /// <summary>
        /// 走塁死(9回以降、同点からの勝ち越し。表裏どちらでも)
        /// </summary>
        OutAndRunWhenWinningPoint,

        /// <summary>
        /// 走往成功(ゲームがうちのサヨナラ勝ちのとき)
        /// </summary>
        SuccessAndRunWhenWinningPoint,

        /// <summary>
        /// 走往成功(ゲームがうちのサヨナラ勝ちのとき)ホームランによる
        /// </summary>
        HomerunWhenWinningPoint,

        /// <summary>
        /// 走往成功(9回以降、同点からの勝ち越し。表裏どちらでも)
        /// </summary>
        SuccessAndRunWhenLastInning,

        /// <summary>
        /// 走往成功(9回以降、同点からの勝ち越し。表裏どちらでも)ホームランによる
        /// </summary>
        HomerunAndRunWhenLastInning,

        /// <summary>
        /// エラーで出塁
        /// </summary>
        ErrorAndGetRunner,

        /// <summary>
        /// 得点圏の投手
        /// </summary>
        ScoringPositionPitching,

        /// <summary>
        /// 勝負所の投手のとき
        /// </summary>
        TurningPointPitching,

        /// <summary>
        /// 盗塁されたとき
        /// </summary>
        StealPitching,

        /// <summary>
        /// スクイズされたとき
        /// </summary>
        SqueezePitching,

        /// <summary>
        /// 投手交代
        /// </summary>
        ChangeByPitcher,

        /// <summary>
        /// 野手交代
        /// </summary>
        ChangeByFielder,

        /// <summary>
        /// 失点
        /// </summary>
        LoseRunScore,

        /// <summary>
        /// 失点(ホームラン)
        /// </summary>
        LoseRunScoreByHomerun,

        /// <summary>
        /// 失点(ゲームがうちのサヨナラ負けのとき)
        /// </summary>
        LoseRunScoreWhenLastInning,

        /// <summary>
        /// 得点圏の走者を残して3アウト(最終盤)
        /// </summary>
        OutForLastInningFailingRun,

        /// <summary>
        /// 得点圏の走者を残して3アウト(好守備による)
        /// </summary>
        FinePlayOutForLastInningFailingRun,

        /// <summary>
        /// Strike..Ball are one block (up to 4 messages each in CheeringManager).
        /// 投球後のストライク
        /// </summary>
        Strike,

        /// <summary>
        /// 投球後のボール
        /// </summary>
        Ball,

        /// <summary>
        /// Declared before Clear, so inserting members here shifts Clear's integer value.
        /// </summary>
        ChangeAndWin,
        
        /// <summary>
        /// ゲームに勝利したとき
        /// </summary>
        Clear,

        /// <summary>
        /// 投球後に応援を出さず、表示中の応援を消すとき
        /// </summary>
        Silent
    }
}

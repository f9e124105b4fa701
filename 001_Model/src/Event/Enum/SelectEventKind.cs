namespace Model.Event.Enum
{
    public enum SelectEventKind
    {
        /// <summary>
        /// Invalid is 0, the default value.
        /// </summary>
        Invalid,
        SuperSub, //かげの功労者
        NextCaptain, //黒衣の名キャッチャー
        TrainingPolicy, // 初めての試行錯誤
        SpecialAbilityChange, //ダメ元テスト
        ReliefExpert //中継ぎの達人
    }
}

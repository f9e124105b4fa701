namespace AudioLibrary
{
    /// <summary>
    /// BGMの種類 (名前がそのまま音源の名前)
    /// </summary>
    public enum SoundBGMKind
    {
        タイトル,
        番外編,
        /// <summary>月送りの画面</summary>
        Event,
        /// <summary>大会中の月送りの画面</summary>
        Cup,
        MATCH_SETTINGS,
        /// <summary>試合中 (自校の守備中以外)</summary>
        Offense,
        /// <summary>試合中 (自校の守備中)</summary>
        Defense,
        /// <summary>試合の山場</summary>
        Tension,
        /// <summary>打球のカットイン</summary>
        CutIn,
        FanFare,
        Defeat,
    }
}

/*
 * Lists the sound effects. SoundManager.PlayEffect turns a value into its name with ToString and
 * passes that name to SoundOutput, so each member's exact spelling selects its sound.
 */
namespace AudioLibrary
{
    /// <summary>
    /// 効果音の種類 (名前がそのまま音源の名前)
    /// </summary>
    public enum SoundEffectKind
    {
        // システム
        ButtonClick,
        Click,
        MiddleClick,
        Cursor,
        Select,
        /// <summary>
        /// Casing such as this reaches SoundOutput unchanged, so renaming a member changes which
        /// sound plays.
        /// </summary>
        CANCEL,
        Erase,
        Deed,
        DecideSoundKind,
        SystemButton,
        SystemCancel,
        SystemMessage,
        SystemMessage_Deny,
        SystemDecisionSound,
        SystemErrorSound,
        SystemCutInSound,
        SystemHitSound3,
        SystemHomeRunSound,
        SystemTobanSound,
        motion_cutin_005,

        // 試合
        Strike1,
        Strike2,
        Ball,
        SwingMiss,
        Foul,
        Batting,
        BattingSpecial,
        BallHit,
        Catching,
        Safe,
        Out,
        BatterOut,
        FourBallsResult,
        DeadBall,
        Change,
        HighFlyAnnounce,
        LowFlyAnnounce,
        TurningPoint,
    }
}

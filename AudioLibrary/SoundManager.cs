/*
 * Plays sound effects and background music through SoundOutput. It also tracks which BGM should be
 * heard, even while sound is muted or the app is paused. _CurrentBGM always holds the wanted
 * track. ChangeBGM updates it but calls SoundOutput only when sound is on and not paused, so
 * unmuting or resuming can restore the right music. Cut-in and turning-point music play over the
 * game BGM by remembering the track to return to. BGM state changes run under _Lock; PlayGameBGM
 * calls PlayBGM while holding it, which works because C# locks are re-entrant.
 */
using System;
using Model.Event;
using Model.Game;
using Speaker;

namespace AudioLibrary
{
    /// <summary>
    /// 効果音とBGMを鳴らす
    /// 消音中・スリープ中も鳴らすべきBGMは覚えておき、戻ったときにそれを鳴らす
    /// </summary>
    public static class SoundManager
    {
        private static readonly object _Lock = new object();
        private static bool _PlayingSound = true;
        /// <summary>
        /// While set, ChangeBGM records a new track without playing it.
        /// </summary>
        private static bool _Paused;

        // 鳴らすべきBGM (なければ null)
        private static SoundBGMKind? _CurrentBGM;
        // スリープしたときに鳴っていたBGM
        private static SoundBGMKind? _PausedBGM;
        // 試合状況のBGM (山場・カットインが終わったら戻す)
        private static SoundBGMKind? _GameBGM;
        // カットインの前に鳴っていたBGM
        private static SoundBGMKind? _BGMBeforeCutIn;

        /// <summary>
        /// 後で(UIスレッドで)鳴らす処理を渡す
        /// </summary>
        public static event Action<Action> PlayedLater;

        /// <summary>
        /// 音を鳴らすか
        /// </summary>
        public static bool PlayingSound
        {
            get { return _PlayingSound; }
            set
            {
                lock (_Lock)
                {
                    if (_PlayingSound == value)
                    {
                        return;
                    }
                    _PlayingSound = value;
                    // Turning sound on while paused plays nothing here; ResumeBGM starts
                    // _CurrentBGM later.
                    if (!value)
                    {
                        SoundOutput.StopMusic();
                    }
                    else if (!_Paused && _CurrentBGM != null)
                    {
                        SoundOutput.PlayMusic(_CurrentBGM.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 効果音を鳴らす
        /// </summary>
        /// <param name="kind">効果音の種類</param>
        /// <param name="later">PlayedLaterの受け手に任せて後で鳴らすか(falseはすぐ鳴らす)</param>
        public static void PlayEffect(SoundEffectKind kind, bool later = true)
        {
            // Muted effects are skipped, not queued, so they never play once sound returns.
            if (!_PlayingSound)
            {
                return;
            }

            // If later is true but PlayedLater has no subscriber, the effect plays at once rather
            // than being dropped.
            var playedLater = later ? PlayedLater : null;
            if (playedLater != null)
            {
                playedLater(() => SoundOutput.PlayEffect(kind.ToString()));
            }
            else
            {
                SoundOutput.PlayEffect(kind.ToString());
            }
        }

        /// <summary>
        /// BGMを鳴らす (同じBGMが鳴っていればそのまま)
        /// </summary>
        public static void PlayBGM(SoundBGMKind kind)
        {
            lock (_Lock)
            {
                if (_CurrentBGM == kind)
                {
                    return;
                }
                // A repeated CutIn request returns above, so _BGMBeforeCutIn is never overwritten
                // with CutIn itself.
                if (kind == SoundBGMKind.CutIn)
                {
                    _BGMBeforeCutIn = _CurrentBGM;
                }
                ChangeBGM(kind);
            }
        }

        /// <summary>
        /// 月送りの画面のBGM
        /// </summary>
        public static void PlayEventPartBGM()
        {
            PlayBGM(EVManager.Instance.IsActiveCup ? SoundBGMKind.Cup : SoundBGMKind.Event);
        }

        /// <summary>
        /// 試合状況のBGM (山場が続いている間は山場のBGMのまま)
        /// </summary>
        public static void PlayGameBGM(GameManager manager)
        {
            lock (_Lock)
            {
                var data = manager.GameData;
                // Defense only when a user team exists and UserTeamOffenseOrDefense is false;
                // every other case, including no user team, gives Offense.
                _GameBGM = data.ExistUserTeam && !data.UserTeamOffenseOrDefense ? SoundBGMKind.Defense : SoundBGMKind.Offense;

                // During a cut-in, the track beneath it decides, so a Tension track saved before
                // the cut-in still counts as playing.
                var current = _CurrentBGM == SoundBGMKind.CutIn ? _BGMBeforeCutIn : _CurrentBGM;
                // Example: with CutIn playing over a saved Tension and IsTurningPoint true, this
                // calls PlayBGM(Tension), which replaces the cut-in. With IsTurningPoint false,
                // _GameBGM is played instead.
                PlayBGM(manager.IsTurningPoint && current == SoundBGMKind.Tension ? SoundBGMKind.Tension : _GameBGM.Value);
            }
        }

        public static void StopBGM()
        {
            lock (_Lock)
            {
                ChangeBGM(null);
            }
        }

        /// <summary>
        /// カットインのBGMを終えて、その前のBGMに戻す
        /// </summary>
        public static void StopCutInBGM()
        {
            lock (_Lock)
            {
                if (_CurrentBGM == SoundBGMKind.CutIn)
                {
                    // _BGMBeforeCutIn may be null; in that case the music stops.
                    ChangeBGM(_BGMBeforeCutIn);
                }
            }
        }

        /// <summary>
        /// 山場のBGMを終えて、試合状況のBGMに戻す
        /// </summary>
        public static void StopTurningPointBGM()
        {
            lock (_Lock)
            {
                if (_CurrentBGM == SoundBGMKind.Tension)
                {
                    // _GameBGM stays null until PlayGameBGM has run; in that case this stops the
                    // music.
                    ChangeBGM(_GameBGM);
                }
                // Otherwise a cut-in started during Tension would return to Tension after the
                // turning point ended, so its saved track moves to the game BGM too.
                if (_BGMBeforeCutIn == SoundBGMKind.Tension)
                {
                    _BGMBeforeCutIn = _GameBGM;
                }
            }
        }

        public static void PauseBGM()
        {
            lock (_Lock)
            {
                if (_Paused)
                {
                    return;
                }
                _Paused = true;
                // Null when muted, since nothing was audible. If sound is turned on before
                // resuming, ResumeBGM then restarts the track instead of continuing it.
                _PausedBGM = _PlayingSound ? _CurrentBGM : null;
                SoundOutput.PauseMusic();
            }
        }

        /// <summary>
        /// スリープ前のBGMなら続きから、スリープ中に変わっていれば新しいBGMを鳴らす
        /// </summary>
        public static void ResumeBGM()
        {
            lock (_Lock)
            {
                if (!_Paused)
                {
                    return;
                }
                _Paused = false;
                if (!_PlayingSound)
                {
                    return;
                }
                if (_CurrentBGM == null)
                {
                    SoundOutput.StopMusic();
                }
                else if (_CurrentBGM == _PausedBGM)
                {
                    // Example: paused on Event, then PlayEventPartBGM picks Cup meanwhile. Cup
                    // differs from _PausedBGM, so PlayMusic(Cup) below runs instead of this.
                    SoundOutput.ResumeMusic();
                }
                else
                {
                    SoundOutput.PlayMusic(_CurrentBGM.ToString());
                }
            }
        }

        private static void ChangeBGM(SoundBGMKind? kind)
        {
            // Recorded first and unconditionally, so the wanted track is known even when nothing
            // plays.
            _CurrentBGM = kind;
            if (!_PlayingSound || _Paused)
            {
                return;
            }
            if (kind == null)
            {
                SoundOutput.StopMusic();
            }
            else
            {
                // The enum name is the music name passed to SoundOutput.
                SoundOutput.PlayMusic(kind.ToString());
            }
        }
    }
}

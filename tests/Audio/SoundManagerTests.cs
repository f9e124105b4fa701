/*
 * Tests SoundManager's static BGM and effect control by reading the music name, pause flag and
 * effect list that reach SoundOutput. The first test switches a GameManager's GameData between
 * offense and defense, then checks that Tension, started while IsTurningPoint holds, survives
 * PlayGameBGM and a cut-in until StopTurningPointBGM. The second test checks that turning
 * PlayingSound off silences playback and blocks new sounds, and that turning it back on plays the
 * last BGM requested. It also checks that a BGM requested while paused plays on resume, and that
 * PlayEffect hands its sound to PlayedLater subscribers.
 */
using System;
using AudioLibrary;
using Model.Event;
using Model.Game;
using Speaker;
using Xunit;

namespace Tests.Audio
{
    public class SoundManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this resets SoundManager's static state
        /// before every test: it resumes playback, turns sound on and stops the BGM.
        /// </summary>
        public SoundManagerTests()
        {
            SoundManager.ResumeBGM();
            SoundManager.PlayingSound = true;
            SoundManager.StopBGM();
        }

        [Fact]
        public void GameBGMFollowsTheSituationAndTheTurningPointGoesOnUntilStopped()
        {
            var team = EVManager.Instance.TeamSetting;
            var manager = new GameManager(team, team, true);
            var data = manager.GameData;
            data.ExistUserTeam = true;
            data.UserTeamTopOrBottom = true;

            // With UserTeamTopOrBottom true, a top inning is expected to give Offense and a bottom
            // inning Defense.
            data.IsCurrentInningTop = true;
            SoundManager.PlayGameBGM(manager);
            Assert.Equal("Offense", SoundOutput.Music);

            data.IsCurrentInningTop = false;
            SoundManager.PlayGameBGM(manager);
            Assert.Equal("Defense", SoundOutput.Music);

            // 山場: PitchingView が鳴らし、山場が続く間は試合状況のBGMに戻らない
            manager.IsTurningPoint = true;
            SoundManager.PlayBGM(SoundBGMKind.Tension);
            SoundManager.PlayGameBGM(manager);
            Assert.Equal("Tension", SoundOutput.Music);

            // During a turning point, PlayGameBGM brings back Tension even after a cut-in has
            // replaced it.
            SoundManager.PlayBGM(SoundBGMKind.CutIn);
            SoundManager.PlayGameBGM(manager);
            Assert.Equal("Tension", SoundOutput.Music);

            SoundManager.PlayBGM(SoundBGMKind.CutIn);
            SoundManager.StopCutInBGM();
            Assert.Equal("Tension", SoundOutput.Music);

            // Ending the turning point falls back to the situation's BGM, which is Defense because
            // the inning is still the bottom.
            SoundManager.StopTurningPointBGM();
            Assert.Equal("Defense", SoundOutput.Music);

            // Once IsTurningPoint is false, PlayGameBGM replaces a playing Tension with the
            // situation's BGM.
            SoundManager.PlayBGM(SoundBGMKind.Tension);
            manager.IsTurningPoint = false;
            SoundManager.PlayGameBGM(manager);
            Assert.Equal("Defense", SoundOutput.Music);
        }

        [Fact]
        public void SoundFollowsTheToggleAndSleepKeepsTheBGM()
        {
            SoundManager.PlayBGM(SoundBGMKind.タイトル);
            Assert.Equal("タイトル", SoundOutput.Music);

            // With sound off, the BGM stops, effects are dropped and a new BGM is only remembered.
            SoundManager.PlayingSound = false;
            Assert.Null(SoundOutput.Music);
            var effects = SoundOutput.Effects.Count;
            SoundManager.PlayEffect(SoundEffectKind.Click, false);
            Assert.Equal(effects, SoundOutput.Effects.Count);
            SoundManager.PlayBGM(SoundBGMKind.番外編);
            Assert.Null(SoundOutput.Music);

            SoundManager.PlayingSound = true;
            Assert.Equal("番外編", SoundOutput.Music);

            SoundManager.PauseBGM();
            Assert.True(SoundOutput.MusicPaused);
            SoundManager.ResumeBGM();
            Assert.Equal("番外編", SoundOutput.Music);
            Assert.False(SoundOutput.MusicPaused);

            // スリープ中に変わったBGMは戻ったときに鳴る
            SoundManager.PauseBGM();
            SoundManager.PlayBGM(SoundBGMKind.FanFare);
            Assert.Equal("番外編", SoundOutput.Music);
            SoundManager.ResumeBGM();
            Assert.Equal("FanFare", SoundOutput.Music);

            // 効果音は PlayedLater の受け手が鳴らす
            Action later = null;
            Action<Action> handler = a => later = a;
            // PlayedLater is a static event, so the finally block unsubscribes to keep this
            // handler from catching effects in other tests.
            SoundManager.PlayedLater += handler;
            try
            {
                SoundManager.PlayEffect(SoundEffectKind.SystemButton);
                Assert.DoesNotContain("SystemButton", SoundOutput.Effects);
                later();
                Assert.Equal("SystemButton", SoundOutput.Effects[SoundOutput.Effects.Count - 1]);
            }
            finally
            {
                SoundManager.PlayedLater -= handler;
            }
        }
    }
}

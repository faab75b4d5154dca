/*
 * Tests for the background music and button click sounds. Each test starts a fresh world with
 * TestWorld, moves time forward with Host.Run and checks which named AudioSource objects play,
 * with their playback time and volume. The first test passes the save folder from its first start
 * to a second start, so that start runs with dark mode switched on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SoundMngTests
    {
        static AudioSource Track(string name)
        {
            // Finds a track by its object name under GlobalMng, whether or not it is playing.
            return GameObject.Find("GlobalMng/" + name).GetComponent<AudioSource>();
        }

        static AudioSource MainPlaying()
        {
            // Single throws unless exactly one MainBGM source is playing, so each call also checks
            // that main tracks never overlap.
            return TestWorld.Playing().Single(a => a.name.StartsWith("MainBGM"));
        }

        [Fact]
        public void MainTracksChainAndTheDarkTrackPlaysAloneInDarkMode()
        {
            // With 2-second tracks, the first main track is past 0.5s after 1s. At 2.5s it has
            // ended and the next one is less than 1s in.
            string save = TestWorld.Start(trackSeconds: 2f);
            Host.Run(1f);
            Assert.True(MainPlaying().time > 0.5f);
            Host.Run(1.5f);
            Assert.True(MainPlaying().time < 1f);

            Mng.Instance.SetDarkestEnable(true);
            TestWorld.Start(savePath: save, trackSeconds: 2f);
            Host.Run(1f);
            Assert.Equal(new[] { "DarkestBGM" }, TestWorld.Playing().Select(a => a.name));
            Host.Run(3f);
            // By 4s the 2-second dark track has ended and nothing follows it.
            Assert.Empty(TestWorld.Playing());
        }

        [Fact]
        public void MusicOffFadesAndPausesAndOnGoesOnFromThere()
        {
            TestWorld.Start();
            Host.Run(1f);
            AudioSource track = MainPlaying();
            // SetBGM_Enable toggles music; 0.1s later the track is partway through its fade out.
            TestWorld.Run("call SoundMng.SetBGM_Enable", "wait 0.1");
            Assert.True(track.isPlaying && track.volume > 0f && track.volume < 1f);
            Host.Run(0.2f);
            float pausedAt = track.time;
            Assert.False(track.isPlaying);
            Host.Run(1f);
            Assert.Empty(TestWorld.Playing());
            // An unchanged time shows the track was paused, not stopped.
            Assert.Equal(pausedAt, track.time);

            TestWorld.Run("call SoundMng.SetBGM_Enable");
            Assert.True(track.isPlaying);
            // Turning music back on resumes close to the paused position.
            Assert.True(track.time - pausedAt < 0.05f);
            Host.Run(0.3f);
            Assert.Equal(1f, track.volume);
        }

        [Fact]
        public void DarkTrackFadesInAndResetBringsAMainTrackBack()
        {
            TestWorld.Start(trackSeconds: 3f);
            Host.Run(1f);
            AudioSource main = MainPlaying();
            SoundMng.Instance.InvokeDarkestBGM();
            // One second after InvokeDarkestBGM the main track is still audible and the dark track
            // has not started; it has started by 1.6s.
            Host.Run(1f);
            Assert.True(main.volume > 0f);
            Assert.False(Track("DarkestBGM").isPlaying);
            Host.Run(0.6f);
            Assert.True(Track("DarkestBGM").isPlaying);
            // The main chain stopped when the dark track took over: no main track follows its end.
            Host.Run(3.5f);
            Assert.Empty(TestWorld.Playing());

            SoundMng.Instance.ResetDarkestBGM();
            // 1.6s after the reset the dark track is silent, and by 2.2s a main track plays at
            // full volume from near its start.
            Host.Run(1.6f);
            Assert.Equal(0f, Track("DarkestBGM").volume);
            Host.Run(0.6f);
            Assert.True(MainPlaying().volume == 1f && MainPlaying().time < 0.5f);
            // A second dark track after the reset is heard again, not left at the reset's volume 0.
            SoundMng.Instance.InvokeDarkestBGM();
            Host.Run(2f);
            Assert.Equal(1f, Track("DarkestBGM").volume);
        }

        [Fact]
        public void ButtonsClickOnlyWhileSoundEffectsAreOn()
        {
            TestWorld.Start();
            TestWorld.Run("call Mng.LoadLevel 2", "wait 3", "click TutorialBtn");
            AudioSource click = GameObject.Find("Canvas/TutorialBtn").GetComponent<AudioSource>();
            Assert.True(click.isPlaying);
            Assert.Equal(1f, click.transform.localScale.x);

            // With sound effects toggled off, the same button click plays no sound.
            TestWorld.Run("wait 0.5", "call SoundMng.SetSFX_Enable", "click TutorialBtn");
            Assert.False(SoundMng.SFX_Enable);
            Assert.False(click.isPlaying);
        }
    }
}

/*
 * Checks the sound service through kernel commands: level and event music layers, mixer volume
 * fades, UI sound effects and the snapshot that follows UI depth. Each test finds the
 * GameSoundService, takes its AudioSource components by index, drives time with EngineLoop, and
 * reads back the clip, the mixer and the last snapshot transition. Every set or clear of music is
 * followed by a RefreshMusicCommand.
 */
using UnityEngine;
using UnityEngine.Audio;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class SoundTests
    {
        /// <summary>
        /// Boots and runs one frame so the service exists, without starting a level as StartNewGame
        /// does.
        /// </summary>
        private static GameSoundService BootSound()
        {
            Program.Boot(null);
            EngineLoop.Step();
            return Object.FindObjectOfType<GameSoundService>();
        }

        [Fact]
        public void LevelStartPlaysTheLevelBgmAndTheEventLayerOverridesItUntilCleared()
        {
            TestKit.StartNewGame();
            var sound = Object.FindObjectOfType<GameSoundService>();
            // The tests rely on component order: index 0 is the BGM source.
            var bgm = sound.GetComponents<AudioSource>()[0];
            EngineLoop.RunFor(1.1f);
            Assert.True(sound.setMusicEnd);
            Assert.Equal("Mansion", bgm.clip.name);
            Assert.True(bgm.isPlaying);

            TestKit.Publish(new SetMusicCommand { SoundLayer = SoundLayer.Event, PlayPoint = "Event_Tension" });
            // The test expects the mute snapshot to be reached over the second argument (3 s), and
            // then, once the clip switches, the default snapshot over the first argument (2 s).
            TestKit.Publish(new RefreshMusicCommand(2f, 3f));
            Assert.Same(sound.snapshotMute, AudioMixerSnapshot.lastTransitioned);
            Assert.Equal(3f, AudioMixerSnapshot.lastTimeToReach);
            // At 2.9 s the old clip still plays; 0.2 s more reaches 3.1 s, past the 3 s mark, and
            // the event clip is in.
            EngineLoop.RunFor(2.9f);
            Assert.Equal("Mansion", bgm.clip.name);
            EngineLoop.RunFor(0.2f);
            Assert.Equal("Tension", bgm.clip.name);
            Assert.Same(sound.snapshotDefault, AudioMixerSnapshot.lastTransitioned);
            Assert.Equal(2f, AudioMixerSnapshot.lastTimeToReach);
            Assert.Equal("Event_Tension", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedEventMusicPlayPoint").AsString);

            TestKit.Publish(new ClearMusicCommand { SoundLayer = SoundLayer.Event });
            TestKit.Publish(new RefreshMusicCommand(1f, 1.5f));
            EngineLoop.RunUntil(() => sound.setMusicEnd, 5f);
            Assert.Equal("Mansion", bgm.clip.name);
            Assert.True(bgm.isPlaying);
        }

        [Fact]
        public void LevelMusicTakesItsAlternatePlayPointWhenTheConditionHoldsAndUnknownPlayPointsAreIgnored()
        {
            var starts = TestKit.StartNewGame();
            var sound = Object.FindObjectOfType<GameSoundService>();
            var bgm = sound.GetComponents<AudioSource>()[0];
            // With Quest_1 a success, the mansion's music is expected to take its alternate play
            // point, so the clip is Tension instead of Mansion.
            PixelCrushers.DialogueSystem.DialogueLua.SetQuestField("Quest_1", "State", "success");

            // Enters the level again; the count of 2 waits for this second level start after the
            // new game's first.
            PixelCrushers.DialogueSystem.DialogueManager.PlaySequence("ChangeLevel(UttersonsMansion)");
            TestKit.RunUntilLevelStarted(starts, 2);
            EngineLoop.RunFor(1.1f);
            Assert.Equal("Tension", bgm.clip.name);

            // An unknown play point leaves the current clip playing.
            TestKit.Publish(new SetMusicCommand { SoundLayer = SoundLayer.Event, PlayPoint = "NoSuchPlayPoint" });
            TestKit.Publish(new RefreshMusicCommand());
            EngineLoop.RunFor(3f);
            Assert.Equal("Tension", bgm.clip.name);
            Assert.True(bgm.isPlaying);
        }

        [Fact]
        public void VolumeMovesOverItsDurationAndClearAllMusicStopsTheBgm()
        {
            var sound = BootSound();
            var bgm = sound.GetComponents<AudioSource>()[0];
            TestKit.Publish(new SetMusicCommand { SoundLayer = SoundLayer.Menu, PlayPoint = "Event_Tension" });
            TestKit.Publish(new RefreshMusicCommand());
            EngineLoop.RunUntil(() => sound.setMusicEnd, 5f);
            Assert.True(bgm.isPlaying);

            // A 1 s fade is still running right after it is published and ends at -80 in the
            // mixer.
            TestKit.Publish(new SetVolumeCommand { ChannelName = "BGMVolume", Volume = 0f, Duration = 1f });
            Assert.False(sound.setVolumeEnd);
            EngineLoop.RunUntil(() => sound.setVolumeEnd, 2f);
            sound.mixer.GetFloat("BGMVolume", out var volume);
            Assert.Equal(-80f, volume, 3);
            // A duration of 0 applies at once, with no frames run, and a volume of 10 reads back
            // as 0.
            TestKit.Publish(new SetVolumeCommand { ChannelName = "BGMVolume", Volume = 10f, Duration = 0f });
            sound.mixer.GetFloat("BGMVolume", out volume);
            Assert.Equal(0f, volume, 3);

            TestKit.Publish(new ClearAllMusicCommand());
            TestKit.Publish(new RefreshMusicCommand());
            EngineLoop.RunUntil(() => sound.setMusicEnd, 5f);
            Assert.False(bgm.isPlaying);
        }

        [Fact]
        public void UiEffectSoundPlaysItsClipAndUiDepthSwitchesTheSnapshot()
        {
            var sound = BootSound();
            var uiSfx = sound.GetComponents<AudioSource>()[3];

            TestKit.Publish(new PlayUIEffectSoundCommand { SoundName = "Coins_01" });
            Assert.Equal("Coins_01", Assert.Single(uiSfx.oneShots).name);

            // UI depth is counted: after two pushes, one pop keeps the on-UI snapshot, and only
            // the second pop restores the default.
            TestKit.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, null));
            Assert.Same(sound.snapshotOnUI, AudioMixerSnapshot.lastTransitioned);
            TestKit.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, null));
            TestKit.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
            Assert.Same(sound.snapshotOnUI, AudioMixerSnapshot.lastTransitioned);
            TestKit.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
            Assert.Same(sound.snapshotDefault, AudioMixerSnapshot.lastTransitioned);
        }
    }
}

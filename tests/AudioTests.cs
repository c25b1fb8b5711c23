/*
 * Drives the player through scripted commands and checks the printed log for the order of sound
 * pool, media player and audio source events. It covers the audio demo scenes, the game's own
 * audio player, the music object and the volume stream setting. Each test starts with Play.Run,
 * which clears PlayerPrefs. Most check order with Play.InOrder, which searches only forward from
 * the end of the previous match, so a text repeated in its list must appear again later in the
 * log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void NativeAudioDemoPlaysTheClipsInTurnAndRestartsOnATap()
    {
        // Unity Audio plays through an AudioSource, then Native Audio starts the numbered clips.
        // The 5.2 s wait lets the second clip start before the second tap restarts the run.
        string printed = Play.Run("ana", "click Unity Audio\nclick Native Audio\nwait 5.2\nclick Native Audio");
        Assert.Contains("[AudioSource] play ANADemo", printed);
        Assert.Equal(21, Play.Count(printed, "[SoundPool] load GIU Music/"));
        // The stream id of the first clip is read back so the later stop can be matched to that
        // exact stream.
        string first = Regex.Match(printed, @"-01\.wav as stream (\d+)").Groups[1].Value;
        Play.InOrder(printed, "stop stream " + first, "-02.wav as stream", "-01.wav as stream");
        // The tap starts again from the first clip, so the third clip is never played.
        Assert.DoesNotContain("-03.wav as stream", printed);
    }

    [Fact]
    public void MusicDemoButtonsDriveTheMusicAndItSurvivesTheSceneChange()
    {
        string printed = Play.Run("anm", "click Load\nclick Play\nwait 1\nclick Pause\nclick Stop\nscreen\nclick Scene Change\nwait 0.1");
        Play.InOrder(printed, "[MediaPlayer] load ", "_Music2.wav", "[MediaPlayer] play ", "_Music2.wav from 0 ms",
            "[MediaPlayer] pause at 1020 ms");
        // After stop, the log holds one number on its own line, integer or decimal, before the
        // scene change message.
        Assert.Matches(@"\[MediaPlayer\] stop\n\d+(\.\d+)?\n\[Scene Change\]", printed);
        // Both the demo and the AndroidNativeMusic object are still found after the scene change.
        Assert.NotNull(Object.FindObjectOfType<ANADemo>());
        Assert.NotNull(GameObject.Find("AndroidNativeMusic").GetComponent<AndroidNativeMusic>());
    }

    [Fact]
    public void MusicFollowsTheAppAndAnswersTheGamesCalls()
    {
        // After 2 s of playback the position call answers 2000. Losing focus and pausing the app
        // each pause at the current position, and regaining focus or unpausing resumes from it.
        // Quitting pauses at the sought 500 ms before releasing.
        string printed = Play.Run("anm", "click Load\nclick Play\nwait 2\ncall AndroidNativeMusic GetCurrentPosition\nfocus false\nfocus true\n"
            + "pause true\npause false\ncall AndroidNativeMusic SeekTo 500\ncall AndroidNativeMusic IsPlaying\ncall AndroidNativeMusic Create\nquit");
        Play.InOrder(printed, "=> 2000", "pause at 2000 ms", "_Music2.wav from 2000 ms", "pause at", "_Music2.wav from",
            "seek to 500 ms", "=> True", "[MediaPlayer] create", "[Application] quit", "[MediaPlayer] pause at 500 ms", "[MediaPlayer] release");
        // IsPlaying is false once quitting has released the player.
        Assert.False(AndroidNativeMusic.IsPlaying());
    }

    [Fact]
    public void AwesomePlayerWarningShowsThePanelOnAPhoneAndTheAlertOnATv()
    {
        // On a phone the check shows the panel. With --tv it shows an alert instead, whose Go to
        // Settings button opens the developer options; the explicit open call then opens them a
        // second time.
        Play.Run("menu --awesome", "call AndroidNativeMusic CheckUseAwesomePlayer");
        Assert.True(UnityMessagePanelController.Instance.checkUseAwesomePanel.gameObject.activeSelf);
        string printed = Play.Run("menu --tv --awesome", "call AndroidNativeMusic CheckUseAwesomePlayer\ncall EtceteraAndroidManager alertButtonClicked \"Go to Settings\"\n"
            + "call AndroidNativeMusic OpenSettingsIfUseAwesomePlayer");
        Play.InOrder(printed, "[Alert] Loading may be slow", "[MediaPlayer] open Developer options", "[MediaPlayer] open Developer options");
        Assert.False(UnityMessagePanelController.Instance.checkUseAwesomePanel.gameObject.activeSelf);
    }

    [Fact]
    public void AwesomePlayerWarningComesOnTheFirstAndEveryFifthCheckAndTheCountWrapsAfter100()
    {
        Play.Run("menu --tv --awesome", "");
        // Six checks on a fresh count give exactly two alerts.
        string printed = Play.Capture(() => { for (int i = 0; i < 6; i++) AndroidNativeMusic.CheckUseAwesomePlayer(); });
        Assert.Equal(2, Play.Count(printed, "[Alert]"));
        // From a stored count of 100, two checks give two alerts and leave the count at 2, so the
        // count starts again after 100.
        PlayerPrefs.SetInt("UseAwesomePlayer", 100);
        printed = Play.Capture(() => { AndroidNativeMusic.CheckUseAwesomePlayer(); AndroidNativeMusic.CheckUseAwesomePlayer(); });
        Assert.Equal(2, Play.Count(printed, "[Alert]"));
        Assert.Equal(2, PlayerPrefs.GetInt("UseAwesomePlayer"));
        // Without --awesome the check prints nothing at all.
        Play.Run("menu", "");
        Assert.Equal("", Play.Capture(AndroidNativeMusic.CheckUseAwesomePlayer));
    }

    [Fact]
    public void ClipNamePlayerLoadsANameOnceAndStopsAndPausesItsNewestStream()
    {
        // Loading Hit again with an .ogg extension loads nothing new. The two plays give two
        // streams, and Stop and Pause act only on the later one.
        string printed = Play.Run("anm", "call AndroidNativeAudioPlayer Initialize\ncall AndroidNativeAudioPlayer Load Hit\ncall AndroidNativeAudioPlayer Load Hit .ogg\n"
            + "call AndroidNativeAudioPlayer Play Hit\ncall AndroidNativeAudioPlayer Play Hit\ncall AndroidNativeAudioPlayer Stop Hit\n"
            + "call AndroidNativeAudioPlayer Pause Hit\ncall AndroidNativeAudioPlayer UnLoadAll");
        Assert.Equal(1, Play.Count(printed, "load Hit"));
        // Last() picks the id of the second play, which is the newest stream.
        string newest = Regex.Matches(printed, @"play Hit\.wav as stream (\d+)").Last().Groups[1].Value;
        Play.InOrder(printed, "stop stream " + newest, "pause stream " + newest, "unload sound", "release pool");
        Assert.Equal(1, Play.Count(printed, "stop stream"));
    }

    [Fact]
    public void ClipNamePlayerIgnoresUnknownAndNeverPlayedClips()
    {
        // Stopping a loaded but never played clip sends no stop. Playing an unknown name reaches
        // the pool with sound id 0, which it rejects. Stopping or pausing an unknown name sends
        // nothing.
        string printed = Play.Run("anm", "call AndroidNativeAudioPlayer Initialize\ncall AndroidNativeAudioPlayer Load Hit\ncall AndroidNativeAudioPlayer Stop Hit\n"
            + "call AndroidNativeAudioPlayer Pause Nothing\ncall AndroidNativeAudioPlayer Play Nothing\ncall AndroidNativeAudioPlayer Stop Nothing");
        Assert.Contains("[SoundPool] play: no sound 0", printed);
        Assert.DoesNotContain("stop stream", printed);
        Assert.DoesNotContain("pause stream", printed);
    }

    [Fact]
    public void GameAudioLoadsTheCharactersSoundsPlaysAndFollowsTheApp()
    {
        // PlayScheduled loads the music a second time, which is why that load appears twice in the
        // log.
        string printed = Play.Run("menu", "call GIUAudioPlayer Play UpA2\ncall GIUAudioPlayer Play Music false\ncall GIUAudioPlayer Pause Music false\n"
            + "call GIUAudioPlayer Play Music false\ncall GIUAudioPlayer PlayScheduled 0.5 Music\nwait 0.6\ncall GIUAudioPlayer Stop UpA2\n"
            + "call GIUAudioPlayer Stop Music false true\npause true\npause false\nquit");
        // After the stop with its last flag set, the pool is released twice. Resuming the app
        // plays the music from 0 ms and loads the sounds again, and quitting then releases both
        // players.
        Play.InOrder(printed, "load UpA1.wav", "load UpA3.wav", "load Scratch1.wav", "load Scratch2.wav", "play UpA2.wav", "[MediaPlayer] load Music.wav",
            "[MediaPlayer] play Music.wav", "[MediaPlayer] pause", "[MediaPlayer] play Music.wav", "[MediaPlayer] load Music.wav", "[SoundPool] stop stream",
            "[MediaPlayer] stop", "[SoundPool] release pool", "[SoundPool] release pool", "[MediaPlayer] play Music.wav from 0 ms", "load UpA1.wav",
            "[MediaPlayer] release", "[SoundPool] release pool");
        Assert.Equal(2, Play.Count(printed, "[MediaPlayer] load Music.wav"));
        Assert.DoesNotContain("UpB", printed);
        Play.Run("menu", "");
        // With its clip removed, UpB1 never reaches the sound pool.
        EngineLoop.FindAny("UpB1").GetComponent<AudioSource>().clip = null;
        printed = Play.Do("call GIUAudioPlayer Play UpB1\ncall GIUAudioPlayer Play Music false\ncall GIUAudioPlayer Pause Music false\npause true\npause false");
        Assert.DoesNotContain("[SoundPool] play", printed);
        // After Pause, pausing and resuming the app does not restart the music, so only the first
        // play is logged.
        Assert.Equal(1, Play.Count(printed, "[MediaPlayer] play"));
    }

    [Fact]
    public void GameAudioLoadsAZodiacCharactersPitchSoundAndPlaysNoSoundWhenSoundIsOff()
    {
        // The prefs are set inside Capture and the player is started directly, because Play.Run
        // clears PlayerPrefs before it starts.
        PlayerPrefs.DeleteAll();
        string printed = Play.Capture(() =>
        {
            PlayerPrefs.SetInt("UsedCharacter", 23);
            PlayerPrefs.SetInt("SoundEnabled", 0);
            Player.Run(new[] { "menu" }, new System.IO.StringReader("call GIUAudioPlayer Play UpA1\ncall GIUAudioPlayer Play Music false\npause true\npause false"));
        });
        // Character 23 loads a zodiac sound in place of the A sounds. With sound off, no music is
        // loaded or played.
        Assert.Contains("load ZodiacUp4.wav", printed);
        Assert.DoesNotContain("UpA1", printed);
        Assert.DoesNotContain("Scratch", printed);
        Assert.DoesNotContain("[MediaPlayer] load", printed);
        Assert.DoesNotContain("[MediaPlayer] play", printed);
    }

    [Fact]
    public void TutorialMusicSeeksOnlyWhenBallAndMusicDriftOverTwo()
    {
        // The first tutorial play does not seek. Once the ball is moved to x 10, the second play
        // finds ball and music out of step and seeks to 2950 ms.
        string printed = Play.Run("menu", "call GIUAudioPlayer Play Music false true\ncall Ball set_position 10,0,0\ncall GIUAudioPlayer Play Music false true");
        Assert.Equal(1, Play.Count(printed, "seek to"));
        Assert.Contains("[MediaPlayer] seek to 2950 ms", printed);
    }

    [Fact]
    public void VolumeKeysControlTheMusicStreamOrTheDefaultOne()
    {
        // StreamMusic and Default print these two stream values in this order; the second is
        // int.MinValue.
        string printed = Play.Run("anm", "call AndroidVolumeControls SetVolumeControlStream StreamMusic\ncall AndroidVolumeControls SetVolumeControlStream Default");
        Play.InOrder(printed, "[Activity] volume keys control stream 3", "[Activity] volume keys control stream -2147483648");
    }
}

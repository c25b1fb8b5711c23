/*
 * Runs the recorder test screen and the scenes that carry the recording hooks. Each test then
 * checks the log, the file written for each successful recording, the capture camera or the record
 * SDK's frame counters. A recording's file path is read from its success line, and the file's
 * later lines echo the frame count and the settings.
 */
using System.IO;
using System.Text.RegularExpressions;
using com.galvoto.recordsdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WeRecTests
{
    [Fact]
    public void TestScreenStartsAndStopsTheRecorderAndHearsSuccessOrFailure()
    {
        // A second stop with nothing recording reports failure. The state button prints that the
        // plugin started, then False.
        string printed = Play.Run("werec", "click start record\nwait 0.5\nclick stop record\nclick stop record\nclick record state");
        Play.InOrder(printed, "werec: -------------set listener.-------------- Gui (GameObject)", "Gui onStartRecording", "Gui onStopRecording",
            "Gui onSuccessRecording", "Gui onStopRecording", "[WeRecHelper] stop: nothing was recording", "Gui onFailedRecording",
            "[WeRecHelper] plugin started", "werec: -------------- False ------------");
        string path = Regex.Match(printed, "Gui onSuccessRecording ------------(.+)").Groups[1].Value;
        // The second line of the recorded file counts frames; 0.5 s of recording must give between
        // 25 and 99.
        Assert.Matches("^frames (2[5-9]|[3-9][0-9])$", File.ReadAllLines(path)[1]);
    }

    [Fact]
    public void RecorderSettingsReachTheHelperAndAListenerSetDirectlyHearsTheRecording()
    {
        // Each setting reaches the helper and is written into the file from its third line on.
        // Uploading without a path names a path starting with /, while a missing file is refused.
        string printed = Play.Run("werec", "call WeRec_Android_Recorder setProperty quality high\ncall WeRec_Android_Recorder isSupport\n"
            + "call WeRec_Android_Recorder setVideoProperty 24 2000000\ncall WeRec_Android_Recorder setMaxRecDuration 60000\n"
            + "call WeRec_Android_Recorder setWerecRecordListener Gui\ncall WeRec_Android_Recorder startRecording\nwait 0.2\n"
            + "call WeRec_Android_Recorder stopRecording\ncall WeRec_Android_Recorder uploadVideoFile\ncall WeRec_Android_Recorder uploadVideoFile /nowhere.rec");
        Play.InOrder(printed, "property quality = high", "=> 1", "video 24 fps, 2000000 bit/s", "max duration 60000", "Gui onStartRecording",
            "Gui onSuccessRecording", "[WeRecHelper] upload /", "[WeRecHelper] upload: no video at '/nowhere.rec'");
        string path = Regex.Match(printed, "Gui onSuccessRecording ------------(.+)").Groups[1].Value;
        Assert.Equal(new[] { "fps 24", "bit rate 2000000", "max duration 60000", "quality high" }, File.ReadAllLines(path)[2..]);
        // SDK level 19 makes isSupport answer 0. The value is restored to 28 in finally because it
        // is static and the next test expects 28 from getSDKVersion.
        android.os.Build.VERSION.SDK_INT = 19;
        try
        {
            Assert.Contains("=> 0", Play.Do("call WeRec_Android_Recorder isSupport"));
        }
        finally
        {
            android.os.Build.VERSION.SDK_INT = 28;
        }
    }

    [Fact]
    public void FrameHooksMakeOneCaptureCameraBracketEveryFrameAndFollowTheApp()
    {
        // The counters are static across runs, so only the increase during this run is checked.
        long begun = GalvotoRecordSDK.begun, frames = GalvotoRecordSDK.frames;
        // Loading werec again must not add a second capture camera.
        string printed = Play.Run("werec", "scene werec\nwait 0.2\nfocus false\npause true\npause false\ncall WeRec_Android_Bind ShowView\n"
            + "call WeRec_Android_Bind getSDKVersion\ncall WeRec_Android_Bind SetWeRecRenderCameraEnabled false\nquit");
        Assert.Equal(1, Play.Count(printed, "WeRecCaptureCamera Render init success"));
        Camera capture = EngineLoop.FindAny("WeRecCaptureCamera").GetComponent<Camera>();
        // The capture camera has depth float.MinValue, clears nothing and culls every layer.
        // Switching render off leaves it inactive.
        Assert.Equal((float.MinValue, CameraClearFlags.Nothing, 0), (capture.depth, capture.clearFlags, capture.cullingMask));
        Assert.False(capture.gameObject.activeSelf);
        Assert.True(GalvotoRecordSDK.begun - begun >= 11 && GalvotoRecordSDK.frames - frames >= 11);
        Play.InOrder(printed, "[GalvotoRecordSDK] init 1920x1080", "[WeRecFloatView] init for game 10001, float button shown", "[WeRecFloatView] resume",
            "[WeRecFloatView] stop", "[WeRecFloatView] pause", "[WeRecFloatView] resume", "[Activity] run on the UI thread", "[WeRecFloatView] instance",
            "=> 28", "werec: called Set WeRecCameraEnabled. False", "[WeRecFloatView] destroy");
    }

    [Fact]
    public void FrameHooksSwitchedOffDisableThemselves()
    {
        // Registers a scene whose only camera has recording switched off.
        SceneManager.AddScene("werec-off", () => new GameObject("Main Camera", typeof(Camera)).AddComponent<WeRec_Android_Bind>().enableRecording = false);
        Play.Run("werec-off", "wait 0.1");
        // The hook disables itself and never makes a capture camera.
        Assert.False(EngineLoop.FindAny("Main Camera").GetComponent<WeRec_Android_Bind>().enabled);
        Assert.Null(EngineLoop.FindAny("WeRecCaptureCamera"));
    }

    [Fact]
    public void CustomisedHooksBracketFramesSendTheScreenToTheFloatViewAndOnlyLogAppEvents()
    {
        long frames = GalvotoRecordSDK.frames;
        // The customised scene still brackets frames and sends the screen size, but only logs
        // focus, pause and quit, with no float view init or stop.
        string printed = Play.Run("werec-custom", "wait 0.2\nfocus false\npause true\nquit");
        Assert.True(GalvotoRecordSDK.frames - frames >= 10);
        Play.InOrder(printed, "[WeRecFloatView] screen 1920x1080", "werec: called with OnApplicationFocus. False", "werec: called with OnApplicationPause. True",
            "werec: called with OnApplicationQuit.");
        Assert.DoesNotContain("[WeRecFloatView] init", printed);
        Assert.DoesNotContain("[WeRecFloatView] stop", printed);
    }
}

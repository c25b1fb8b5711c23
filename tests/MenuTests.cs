/*
 * Checks the TV menu selector, the input controller, the message panels and small behaviours of
 * the menu scene. Each test runs commands, then reads object state through the helpers below or
 * the printed log. Runs started with --tv use remote-style navigation, and plain menu runs serve
 * as the phone case. Each test begins with Play.Run and continues in the same scene with Play.Do,
 * so objects such as the input controller instance carry across those calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// FindAny also returns inactive objects, which Shown relies on to report false.
    /// </summary>
    static AndroidTVSelector Menu()
    {
        return EngineLoop.FindAny("Menu").GetComponent<AndroidTVSelector>();
    }

    /// <summary>
    /// Name of the item the menu selector currently has selected.
    /// </summary>
    static string Selected()
    {
        return Menu().GetSelectedItem().name;
    }

    static bool Shown(string name)
    {
        return EngineLoop.FindAny(name).activeSelf;
    }

    [Fact]
    public void RemoteKeysAndTvAxesFireTheVerticalEventAndTheTvDropsTheMoreGamesPanels()
    {
        // The counter is attached again after the second Run, so it hooks the controller of that
        // run.
        int events = 0;
        Play.Run("menu --tv", "");
        // TV runs drop both More Games objects, while the phone run keeps the loader.
        Assert.Null(EngineLoop.FindAny("MoreGamePanelLoader"));
        Assert.Null(EngineLoop.FindAny("MoreGamesPanelController"));
        GIUInputController.Instance.VerticalInputEvent = () => events++;
        Play.Do("wait 0.1\nkey UpArrow\nkey DownArrow\naxis Vertical -1\nwait 0.1");
        // The up key, the down key and the held axis each fire once, giving 3.
        Assert.Equal(3, events);
        Play.Do("wait 0.2\naxis Vertical 0\nwait 0.1");
        // With the axis held for 0.3 s in all, past a quarter second, a fourth event fires.
        Assert.Equal(4, events);
        Play.Run("menu", "");
        Assert.NotNull(EngineLoop.FindAny("MoreGamePanelLoader"));
        GIUInputController.Instance.VerticalInputEvent = () => events++;
        // In the phone menu, a held axis followed by a key adds only one event, taking the count
        // from 4 to 5.
        Play.Do("wait 0.1\naxis Vertical 1\nwait 0.3\naxis Vertical 0\nkey UpArrow");
        Assert.Equal(5, events);
    }

    [Fact]
    public void AnAxisIsHeldPerChannelUntilItIsReleasedOrAQuarterSecondPasses()
    {
        var right = GIUInputController.ButtunType.Right;
        Play.Run("menu --tv", "axis Horizontal 1");
        GIUInputController input = GIUInputController.Instance;
        // A channel reports a press once, then false until it is reset or a quarter second passes.
        // Each channel keeps its own state, and other buttons stay false.
        Assert.True(input.InputActive(right));
        Assert.False(input.InputActive(right));
        Assert.False(input.InputActive(GIUInputController.ButtunType.Left));
        Assert.False(input.InputActive(GIUInputController.ButtunType.Ok));
        Assert.True(input.InputActive(right, 1));
        // ResetInput makes channel 0 report the held axis again but leaves channel 1 consumed.
        input.ResetInput();
        Assert.True(input.InputActive(right));
        Assert.False(input.InputActive(right, 1));
        // 0.35 s is past the quarter second, so channel 1 reports the still-held axis again.
        Play.Do("wait 0.35");
        Assert.True(input.InputActive(right, 1));
        Play.Do("axis Horizontal 0");
        Assert.False(input.InputActive(right, 1));
        // Releasing the axis clears the hold, so a new push is reported at once.
        Play.Do("axis Horizontal 1");
        Assert.True(input.InputActive(right, 1));
        Play.Do("axis Horizontal 0");
    }

    [Fact]
    public void TvMenuMovesToTheSetOrNearestItemPressesItWithOkAndReselectsIt()
    {
        // Down then right moves through Review and Settings to Rate, and Return presses it, which
        // opens a link.
        string printed = Play.Run("menu --tv", "key DownArrow\nwait 1.1\nkey DownArrow\nwait 0.1\nkey RightArrow\nwait 0.1\nkey Return\nwait 0.1");
        Assert.Equal("Rate", Selected());
        Play.InOrder(printed, "[UIButton] Review state 0", "[UIButton] Settings state 0", "[UIButton] Rate state 1", "[Application] open");
        // Pressing clears the item's Selected flag, and it comes back within the 2.1 s wait.
        Assert.False(Menu().GetSelectedItem().Selected);
        Play.Do("wait 2.1");
        Assert.True(Menu().GetSelectedItem().Selected);
        // Outside TV mode the selector is disabled.
        Play.Run("menu", "");
        Assert.False(Menu().enabled);
    }

    [Fact]
    public void NearestSearchTakesTheClosestRowThenTheNearestItemOnThatSideAndIsDirectNullStaysPut()
    {
        // Left from the starting item selects Review. Down then up comes back to Review, and down
        // then left twice reaches ArrowLeft.
        Play.Run("menu --tv", "wait 1.1\nkey LeftArrow\nwait 0.1");
        Assert.Equal("Review", Selected());
        Play.Do("key DownArrow\nwait 0.1\nkey UpArrow\nwait 0.1");
        Assert.Equal("Review", Selected());
        Play.Do("key DownArrow\nwait 0.1\nkey LeftArrow\nwait 0.1\nkey LeftArrow\nwait 0.1");
        Assert.Equal("ArrowLeft", Selected());
        // With isDirectNull set, up from ArrowLeft leaves the selection where it is. Once it is
        // cleared, up searches for the nearest item above and finds Review.
        Menu().GetSelectedItem().nextButtons.isDirectNull = true;
        Play.Do("key UpArrow\nwait 0.1");
        Assert.Equal("ArrowLeft", Selected());
        Menu().GetSelectedItem().nextButtons.isDirectNull = false;
        Play.Do("key UpArrow\nwait 0.1");
        Assert.Equal("Review", Selected());
    }

    [Fact]
    public void SelectorPressesArrowsFirstGathersOtherRootsLeavesHiddenItemsAndAutoClicks()
    {
        // LoadOtherItems gathers items from the other panels, and the left press goes to the arrow
        // button, which the log shows pressed.
        string printed = Play.Run("menu --tv", "call Menu LoadOtherItems\nwait 2.1\nkey DownArrow\nwait 0.1\nkey RightArrow\nwait 0.1\nkey LeftArrow\nwait 0.1");
        Assert.Contains("[UIButton] ArrowLeft state 1", printed);
        Assert.Equal("Rate", Selected());
        // After 0.5 s with no key, the selection has moved on to Settings by itself.
        Play.Do("wait 0.5");
        Assert.Equal("Settings", Selected());
        Play.Do("key RightArrow\nwait 0.1");
        // Rate, once hidden, is skipped, so the selection goes to Back instead.
        EngineLoop.FindAny("Rate").SetActive(false);
        Play.Do("wait 0.6");
        Assert.Equal("Back", Selected());
        // Up then right reaches Tutorial, and selecting it shows the tutorial panel.
        Play.Do("key UpArrow\nwait 0.1\nkey RightArrow\nwait 0.1");
        Assert.Equal("Tutorial", Selected());
        Assert.True(Shown("TutorialPanel"));
    }

    [Fact]
    public void SelectedItemPulsesByTheCurveUntilAnimationStopsAndSetSelectMovesTheSelection()
    {
        // 0.52 s after the move to Exit its scale is 1.15, and once animation stops it stays
        // there.
        Play.Run("menu --tv", "wait 1.1\nkey RightArrow\nwait 0.52");
        Transform exit = EngineLoop.FindAny("Exit").transform;
        Assert.Equal(1.15f, exit.localScale.x, 2);
        Menu().StopAllAnimation();
        Play.Do("wait 0.3");
        Assert.Equal(1.15f, exit.localScale.x, 2);
        // SetSelect moves the selection straight to DontAsk and puts Exit's scale back to 1.
        Menu().SetSelect(EngineLoop.FindAny("DontAsk").GetComponent<AndroidTVSelectedItem>());
        Assert.Equal("DontAsk", Selected());
        Assert.Equal(1, exit.localScale.x);
    }

    [Fact]
    public void WhileAPanelShowsTheRootSelectorTakesInputAndTheOthersGiveItUp()
    {
        // The exit panel is not shown after 0.8 s but is after 1 s. While it shows, the menu gives
        // up input to the panel's own selector.
        Play.Run("menu --tv", "wait 1.1\ncall MessagePanels ShowExitGamePanel\nwait 0.8");
        Assert.False(Shown("ExitGameAndroidTVPanel"));
        Play.Do("wait 0.2");
        Assert.True(Shown("ExitGameAndroidTVPanel"));
        Assert.False(Menu().InputActive);
        Assert.True(EngineLoop.FindAny("ExitGameAndroidTVPanel").GetComponent<AndroidTVSelector>().InputActive);
        // Down and Return press the panel's ExitNo, not the menu's Review, which closes the panel
        // while the menu selection stays on Review.
        string printed = Play.Do("wait 1\nkey DownArrow\nwait 0.1\nkey Return\nwait 0.1");
        Assert.Equal("Review", Selected());
        Assert.Contains("[UIButton] ExitNo state 1", printed);
        Assert.DoesNotContain("[UIButton] Review state 1", printed);
        Assert.False(Shown("ExitGameAndroidTVPanel"));
    }

    [Fact]
    public void MessagePanelsShowCloseWithBackAndTheirButtonsAct()
    {
        // On a phone, showing the review panel hides the tutorial panel, and Escape closes the
        // current panel.
        string printed = Play.Run("menu", "call MessagePanels ShowTutorialPanel\ncall MessagePanels ShowAskForReviewPanel\nwait 0.1");
        Assert.False(Shown("TutorialPanel"));
        Assert.True(Shown("AskForReviewPanel"));
        Play.Do("key Escape\nwait 1\ncall MessagePanels ShowExitGamePanel\nwait 0.1");
        Assert.False(Shown("AskForReviewPanel"));
        Assert.True(Shown("ExitGamePanel"));
        // Settings opens the developer options and Rate opens the store page. A forced review
        // followed by Don't Ask Again stores Review_Panel 1 and hides the panel, and Exit quits.
        printed = Play.Do("key Escape\nwait 1\ncall MessagePanels ButtonGoToSettings\ncall MessagePanels ButtonRate\nwait 1\ncall MessagePanels ShowAskForReviewPanel true\n"
            + "call MessagePanels ButtonRateDontAskAgain\ncall MessagePanels ButtonExitGame");
        Assert.False(Shown("ExitGamePanel"));
        Play.InOrder(printed, "[MediaPlayer] open Developer options", "[Application] open https://play.google.com/store/apps/details?id=",
            "[Application] quit");
        Assert.False(Shown("AskForReviewPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Review_Panel"));
        // On TV the tutorial panel stays, and the review panel does not show even when forced.
        Play.Run("menu --tv", "call MessagePanels ShowTutorialPanel\ncall MessagePanels ShowAskForReviewPanel true");
        Assert.True(Shown("TutorialPanel"));
        Assert.False(Shown("AskForReviewPanel"));
    }

    [Fact]
    public void ReviewPanelWaitsMoreThanAnHourAfterTheLastShowingUnlessForced()
    {
        Play.Run("menu", "");
        // Stores the last showing 0, 1 and 2 hours back; only the 2-hour case shows the panel.
        foreach (int hoursAgo in new[] { 0, 1, 2 })
        {
            Play.Do("call MessagePanels HideAllPanel\nwait 1");
            PlayerPrefs.SetInt("Review_Panel_Year", DateTime.Now.Year);
            PlayerPrefs.SetInt("Review_Panel_Month", DateTime.Now.Month);
            PlayerPrefs.SetInt("Review_Panel_Day", DateTime.Now.Day);
            PlayerPrefs.SetInt("Review_Panel_Hour", DateTime.Now.Hour - hoursAgo);
            Play.Do("call MessagePanels ShowAskForReviewPanel");
            Assert.Equal(hoursAgo == 2, Shown("AskForReviewPanel"));
        }
        // Showing the panel stores the current hour.
        Assert.Equal(DateTime.Now.Hour, PlayerPrefs.GetInt("Review_Panel_Hour"));
        // Forcing shows the panel although it was shown this hour.
        Play.Do("call MessagePanels HideAllPanel\nwait 1\ncall MessagePanels ShowAskForReviewPanel true");
        Assert.True(Shown("AskForReviewPanel"));
    }

    [Fact]
    public void ExitPanelStaysShutWhileLockedAndOtherPanelsWaitForItToHide()
    {
        // Hiding with true locks the panel so a later show does nothing, and hiding without it
        // unlocks.
        Play.Run("menu", "call MessagePanels HideExitGamePanel true\nwait 1\ncall MessagePanels ShowExitGamePanel\nwait 0.1");
        Assert.False(Shown("ExitGamePanel"));
        Play.Do("call MessagePanels HideExitGamePanel\nwait 1\ncall MessagePanels ShowExitGamePanel\nwait 0.1");
        Assert.True(Shown("ExitGamePanel"));
        // While the exit panel is still hiding, another panel does not show; after 1 s it does.
        Play.Do("call MessagePanels HideExitGamePanel\ncall MessagePanels ShowCheckUseAwesomePanel");
        Assert.False(Shown("CheckUseAwesomePanel"));
        Play.Do("wait 1\ncall MessagePanels ShowCheckUseAwesomePanel");
        Assert.True(Shown("CheckUseAwesomePanel"));
    }

    [Fact]
    public void TapMovesTheCircleToTheTappedPointAndFadesItGreenOnAHitRedOnAMiss()
    {
        // A hit at the corner 1920,1080 moves the circle to x 8.889, which equals 5 × 1920 / 1080,
        // and to y 5 with z 0. After 0.1 s it is green with alpha near 0.75.
        Play.Run("menu", "call TapCircleController Tapped 1920,1080,5 true\nwait 0.1");
        GameObject circle = EngineLoop.FindAny("TapCircle");
        Assert.True(circle.activeSelf);
        Assert.Equal(8.889f, circle.transform.position.x, 3);
        Assert.Equal(5f, circle.transform.position.y, 3);
        Assert.Equal(0f, circle.transform.position.z);
        Color color = circle.GetComponent<PackedSprite>().color;
        Assert.Equal((0f, 1f, 0.75f), (color.r, color.g, (float)Math.Round(color.a, 2)));
        // A miss at the centre 960,540 puts x at 0, and 0.42 s later the colour is red with alpha
        // 0.
        Play.Do("call TapCircleController Tapped 960,540,0 false\nwait 0.42");
        color = circle.GetComponent<PackedSprite>().color;
        Assert.Equal((1f, 0f, 0f), (color.r, color.g, color.a));
        Assert.Equal(0f, circle.transform.position.x, 3);
    }

    [Fact]
    public void CameraFollowsTheBallTwoAheadAtAFixedHeightAndDepth()
    {
        // A ball at (5, 3, 1) gives the camera (7, 1.65, -13): x stays two ahead, while y and z do
        // not follow the ball.
        Play.Run("menu", "call Ball set_position 5,3,1\nwait 0.1");
        Vector3 camera = UnityEngine.Object.FindObjectOfType<CameraLogic>().transform.position;
        Assert.Equal((7f, 1.65f, -13f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void SpinnerShowsOneCharacterAtATimeTheNextEveryTwoFramesAndStopHidesAll()
    {
        // The sprite on show has local z -5. Each 0.04 s wait moves to the next of the three,
        // wrapping from the last back to the first.
        Play.Run("menu", "call CharacterSpinner StartSpinning");
        PackedSprite[] sprites = UnityEngine.Object.FindObjectOfType<CharacterSpinner>().characterSprites;
        foreach (int expected in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(new[] { expected }, Enumerable.Range(0, 3).Where(i => sprites[i].transform.localPosition.z == -5));
            Play.Do("wait 0.04");
        }
        // Stopping puts every sprite at z 5.
        Play.Do("call CharacterSpinner StopSpinning\nwait 0.1");
        Assert.All(sprites, s => Assert.Equal(5, s.transform.localPosition.z));
    }

    [Fact]
    public void TutorialButtonsBlinkOnceASecond()
    {
        // Shown at 0.9 s, hidden at 1.1 s and shown again at 2.1 s.
        Play.Run("menu", "wait 0.9");
        Assert.True(Shown("TutorialButtons"));
        Play.Do("wait 0.2");
        Assert.False(Shown("TutorialButtons"));
        Play.Do("wait 1");
        Assert.True(Shown("TutorialButtons"));
    }
}

// The game's scenes, each built as its scene file sets it up: objects, components and the fields
// the Inspector holds, before any Awake runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Set by the first Register call, so any later call returns before adding the five scenes
    /// again.
    /// </summary>
    static bool registered;

    /// <summary>
    /// Adds the scenes to the build, in build order: 0 anm, 1 ana, 2 menu, 3 werec, 4 werec-custom.
    /// </summary>
    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        // The demo component is added by the constructor, so this scene is one object with nothing
        // set on it.
        SceneManager.AddScene("anm", () => new GameObject("ANMDemo", typeof(ANMDemo)));
        // Sound makes an object named ANADemo with an AudioSource whose clip is also named
        // ANADemo, and the demo component is added to that same object, beside the source.
        SceneManager.AddScene("ana", () => Sound("ANADemo").gameObject.AddComponent<ANADemo>());
        SceneManager.AddScene("menu", Menu);
        // Both WeRec scenes have the same two objects and differ only in the component type placed
        // on the camera next to its Camera.
        SceneManager.AddScene("werec", () => WeRec(typeof(WeRec_Android_Bind)));
        SceneManager.AddScene("werec-custom", () => WeRec(typeof(WeRec_Android_Customize)));
    }

    static void WeRec(Type hooks)
    {
        new GameObject("Main Camera", typeof(Camera), hooks);
        new GameObject("Gui", typeof(WeRec_Android_Gui));
    }

    /// <summary>
    /// Objects are made so that each reference exists before it is assigned: the panels before the
    /// buttons that call them, and the ball before the camera that takes its transform.
    /// </summary>
    static void Menu()
    {
        var input = new GameObject("Input").AddComponent<GIUInputController>();
        input.androidTvAnimationCurve = new AnimationCurve(new Keyframe(-1, 0), new Keyframe(-0.5f, 0.15f), new Keyframe(0, 0));
        input.okButton = Keys(null, KeyCode.Return, KeyCode.JoystickButton0);
        input.backButton = Keys(null, KeyCode.Escape);
        input.rightButton = Keys("Horizontal", KeyCode.RightArrow);
        input.leftButton = Keys("Horizontal", KeyCode.LeftArrow);
        input.upButton = Keys("Vertical", KeyCode.UpArrow);
        input.downButton = Keys("Vertical", KeyCode.DownArrow);
        input.jumpButton = Keys(null, KeyCode.Space);
        new GameObject("MoreGamePanelLoader", typeof(ZalderexMoreGames.MoreGamePanelLoader));
        new GameObject("MoreGamesPanelController", typeof(ZalderexMoreGames.MoreGamesPanelController));

        // The controller's object gets a RectTransform, and each panel below is made as one of its
        // children.
        var panels = new GameObject("MessagePanels", typeof(RectTransform)).AddComponent<UnityMessagePanelController>();
        panels.tutorialPanel = Panel("TutorialPanel", panels.transform);
        panels.exitGamePanel = Panel("ExitGamePanel", panels.transform);
        panels.exitGameAndroidTVPanel = Panel("ExitGameAndroidTVPanel", panels.transform);
        panels.askForReviewPanel = Panel("AskForReviewPanel", panels.transform);
        panels.checkUseAwesomePanel = Panel("CheckUseAwesomePanel", panels.transform);
        // The Android TV exit panel has its own selector, marked root and notGuiLayer, with an
        // empty otherItemsRoot array rather than null.
        var exitSelector = panels.exitGameAndroidTVPanel.gameObject.AddComponent<AndroidTVSelector>();
        exitSelector.root = true;
        exitSelector.notGuiLayer = true;
        exitSelector.otherItemsRoot = new GameObject[0];
        exitSelector.items = new List<AndroidTVSelectedItem>
        {
            Item("ExitYes", exitSelector.transform, 0, -10, panels, "ButtonExitGame"),
            Item("ExitNo", exitSelector.transform, 1, -10, panels, "HideAllPanel")
        };
        // No, the second item, is selected first, so this panel opens on the choice that only
        // hides the panels.
        exitSelector.items[1].thisDefaultSelected = true;

        // Only this selector's object carries a GUILayer, whose input starts enabled; the exit
        // selector's object has none.
        var menu = new GameObject("Menu", typeof(GUILayer)).AddComponent<AndroidTVSelector>();
        // Items sit on a grid: the row at y 0 holds Review, Exit and Tutorial at x 0 to 2, and the
        // row at y -1 holds Settings, Rate and DontAsk between the arrows at x -1 and 3.
        menu.items = new List<AndroidTVSelectedItem>
        {
            Item("Review", menu.transform, 0, 0, panels, "ShowAskForReviewPanel"),
            Item("Exit", menu.transform, 1, 0, panels, "ShowExitGamePanel"),
            Item("Tutorial", menu.transform, 2, 0, panels, "ShowTutorialPanel"),
            Item("ArrowLeft", menu.transform, -1, -1, panels, "HideAllPanel"),
            Item("Settings", menu.transform, 0, -1, panels, "ButtonGoToSettings"),
            Item("Rate", menu.transform, 1, -1, panels, "ButtonRate"),
            Item("DontAsk", menu.transform, 2, -1, panels, "ButtonRateDontAskAgain"),
            Item("ArrowRight", menu.transform, 3, -1, panels, "HideAllPanel")
        };
        // Keyed by object name, which a component's name returns; a repeated name would make
        // ToDictionary throw, so the eight names must stay distinct.
        var item = menu.items.ToDictionary(i => i.name);
        item["Review"].thisDefaultSelected = true;
        item["Review"].nextButtons.Down = item["Settings"];
        // Tutorial is the only item with auto click on selection, and its selectedClick gets the
        // same ShowTutorialPanel listener as its buttonClick.
        item["Tutorial"].isSelectedAutoClick = true;
        item["Tutorial"].selectedClick.AddPersistentListener(panels, "ShowTutorialPanel");
        item["Rate"].nextButtons.LeftArrow = item["ArrowLeft"];
        item["Rate"].nextButtons.RightArrow = item["ArrowRight"];
        var extras = new GameObject("MenuExtras");
        // Back is not in menu.items; it lives under MenuExtras at (1, -2), and the selector
        // reaches it only through otherItemsRoot.
        Item("Back", extras.transform, 1, -2, panels, "HideAllPanel");
        menu.otherItemsRoot = new[] { extras };

        var guiCamera = new GameObject("GUICamera", typeof(Camera)).GetComponent<Camera>();
        // CGame and Gamelogic share the Game object because CGame's Awake takes the Gamelogic with
        // GetComponent on its own object.
        var game = new GameObject("Game", typeof(Gamelogic), typeof(CGame));
        game.GetComponent<CGame>().guiCamera = guiCamera;
        var logic = game.GetComponent<Gamelogic>();
        logic.ball = new GameObject("Ball");
        // Two up-sound packs of three sources each, UpA1 to UpA3 and UpB1 to UpB3;
        // currentUpSoundPack stays 0, the first pack.
        logic.upSounds = new[] { Sounds("UpA", 3), Sounds("UpB", 3) };
        logic.scratchSounds = new[] { Sounds("Scratch", 2) };
        // Twelve entries, ZodiacUp1 to ZodiacUp12; entry 0 goes with character id 20 and entry 11
        // with id 31.
        logic.zodiacUpPitchList = Enumerable.Range(1, 12).Select(i => new Gamelogic.ZodiacUpPitch { sound = Sound("ZodiacUp" + i) }).ToArray();
        // The music source is made for the scene, but no field keeps a reference to it.
        Sound("Music");
        new GameObject("GIUAudioPlayer").AddComponent<GIUAudioPlayer>().gameLogic = logic;

        // All three components come with the constructor, so the two GetComponent calls below find
        // the Animation and PackedSprite on the circle's own object.
        var circle = new GameObject("TapCircle", typeof(Animation), typeof(PackedSprite), typeof(TapCircle)).GetComponent<TapCircle>();
        circle.anim = circle.GetComponent<Animation>();
        circle.sprite = circle.GetComponent<PackedSprite>();
        new GameObject("TapCircleController").AddComponent<TapCircleController>().tapCircle = circle;

        var spinner = new GameObject("CharacterSpinner").AddComponent<CharacterSpinner>();
        // Children Character1 to Character3, one PackedSprite each, give the spinner its sprites
        // in that order.
        spinner.characterSprites = Enumerable.Range(1, 3).Select(i => Child("Character" + i, spinner.transform, typeof(PackedSprite)).GetComponent<PackedSprite>()).ToArray();

        new GameObject("Main Camera", typeof(Camera), typeof(CameraLogic)).GetComponent<CameraLogic>().ball = logic.ball.transform;
        // The tutorial buttons panel gets a null parent, so it is a root object outside
        // MessagePanels.
        new GameObject("TutorialInfo").AddComponent<ToturialInfoController>().activeButtons = Panel("TutorialButtons", null);
    }

    /// <summary>
    /// A null axis gives an empty list rather than null; for example Keys("Horizontal",
    /// KeyCode.RightArrow) gives key codes [RightArrow] and axis names ["Horizontal"].
    /// </summary>
    static InputKeyCode Keys(string axis, params KeyCode[] keys)
    {
        return new InputKeyCode { keyCodes = keys.ToList(), unityAxisInputNames = axis == null ? new List<string>() : new List<string> { axis } };
    }

    static GameObject Child(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        return go;
    }

    static RectTransform Panel(string name, Transform parent)
    {
        // The cast holds because adding a RectTransform makes it the object's transform.
        return (RectTransform)Child(name, parent, typeof(RectTransform)).transform;
    }

    /// <summary>
    /// A button with a pressed look whose click calls the target's method.
    /// </summary>
    static AndroidTVSelectedItem Item(string name, Transform parent, float x, float y, UnityEngine.Object target, string method)
    {
        var go = Child(name, parent, typeof(UIButton));
        // x and y are grid cells in the parent's space; Settings at (0, -1) sits one unit under
        // Review at (0, 0).
        go.transform.localPosition = new Vector3(x, y, 0);
        var item = go.AddComponent<AndroidTVSelectedItem>();
        // Each item gets its own NextButtons, so the links set on Review and Rate in Menu change
        // only those items.
        item.nextButtons = new NextButtons();
        item.buttonClick = new StringEvent();
        item.buttonClick.AddPersistentListener(target, method);
        // selectedClick starts with no listener; of all items, only Tutorial gets one in Menu.
        item.selectedClick = new StringEvent();
        return item;
    }

    /// <summary>
    /// An AudioSource whose object and clip share the name.
    /// </summary>
    static AudioSource Sound(string clip)
    {
        var source = new GameObject(clip, typeof(AudioSource)).GetComponent<AudioSource>();
        // The clip is given only its name.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static Gamelogic.SoundList Sounds(string prefix, int count)
    {
        // Numbering starts at 1, so Sounds("Scratch", 2) makes sources Scratch1 and Scratch2.
        return new Gamelogic.SoundList { sounds = Enumerable.Range(1, count).Select(i => Sound(prefix + i)).ToArray() };
    }
}

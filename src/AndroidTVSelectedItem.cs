/*
 * Defines one focusable control for TV-remote navigation. It holds links to its neighbours, and
 * while selected it pulses its scale along a shared animation curve. When it is deselected, its
 * scale and button state go back to normal. ClickOkButton fires its click event unless its layer
 * has input turned off, and the auto-click option fires a second event shortly after selection.
 * AndroidTVSelector gives each item its actualLayer and notGuiLayer and drives Selected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class NextButtons
{
    /// <summary>
    /// When true, a missing or inactive direct link is not replaced by a search for the nearest
    /// item in that direction.
    /// </summary>
    [HideInInspector]
    public bool isDirectNull = false;
    public AndroidTVSelectedItem Up;
    public AndroidTVSelectedItem Down;
    public AndroidTVSelectedItem Left;
    public AndroidTVSelectedItem Right;

    /// <summary>
    /// Clicked on a left press before the selector moves, which delays that move by half a second.
    /// </summary>
    [HideInInspector]
    public AndroidTVSelectedItem LeftArrow;
    [HideInInspector]
    public AndroidTVSelectedItem RightArrow;

    /// <summary>
    /// Copies the six links, so the copy points at the same items.
    /// </summary>
    public NextButtons Clone()
    {
        return new NextButtons()
        {
            Up = Up,
            Down = Down,
            Left = Left,
            Right = Right,
            LeftArrow = LeftArrow,
            RightArrow = RightArrow
        };
    }
}

[System.Serializable]
public class StringEvent : UnityEvent<string> { }

public class AndroidTVSelectedItem : MonoBehaviour
{
    public NextButtons nextButtons;
    public bool thisDefaultSelected = false;
    public bool isSelectedAutoClick = false;
    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            // Resetting the timer restarts the pulse in Update from the beginning of the curve.
            timer = Time.time;
            if (!value) {
                gameObject.transform.localScale = Vector3.one;
                SetSpriteActive(false);
            } else if (isSelectedAutoClick && gameObject.activeSelf) {
                StartCoroutine(AutoClick());
            }
        }
    }

    public StringEvent buttonClick;
    public StringEvent selectedClick;

    [HideInInspector]
    public GUILayer actualLayer;
    AnimationCurve curve;
    float timer;
    bool spriteActive;
    bool selected = false;
    public bool notGuiLayer = false;

    IEnumerator AutoClick() {
        yield return new WaitForSeconds(0.05f);
        if (selectedClick != null && selectedClick.GetPersistentEventCount() > 0) {
            // The event's string argument is the name of its own first persistent method.
            selectedClick.Invoke(selectedClick.GetPersistentMethodName(0));
        }
    }

    public void ClickOkButton()
    {
        // With notGuiLayer set, the layer is never read, so actualLayer may be unset.
        if (!notGuiLayer && !actualLayer._inputEnabled)
            return;

        SetSpriteActive(true);
        timer = Time.time;
        buttonClick.Invoke(buttonClick.GetPersistentMethodName(0));
    }

    void SetSpriteActive(bool active)
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            spriteActive = active;
            if (active)
            {
                button.SetState(1);
            }
            else
            {
                button.SetState(0);
            }
        }
    }

    void Awake()
    {
        // On other platforms the curve stays unassigned and a default selection is ignored.
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)
        {
            curve = GIUInputController.Instance.androidTvAnimationCurve;
            if (thisDefaultSelected)
            {
                // Clearing the flag first means the default selection is applied once, and setting
                // Selected may start an auto-click.
                thisDefaultSelected = false;
                Selected = true;
            }
        }
    }

    void Update()
    {
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV && selected)
        {
            // p is minus the seconds since Selected was last set. Half a second after selection,
            // the curve is read at -0.5 and that value is added to the x and y scale.
            float p = timer - Time.time;
            gameObject.transform.localScale = Vector3.one + new Vector3(curve.Evaluate(p), curve.Evaluate(p), 1);
        }
    }
}

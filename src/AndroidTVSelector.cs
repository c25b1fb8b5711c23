/*
 * Moves a single selection among AndroidTVSelectedItem controls in response to TV-remote
 * directions, and only runs on Android TV. Each frame, Update reads the direction and Ok buttons
 * from GIUInputController and follows the current item's neighbour links. When a link is missing
 * or inactive, SelectNewButton falls back to a geometric search through GetHorizontalItem or
 * GetVerticalItem. OnStart turns input on after inputWaitTime, and for a selector tied to a
 * GUILayer, Update keeps input matched to that layer's flag and to the message panel. A periodic
 * check moves the selection off a deactivated item and reselects a deselected one after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidTVSelector : MonoBehaviour
{
    /// <summary>
    /// Seconds after Start before the current item is picked up and OnStart turns input on.
    /// </summary>
    public float inputWaitTime = 1f;
    public bool InputActive {
        get {
            return inputActive;
        }
        set {
            inputActive = value;
        }
    }
    public List<AndroidTVSelectedItem> items;
    /// <summary>
    /// Extra hierarchies whose items LoadOtherItems merges into items.
    /// </summary>
    public GameObject[] otherItemsRoot;
    public AndroidTVSelectedItem selectedItem;
    /// <summary>
    /// Time.time before which the deactivated or deselected check in Update is skipped.
    /// SelectedItemAutoCheckWait moves it forward.
    /// </summary>
    float selectedItemAutoCheckerWaitTimer;

    GUILayer actualLayer;
    /// <summary>
    /// When true, the GUILayer's input flag is consulted neither here nor by the items.
    /// </summary>
    public bool notGuiLayer;
    /// <summary>
    /// A root selector keeps input while the message panel is shown and regains it then, while
    /// other selectors lose it.
    /// </summary>
    public bool root;
    bool inputActive = false;

    void Awake()
    {
        actualLayer = GetComponent<GUILayer>();
        // Awake runs even when the component is disabled, so the items below are still wired on
        // every platform. Only Update stops.
        if (PlatformChecker.PlatformType != PlatformTypes.ANDROID_TV) {
            selectedItemAutoCheckerWaitTimer = Time.time;
            enabled = false;
        }
        // Pushing the layer and flag down lets each item's ClickOkButton check the same input
        // state as the selector.
        foreach (var item in items) {
            item.actualLayer = actualLayer;
            item.notGuiLayer = notGuiLayer;
        }
    }

    void Start()
    {
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(inputWaitTime);
        GIUInputController.Instance.ResetInput();
        // If more than one item starts selected, the last one in the list becomes the current
        // item.
        foreach (var item in items) {
            if (item.Selected) {
                selectedItem = item;
            }
        }
        InputActive = true;
    }

    void Update()
    {
        // Follows the layer's input flag every frame, which overrides the values set in OnStart
        // and below; a non-root selector stays off while the message panel is shown, and a change
        // takes input from the next frame, so the press that closed a panel is not read again.
        if (!notGuiLayer && actualLayer._inputEnabled != InputActive)
            InputActive = actualLayer._inputEnabled && (root || !UnityMessagePanelController.Instance.showPanel);
        else if (InputActive) {
            // A left press first clicks the item's LeftArrow link if it is set, then moves after
            // 0.5 s. Xpos -1 makes the fallback search go left.
            if (GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Left, 0) && selectedItem!=null) {
                float waitTime = 0;
                if (selectedItem != null && selectedItem.nextButtons != null && selectedItem.nextButtons.LeftArrow != null)
                {
                    selectedItem.nextButtons.LeftArrow.ClickOkButton();
                    waitTime = 0.5f;
                }
                if (selectedItem != null)
                {
                    StartCoroutine(SelectNewButton(selectedItem.nextButtons.Left, waitTime, -1, 0));
                }
            }

            if (GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Right, 0) && selectedItem != null) {
                float waitTime = 0;
                if (selectedItem != null && selectedItem.nextButtons != null && selectedItem.nextButtons.RightArrow != null)
                {
                    selectedItem.nextButtons.RightArrow.ClickOkButton();
                    waitTime = 0.5f;
                }
                if (selectedItem != null)
                {
                    StartCoroutine(SelectNewButton(selectedItem.nextButtons.Right, waitTime, 1, 0));
                }
            }

            if (GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Up, 0) && selectedItem != null) {
                // Ypos 1 makes the fallback search go upward and -1 makes it go downward.
                StartCoroutine(SelectNewButton(selectedItem.nextButtons.Up, 0, 0, 1));
            }

            if (GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Down, 0) && selectedItem != null) {
                StartCoroutine(SelectNewButton(selectedItem.nextButtons.Down, 0, 0, -1));
            }

            if (GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Ok, 0) && selectedItem != null) {
                // Ok deselects the item before clicking, which resets its scale. It stays the
                // current item, and the check below reselects it two seconds later.
                selectedItem.Selected = false;
                if (selectedItem.buttonClick != null) {
                    selectedItem.ClickOkButton();
                }
            }
            if (selectedItem != null && Time.time > selectedItemAutoCheckerWaitTimer)
            {
                // If the current item's object was deactivated, this tries its Right link after
                // 0.5 s and falls back to a downward search. autoCheckDisableItem cancels the move
                // if the item is active again by then.
                if (!selectedItem.gameObject.activeSelf)
                {
                    StartCoroutine(SelectNewButton(selectedItem.nextButtons.Right, 0.5f, 0, -1, true));
                }

                if (!selectedItem.Selected && gameObject.activeInHierarchy)
                {
                    StartCoroutine(ReActivatedSelectedItem(2));
                }
            }
            // For a selector tied to a layer, the first branch above keeps input off until the
            // panel is hidden.
            if (UnityMessagePanelController.Instance.showPanel && !root)
            {
                InputActive = false;
            }
        } else {
            // A root selector that is off regains input while the panel is shown.
            if (UnityMessagePanelController.Instance.showPanel && root)
            {
                InputActive = true;
            }
        }
    }

    /// <summary>
    /// Reselects whichever item is current when the wait ends, which need not be the one that was
    /// deselected.
    /// </summary>
    IEnumerator ReActivatedSelectedItem(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        selectedItem.Selected = true;
    }

    /// <summary>
    /// Xpos and Ypos only set the direction of the fallback search. A nonzero Xpos chooses
    /// horizontal, with negative meaning left. Otherwise the sign of Ypos chooses down or up.
    /// </summary>
    IEnumerator SelectNewButton(AndroidTVSelectedItem newItem, float waitTime, int Xpos, int Ypos, bool autoCheckDisableItem = false)
    {
        yield return new WaitForSeconds(waitTime);
        // In the auto-check case, a current item that became active again during the wait keeps
        // the selection.
        if (selectedItem.gameObject.activeSelf && autoCheckDisableItem)
        {
            yield break;
        }
        if (newItem != null && newItem.gameObject.activeSelf)
        {
            selectedItem.Selected = false;
            selectedItem = newItem;
            newItem.Selected = true;
        }
        else
        {
            // The current item's isDirectNull, not the target's, decides whether the search runs.
            if (!selectedItem.nextButtons.isDirectNull)
            {
                AndroidTVSelectedItem goodItem = null;
                if (Xpos != 0)
                {
                    if (Xpos < 0)
                    {
                        goodItem = GetHorizontalItem(selectedItem, false);
                    }
                    else
                    {
                        goodItem = GetHorizontalItem(selectedItem, true);
                    }
                }
                else
                {
                    if (Ypos < 0)
                    {
                        goodItem = GetVerticalItem(selectedItem, false);
                    }
                    else
                    {
                        goodItem = GetVerticalItem(selectedItem, true);
                    }
                }
                // When the search finds nothing, the selection stays where it is.
                if (goodItem != null)
                {
                    selectedItem.Selected = false;
                    selectedItem = goodItem;
                    goodItem.Selected = true;
                }
            }
        }
    }

    /// <summary>
    /// The first pass keeps the active items, other than oldItem, whose y offset from it is the
    /// smallest found, with ties kept by exact float equality. The second pass picks the nearest of
    /// these on the requested side. For example, with old at (0,0), A at (2,0), B at (-3,0) and C
    /// at (1,1), the row is {A, B}, so right returns A and left returns B. A row with nothing on
    /// that side gives null.
    /// </summary>
    AndroidTVSelectedItem GetHorizontalItem(AndroidTVSelectedItem oldItem, bool right)
    {
        var gameobjects = new List<AndroidTVSelectedItem>();
        // Items more than 10000 units away in y are never considered.
        var distance = 10000f;
        foreach (var item in items)
        {
            if (item != null && item.gameObject.activeSelf)
            {
                if (Mathf.Abs(item.transform.position.y - oldItem.transform.position.y) == distance && item != oldItem)
                {
                    gameobjects.Add(item);
                }
                else if (Mathf.Abs(item.transform.position.y - oldItem.transform.position.y) < distance && item != oldItem)
                {
                    gameobjects.Clear();
                    distance = Mathf.Abs(item.transform.position.y - oldItem.transform.position.y);
                    gameobjects.Add(item);
                }
            }
        }

        AndroidTVSelectedItem goodItem = null;
        var nearestDistance = 10000f;
        foreach (var item in gameobjects)
        {
            if (item != null && item.gameObject.activeSelf)
            {
                if (Mathf.Abs(item.transform.position.x - oldItem.transform.position.x) < nearestDistance)
                {
                    // An item counts as right only if its x is greater than oldItem's, so an item
                    // with equal x lies on neither side.
                    if (right && !(oldItem.transform.position.x - item.transform.position.x < 0))
                        continue;
                    if (!right && !(oldItem.transform.position.x - item.transform.position.x > 0))
                        continue;

                    nearestDistance = Mathf.Abs(item.transform.position.x - oldItem.transform.position.x);
                    goodItem = item;
                }
            }
        }
        return goodItem;
    }

    /// <summary>
    /// Mirrors GetHorizontalItem. It takes the nearest column by x offset, then the closest item
    /// above it (larger y) for up or below it for down.
    /// </summary>
    AndroidTVSelectedItem GetVerticalItem(AndroidTVSelectedItem oldItem, bool up)
    {
        var gameobjects = new List<AndroidTVSelectedItem>();
        var distance = 10000f;
        foreach (var item in items)
        {
            if (item != null && item.gameObject.activeSelf)
            {
                if (Mathf.Abs(item.transform.position.x - oldItem.transform.position.x) == distance && item != oldItem)
                {
                    gameobjects.Add(item);
                }
                else if (Mathf.Abs(item.transform.position.x - oldItem.transform.position.x) < distance && item != oldItem)
                {
                    gameobjects.Clear();
                    distance = Mathf.Abs(item.transform.position.x - oldItem.transform.position.x);
                    gameobjects.Add(item);
                }
            }
        }

        AndroidTVSelectedItem goodItem = null;
        var nearestDistance = 10000f;
        foreach (var item in gameobjects)
        {
            if (item != null && item.gameObject.activeSelf)
            {
                if (Mathf.Abs(item.transform.position.y - oldItem.transform.position.y) < nearestDistance)
                {
                    if (up && !(oldItem.transform.position.y - item.transform.position.y < 0))
                        continue;
                    if (!up && !(oldItem.transform.position.y - item.transform.position.y > 0))
                        continue;

                    nearestDistance = Mathf.Abs(item.transform.position.y - oldItem.transform.position.y);
                    goodItem = item;
                }
            }
        }
        return goodItem;
    }

    /// <summary>
    /// Adds the AndroidTVSelectedItem components under each non-null root to items, skipping any
    /// already listed. Each one gets the selector's layer and flag, as Awake gives the original
    /// list.
    /// </summary>
    void LoadAndroidTVSelectItemsInOtherRoot()
    {
        if (otherItemsRoot.Length > 0)
        {
            for (int i = 0; i < otherItemsRoot.Length; i++)
            {
                if (otherItemsRoot[i] == null)
                {
                    continue;
                }
                // This overload of GetComponentsInChildren skips inactive objects, so items hidden
                // at that moment are not merged.
                AndroidTVSelectedItem[] items = otherItemsRoot[i].GetComponentsInChildren<AndroidTVSelectedItem>();
                foreach (var item in items)
                {
                    if (!this.items.Contains(item))
                    {
                        this.items.Add(item);
                    }

                    item.actualLayer = actualLayer;
                    item.notGuiLayer = notGuiLayer;
                }
            }
        }
    }

    /// <summary>
    /// The caller must start this coroutine with StartCoroutine. It waits two seconds before
    /// merging.
    /// </summary>
    public IEnumerator LoadOtherItems()
    {
        yield return new WaitForSeconds(2);
        LoadAndroidTVSelectItemsInOtherRoot();
    }

    public AndroidTVSelectedItem GetSelectedItem()
    {
        return selectedItem;
    }

    /// <summary>
    /// Needs a current item, because that item is deselected first. Selecting the new one restarts
    /// its pulse and may trigger its auto-click.
    /// </summary>
    public void SetSelect(AndroidTVSelectedItem item)
    {
        selectedItem.Selected = false;
        selectedItem = item;
        selectedItem.Selected = true;
    }

    /// <summary>
    /// Disabling the item components stops their Update, which freezes the pulse at its current
    /// scale. Selection state is left unchanged.
    /// </summary>
    public void StopAllAnimation() {
        foreach (var item in items) {
            item.enabled = false;
        }
    }

    /// <summary>
    /// Postpones the check in Update by sec seconds from now. For example, 3 sets the timer to
    /// Time.time + 3.
    /// </summary>
    public void SelectedItemAutoCheckWait(float sec) {
        selectedItemAutoCheckerWaitTimer = Time.time + sec;
    }
}

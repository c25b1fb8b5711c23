/*
 * Turns keyboard keys and, on Android TV, input axes into one-shot button presses. InputActive
 * maps a button to its keys and axis sign. A key counts on the frame it goes down. An axis push is
 * logged in one of three slot lists, so it fires once until the axis nears zero or a timed reset
 * clears the lists. A coroutine polls slot 2 each frame and raises VerticalInputEvent on up or
 * down. Awake builds the slots and sets Instance, so it must run before any query.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GIUInputController : MonoBehaviour
{
	public enum ButtunType
	{
		Ok,
		Back,
		Right,
		Left,
		Up,
		Down,
		Jump
	}

	public AnimationCurve androidTvAnimationCurve;
	public InputKeyCode okButton;
	public InputKeyCode backButton;
	public InputKeyCode rightButton;
	public InputKeyCode leftButton;
	public InputKeyCode upButton;
	public InputKeyCode downButton;
	public InputKeyCode jumpButton;
	/// <summary>
	/// Raised for both up and down, with no direction passed. The default empty lambda has a null
	/// Target, so the coroutine's check lets it run.
	/// </summary>
	public Action VerticalInputEvent = () => {};

	private static GIUInputController instance;
	/// <summary>
	/// Three independent slots of held axis presses, chosen by the caller's index; the coroutine
	/// uses slot 2.
	/// </summary>
	private LinkedList<InputID>[] buttonAxis;
	private float autoResetTimer;
	/// <summary>
	/// A held axis repeats about once per this many seconds, because the auto-reset clears its
	/// entry and the next query fires again.
	/// </summary>
	private float autoresetTime = 0.25f;

	public static GIUInputController Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		if (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)
		{
			ZalderexMoreGames.MoreGamePanelLoader moreGamesPanel = GameObject.FindObjectOfType<ZalderexMoreGames.MoreGamePanelLoader>();
			if (moreGamesPanel)
			{
				Destroy(moreGamesPanel.gameObject);
			}

			ZalderexMoreGames.MoreGamesPanelController moreGamesPanelController = GameObject.FindObjectOfType<ZalderexMoreGames.MoreGamesPanelController>();
			if (moreGamesPanelController)
			{
				Destroy(moreGamesPanelController.gameObject);
			}
		}

		buttonAxis = new LinkedList<InputID>[3];
		for (int i = 0; i < buttonAxis.Length; i++)
		{
			buttonAxis[i] = new LinkedList<InputID>();
		}

		instance = this;
	}

	void Start()
	{
		StartCoroutine(InputEvents());
	}

	IEnumerator InputEvents()
	{
		yield return null;
		while (true)
		{
			yield return null;
			// Target equal to null is how Unity objects compare once destroyed, so a handler on
			// a destroyed object is not called.
			if (InputActive(ButtunType.Up, 2) && VerticalInputEvent != null && (VerticalInputEvent.Target == null || !VerticalInputEvent.Target.Equals(null)))
			{
				VerticalInputEvent();
			}

			if (InputActive(ButtunType.Right, 2))
			{
			}

			if (InputActive(ButtunType.Down, 2) && VerticalInputEvent != null && (VerticalInputEvent.Target == null || !VerticalInputEvent.Target.Equals(null)))
			{
				VerticalInputEvent();
			}

			if (InputActive(ButtunType.Left, 2))
			{
			}
		}
	}

	public void ResetInput()
	{
		// Only slot 0 is cleared; slots 1 and 2 keep their held presses.
		buttonAxis[0] = new LinkedList<InputID>();
	}

	public bool InputActive(ButtunType type, int buttonAxisIndex = 0)
	{
		List<KeyCode> keyList = new List<KeyCode>();
		List<string> nameList = new List<string>();
		// Stays 0 for Ok and Back, which skips axis checks for them; Right, Up and Jump need a
		// positive axis, Left and Down a negative one.
		int axisOrientation = 0;

		switch (type)
		{
			case ButtunType.Ok:
				keyList = okButton.keyCodes;
				nameList = okButton.unityAxisInputNames;
				break;
			case ButtunType.Back:
				keyList = backButton.keyCodes;
				nameList = backButton.unityAxisInputNames;
				break;
			case ButtunType.Right:
				keyList = rightButton.keyCodes;
				nameList = rightButton.unityAxisInputNames;
				axisOrientation = 1;
				break;
			case ButtunType.Left:
				keyList = leftButton.keyCodes;
				nameList = leftButton.unityAxisInputNames;
				axisOrientation = -1;
				break;
			case ButtunType.Up:
				keyList = upButton.keyCodes;
				nameList = upButton.unityAxisInputNames;
				axisOrientation = 1;
				break;
			case ButtunType.Down:
				keyList = downButton.keyCodes;
				nameList = downButton.unityAxisInputNames;
				axisOrientation = -1;
				break;
			case ButtunType.Jump:
				keyList = jumpButton.keyCodes;
				nameList = jumpButton.unityAxisInputNames;
				axisOrientation = 1;
				break;
		}

		InputAutoReset();
		return InputActive(keyList, type, nameList, axisOrientation, buttonAxisIndex);
	}

	bool InputActive(List<KeyCode> keyCodes, ButtunType type, List<string> unityAxisInputNames, int axisOrientation, int buttonAxisIndex)
	{
		foreach (var keyCode in keyCodes)
		{
			if (Input.GetKeyDown(keyCode))
			{
				return true;
			}
		}

		if (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV && axisOrientation != 0 && unityAxisInputNames != null)
		{
			foreach (var unityAxisButtonID in unityAxisInputNames)
			{
				float axis = Input.GetAxis(unityAxisButtonID);
				if (IsAxisButtonDown(axis, axisOrientation, type, buttonAxisIndex))
				{
					Logger.Log("Input: " + unityAxisButtonID + ", axis: " + axis);
					AxisButtonDown(unityAxisButtonID, type, buttonAxisIndex);
					autoResetTimer = Time.time + autoresetTime;
					return true;
				}
				else if (IsAxisButtonUp(axis, unityAxisButtonID, type, buttonAxisIndex))
				{
					AxisButtonUp(unityAxisButtonID, type, buttonAxisIndex);
					Logger.Log("Remove Input: " + unityAxisButtonID + ", axis: " + axis);
					// A release returns at once, so later axis names for this button aren't
					// checked on this call.
					return false;
				}
			}
		}

		return false;
	}

	bool IsAxisButtonDown(float axis, float axisOrientation, ButtunType inputType, int buttonAxisIndex)
	{
		// Example: axis 0.6 with orientation 1 counts, as does -0.3 with -1, unless the slot
		// already holds this button type from any axis.
		return NegativeNumber(axis) == NegativeNumber(axisOrientation) && axis != 0 && !ContainsInInputIDListByType(buttonAxis, inputType, buttonAxisIndex);
	}

	bool IsAxisButtonUp(float axis, string inputName, ButtunType inputType, int buttonAxisIndex)
	{
		// Only a near-zero reading releases; swinging straight to the opposite sign leaves the
		// entry in place until the auto-reset.
		return Mathf.Abs(axis) < 0.01f && (buttonAxis[buttonAxisIndex].Contains(new InputID(inputName, inputType)));
	}

	void AxisButtonDown(string inputName, ButtunType inputType, int buttonAxisIndex)
	{
		buttonAxis[buttonAxisIndex].AddLast(new InputID(inputName, inputType));
	}

	void AxisButtonUp(string inputName, ButtunType inputType, int buttonAxisIndex)
	{
		while (buttonAxis[buttonAxisIndex].Remove(new InputID(inputName, inputType))) ;
	}

	bool NegativeNumber(float number)
	{
		// Zero counts as non-negative, which is why IsAxisButtonDown also requires a nonzero axis.
		return number < 0 ? true : false;
	}

	bool ContainsInInputIDListByType(LinkedList<InputID>[] inputIdArrayList, ButtunType type, int arrayId)
	{
		foreach (var item in inputIdArrayList[arrayId])
		{
			if (type == item.inputType) return true;
		}

		return false;
	}

	void InputAutoReset()
	{
		// Clears all three slots together, then restarts the timer, so clears happen at most once
		// per autoresetTime.
		if (autoResetTimer < Time.time)
		{
			foreach (var item in buttonAxis)
			{
				item.Clear();
			}
			autoResetTimer = Time.time + autoresetTime;
		}
	}

	/// <summary>
	/// Identifies a held axis press by axis name and button type; LinkedList Contains and Remove
	/// match entries through this Equals.
	/// </summary>
	class InputID
	{
		public string inputName;
		public ButtunType inputType;

		public InputID(string inputName, ButtunType inputType)
		{
			this.inputName = inputName;
			this.inputType = inputType;
		}

		public override bool Equals(object obj)
		{
			InputID inputId = obj as InputID;
			if (inputId == null)
			{
				throw new Exception("Not valid type.");
			}

			return inputName.Equals(inputId.inputName) && inputType == inputId.inputType;
		}
	}
}
/// <summary>
/// Per-button settings: key codes checked with GetKeyDown, and Input Manager axis names read only
/// on Android TV.
/// </summary>
[Serializable]
public class InputKeyCode
{
	public List<KeyCode> keyCodes;
	public List<string> unityAxisInputNames;
}

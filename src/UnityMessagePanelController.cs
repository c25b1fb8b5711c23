/*
 * Holds one scene-wide instance that shows message panels, using showPanel as a shared flag that
 * each Show method checks first. Review and exit panels start BackButton, which hides everything
 * on the Back input. HideAllPanel hides every panel and clears the flag. The exit panel is hidden
 * by a coroutine that later recomputes the flag.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UnityMessagePanelController : MonoBehaviour
{
	public RectTransform tutorialPanel;
	public RectTransform exitGamePanel;
	public RectTransform exitGameAndroidTVPanel;

	public RectTransform askForReviewPanel;
	public RectTransform checkUseAwesomePanel;

	bool _showPanel;
	public System.Action HideRateButtonEvent = () => { };

	/// <summary>
	/// Set from HideExitGamePanel's argument; while true, ShowExitGamePanel does nothing.
	/// </summary>
	private bool exitPanelLock;

	public bool showPanel
	{
		get{ return _showPanel;}
		set{ _showPanel = value;}
	}
	public static UnityMessagePanelController Instance
	{
		get{ return instance;}
	}
	private static UnityMessagePanelController instance;

	void Awake ()
	{
		// Instance refers to the most recently awoken controller.
		instance = this;
		if(PlatformChecker.PlatformType==PlatformTypes.ANDROID_TV)
		{
			// Every later show or hide of the exit panel then acts on the TV variant.
			exitGamePanel = exitGameAndroidTVPanel;
		}
		HideAllPanel();
	}

	public void ShowTutorialPanel()
	{
		if(!showPanel)
		{
			if(PlatformChecker.PlatformType==PlatformTypes.ANDROID_TV)
			{
				tutorialPanel.gameObject.SetActive(true);
				showPanel = true;
			}
		}
	}

	public void HideAllPanel()
	{
		tutorialPanel.gameObject.SetActive(false);
		checkUseAwesomePanel.gameObject.SetActive(false);
		askForReviewPanel.gameObject.SetActive(false);
	
		// Passing false clears exitPanelLock; 0.8 seconds later the flag is recomputed from
		// whichever panels are active then.
		HideExitGamePanel(false);

		showPanel = false;
	}

	public void ShowAskForReviewPanel(bool ok = false)
	{
		if(!showPanel && PlayerPrefs.GetInt("Review_Panel",0)==0)
		{
			if( PlatformChecker.PlatformType!=PlatformTypes.ANDROID_TV)
			{
				// Any later field passes: stored day 5 and today day 6 shows the panel; on the
				// same day, stored hour 14 needs hour 16 or later.
				if( DateTime.Now.Day > PlayerPrefs.GetInt("Review_Panel_Day",0)  
				   || DateTime.Now.Hour > PlayerPrefs.GetInt("Review_Panel_Hour",0) + 1
				   || DateTime.Now.Month > PlayerPrefs.GetInt("Review_Panel_Month",0)
				   || DateTime.Now.Year > PlayerPrefs.GetInt("Review_Panel_Year",0)
				   || ok
				   )
				{
					PlayerPrefs.SetInt("Review_Panel_Year",DateTime.Now.Year);
					PlayerPrefs.SetInt("Review_Panel_Month",DateTime.Now.Month);
					PlayerPrefs.SetInt("Review_Panel_Hour",DateTime.Now.Hour);
					PlayerPrefs.SetInt("Review_Panel_Day",DateTime.Now.Day);
					PlayerPrefs.Save();

					showPanel = true;
					askForReviewPanel.gameObject.SetActive(true);
					StartCoroutine( BackButton(false) );
				}
			}
		}
	}
	public void ShowCheckUseAwesomePanel()
	{
		if(!showPanel)
		{
			showPanel = true;
			checkUseAwesomePanel.gameObject.SetActive(true);
		}
	}

	IEnumerator BackButton(bool tutorial = false)
	{
		yield return null;
		while(true)
		{
			if(GIUInputController.Instance.InputActive(GIUInputController.ButtunType.Back, 0))
			{
				HideAllPanel();
				break;
			}
			// Ends without hiding when something else cleared showPanel.
			if(!showPanel)
			{
				break;
			}
			yield return null;
		}
	}



	public void ShowExitGamePanel()
	{
		if(!showPanel && !exitPanelLock)
		{
			showPanel = false;
			// Cancels a pending HideExitGame, whose later recomputation would otherwise clear
			// showPanel while the exit panel is open.
			StopAllCoroutines();
			StartCoroutine( ShowExitGame() );
		}
	}
	IEnumerator ShowExitGame()
	{
		if(PlatformChecker.PlatformType==PlatformTypes.ANDROID_TV)
		{
			// On Android TV the panel appears after 0.9 seconds, otherwise on the next frame.
			yield return new WaitForSeconds(0.9f);
		}
		else
		{
			yield return null;
		}
		showPanel = true;
		exitGamePanel.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f);
		// Selector input is enabled 0.5 seconds after the panel appears, and only if the panel has
		// an AndroidTVSelector.
		if(exitGamePanel.GetComponent<AndroidTVSelector>()!=null)
		{
			exitGamePanel.GetComponent<AndroidTVSelector>().InputActive = true;
		}
		StartCoroutine( BackButton(false) );
	}
	public void HideExitGamePanel(bool lockPanel = false)
	{
		StartCoroutine(HideExitGame(lockPanel));
	}
	IEnumerator HideExitGame(bool lockPanel)
	{
		exitPanelLock = lockPanel;
		exitGamePanel.gameObject.SetActive(false);
		// Other panels stay blocked for 0.8 seconds after the exit panel hides; one shown meanwhile
		// keeps showPanel set.
		yield return new WaitForSeconds(0.8f);
		showPanel = tutorialPanel.gameObject.activeSelf || askForReviewPanel.gameObject.activeSelf || checkUseAwesomePanel.gameObject.activeSelf;
	}

	public void ButtonGoToSettings()
	{
		AndroidNativeMusic.OpenDeveloperSettings();
		HideAllPanel();
	}

	public void ButtonRate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.impossiball");
		// Review_Panel set to 1 stops ShowAskForReviewPanel from showing again.
		PlayerPrefs.SetInt("Review_Panel",1);
		PlayerPrefs.Save();
		HideAllPanel();

		HideRateButtonEvent();
	}

	public void ButtonRateDontAskAgain()
	{
		PlayerPrefs.SetInt("Review_Panel",1);
		PlayerPrefs.Save();
		HideAllPanel();

		HideRateButtonEvent();
	}

	public void ButtonExitGame()
	{
		Application.Quit();
	}
}

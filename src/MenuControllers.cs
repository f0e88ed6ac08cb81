/*
 * Drives the menu scene: on load it picks a splash sequence, the main menu or the level select
 * from the static GameManager.MenuScreen. It then moves between panels through coroutines that
 * fade the screen, show a loading object for LoadingTime and swap panels. Button handlers start
 * these coroutines, open store and web pages, and fire ad calls. Each FadeToBlack schedules its
 * own FadeFromBlack after FadeWaitTime, so the coroutines wait that long, change panels while the
 * screen is dark, and let it clear by itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuControllers : MonoBehaviour {

	public GameObject MainMenuPanel;
	public GameObject LevelSelectPanel;
	public GameObject SplashPanel;

	public GameObject RatePanel;
	public GameObject RatePopUp;

	public Image FadeScreen;

	public GameObject Loading_1;
	public GameObject Loading_2;

	public GameObject[] MenuButtons;

	public GameObject Disclaimer;
	public GameObject AccountLogo;
	public float FadeWaitTime;
	public float LoadingTime;

	public string Privacay_Link;
	public string Account_Link;
	public string Rate_Link;

	/// <summary>
	/// MenuScreen is written by the gameplay scene before it loads this menu. Clearing it after use
	/// means a later load with nothing set runs the splash again. FadeFromBlack runs on every path,
	/// so the scene always opens from black.
	/// </summary>
	void Awake () {
        if (GameManager.MenuScreen == "MainMenu")
        {
            MainMenuPanel.SetActive(true);
            Menu_Anims();
            GameManager.MenuScreen = string.Empty;
        }
        else if (GameManager.MenuScreen == "LevelSelect")
        {
            LevelSelectPanel.SetActive(true);
            Rate_Pop_Checker();
            Menu_Anims();
            GameManager.MenuScreen = string.Empty;
        }
        else
        {
            SplashPanel.SetActive(true);
            StartCoroutine("_Loading");
        }
        FadeFromBlack ();
	}

	public void BtnPlay()
    {
		Menu_Anims ();

		// Menu_Anims runs first, so the button animation plays during the coroutine's 0.75 s
		// lead-in before the first fade.
		StartCoroutine ("MainMenu_To_LevelSelection");
        AdsManager.instance.ShowChartboost();
        AdsManager.instance.ShowAdmobBanner();
	}

	public void Rateus()
    {
		PlayerPrefs.SetInt ("RateClicked", 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Rate_Link);
	}

	public void Moregames()
    {
		Application.OpenURL (Account_Link);
	}

	public void Policy_Btn()
    {
		Application.OpenURL (Privacay_Link);
	}

	public void BtnBack()
    {
		StartCoroutine ("LevelSelection_To_MainMenu");
	}

	public void LevelLoader (int levelIndex)
    {
		// The static counter survives the scene change and is checked by Rate_Pop_Checker when the
		// menu next shows the level select.
		GameManager.RatePopUpCounter++;

		StartCoroutine ("LevelSelection_To_GamePlay",levelIndex);
	}

	/// <summary>
	/// Time before the level select appears is 0.75 + 2 × FadeWaitTime + LoadingTime; with
	/// FadeWaitTime 1 and LoadingTime 2 that is 4.75 s.
	/// </summary>
	public IEnumerator MainMenu_To_LevelSelection()
    {
		yield return new WaitForSeconds (0.75f);

		FadeToBlack ();
		yield return new WaitForSeconds (FadeWaitTime);
		Loading_1.SetActive (true);
		MainMenuPanel.SetActive (false);
		yield return new WaitForSeconds (LoadingTime);
		// The second fade hides the swap from the loading object to the level select.
		FadeToBlack ();
		yield return new WaitForSeconds (FadeWaitTime);
		Loading_1.SetActive (false);
		LevelSelectPanel.SetActive (true);
		Rate_Pop_Checker ();
		Menu_Anims ();
	}

	public IEnumerator LevelSelection_To_MainMenu()
    {
		FadeToBlack ();
		yield return new WaitForSeconds (FadeWaitTime);
		Loading_1.SetActive (true);
		LevelSelectPanel.SetActive (false);
		yield return new WaitForSeconds (LoadingTime);
		FadeToBlack ();
		yield return new WaitForSeconds (FadeWaitTime);
		Loading_1.SetActive (false);
		MainMenuPanel.SetActive (true);
	}

	public IEnumerator LevelSelection_To_GamePlay(int LevelIndex)
    {
		FadeToBlack ();
		yield return new WaitForSeconds (FadeWaitTime);
		Loading_2.SetActive (true);
		LevelSelectPanel.SetActive (false);
		yield return new WaitForSeconds (LoadingTime);
		FadeToBlack ();
        // Ad calls are made as the last fade starts, before the level scene is loaded by build
        // index.
        AdsManager.instance.ShowUnityAd();
        AdsManager.instance.HideAdmobBanner();
        yield return new WaitForSeconds (FadeWaitTime);
		Loading_2.SetActive (false);

		SceneManager.LoadScene (LevelIndex);
	}

	private IEnumerator _Loading()
    {
		// Splash timings are fixed: 3 s of disclaimer, then 2 s waits, while the fades themselves
		// still last FadeWaitTime.
		yield return new WaitForSeconds (3f);

		FadeToBlack ();
		yield return new WaitForSeconds (2f);

		Disclaimer.SetActive (false);

		AccountLogo.SetActive (true);

		yield return new WaitForSeconds (2f);

		FadeToBlack ();
		yield return new WaitForSeconds (2f);

		SplashPanel.SetActive (false);

		MainMenuPanel.SetActive (true);

		Menu_Anims ();
	}

	private void FadeToBlack()
    {
		FadeScreen.color = Color.black;
		FadeScreen.canvasRenderer.SetAlpha (0.0f);
		// Alpha is forced to 0 first so the cross-fade always starts from clear, even if an
		// earlier fade was still running.
		FadeScreen.CrossFadeAlpha (1f, FadeWaitTime, false);

		// Without this scheduled call the screen would stay black; the transition coroutines rely
		// on it to reveal the new panel.
		Invoke ("FadeFromBlack", FadeWaitTime);
	}

	private void FadeFromBlack()
    {
		FadeScreen.color = Color.black;
		FadeScreen.canvasRenderer.SetAlpha(1.0f);
		FadeScreen.CrossFadeAlpha(0f, FadeWaitTime, false);
	}

	public void Menu_Anims()
    {
		for (int i = 0; i < MenuButtons.Length; i++)
        {
			MenuButtons [i].GetComponent <EasyTween> ().OpenCloseObjectAnimation ();
		}
	}

	public void RatePanel_Close()
    {
		StartCoroutine (_RatePanelClose());
	}

	public void RatePanel_NotNow()
    {
		// This opt-out lives only in a static flag for the session, unlike RateClicked, which is
		// stored in PlayerPrefs.
		GameManager.DontShowPop = true;

		StartCoroutine (_RatePanelClose());
	}

	private IEnumerator _RatePanelClose()
    {
		// The popup animation gets 0.75 s to play before the whole panel is deactivated.
		RatePopUp.GetComponent <EasyTween> ().OpenCloseObjectAnimation ();

		yield return new WaitForSeconds (0.75f);

		RatePanel.SetActive (false);
	}

	public void _RatePanelRate()
    {
		PlayerPrefs.SetInt ("RateClicked", 1);

		StartCoroutine (_RatePanelClose());

		RatePanel.SetActive (false);

		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Rate_Link);
	}

	public void Rate_Pop_Checker()
    {
		// The counter must equal exactly 2. It is reset to 0 on a match even when the stored
		// RateClicked flag keeps the panel hidden.
		if (GameManager.RatePopUpCounter == 2 && !GameManager.DontShowPop)
        {
			GameManager.RatePopUpCounter = 0;
			if (PlayerPrefs.GetInt ("RateClicked") != 1)
            {
				RatePanel.SetActive (true);
				RatePopUp.GetComponent <EasyTween> ().OpenCloseObjectAnimation ();
			}
		}
	}
}

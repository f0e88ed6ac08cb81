/*
 * Runs a level's in-game UI: it forwards control buttons to the GameManager instance GM, shows the
 * start, pause, fail and complete panels, and handles scene changes. Pausing sets Time.timeScale
 * to 0, and the resume and scene-loading buttons set it back to 1 before waiting or loading.
 * Leaving for the menu writes GameManager.MenuScreen so the menu scene knows which panel to open.
 * The stun button recharges through a timer in FixedUpdate started by _Btn_StunAttack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour {

	public GameManager GM;

	[Header("Game Panels")]
	public GameObject Level_Start;
	public GameObject Level_Complete;
	public GameObject Level_Fail;
	public GameObject Level_Load;
	public GameObject Level_Pause;

    public GameObject Level_Last_Panel;
    [Header("Buttons")]
    public GameObject Btn_Pause;
	public GameObject Btn_EnterCar;
	public GameObject Btn_ExitCar;
	public GameObject Btn_Stealth;
	public GameObject Btn_Shackle;
	public GameObject Btn_Crouch;
	public GameObject Btn_Run;
	public GameObject Btn_Attack;
	public GameObject Btn_Stun;
	public GameObject Btn_Switch;
	public GameObject Btn_Pick;

	[Header("Sprites")]
	public Sprite Crouch;
	public Sprite Stand;
	public Sprite Run;
	public Sprite Walk;
	public Sprite[] Weapons;

	[Header("Texts")]
	public Text Txt_Level_Failed;
	public Text Txt_Task;
	public Text Txt_Chapter;
	public Text Txt_LvlDescription;
	public Text Txt_NextLvl;

	[Header("Images")]
	public Image Health_Fill_Image;
	public Image Companion_Fill_Image;
	public Image FadeImage;

	public Image Attack_Image;

	public Image Stun_Fill_Image;

	[Header("Prompts")]
	public GameObject Txt_Crouch;
	public GameObject Txt_Sneak;
    public GameObject Txt_Shackle;

	public GameObject[] Car_Scene;
	public GameObject[] TopDownScene;
	public TouchController TC;
	public GameObject Dialogues; 
	public GameObject InGame;
	public Image DistanceCalculator;
	public GameObject FocusPanel;
	public GameObject TopDownController;

	/// <summary>
	/// Recharge state for the stun button: the fill rises from _startFill to _endFill over
	/// timeTakenDuringLerp seconds of scaled time.
	/// </summary>
	private bool LerpCharge = false;
	private float _timeStartedLerping;
	private float _startFill = 0.1f;
	private float _endFill = 1.0f;
	private float timeTakenDuringLerp = 5.0f;

	void FixedUpdate() {
		
		// Mathf.Lerp clamps its factor, so the fill never passes 1; at 2.5 s it is 0.1 + 0.9 × 0.5
		// = 0.55. At 5 s the button becomes usable again and the timer stops. The charge halts
		// while the game is paused.
		if (LerpCharge) {
			float timeSinceStarted = Time.time - _timeStartedLerping;
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;
			Stun_Fill_Image.fillAmount = Mathf.Lerp (_startFill, _endFill, percentageComplete);
			if (percentageComplete >= 1f) {
				Btn_Stun.GetComponent <Button>().interactable = true;
				Stun_Fill_Image.gameObject.SetActive (false);
				LerpCharge = false;
			}
		}
	}

    public void LevelComplete()
    {
        // The next level unlocks only when this build index equals the highest unlocked level and
        // that level is below 10. With 3 unlocked, finishing index 3 stores 4, while replaying
        // index 2 changes nothing.
        if (PlayerPrefs.GetInt("LevelsUnlocked", 1) == SceneManager.GetActiveScene().buildIndex
            && PlayerPrefs.GetInt("LevelsUnlocked", 1) < 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", SceneManager.GetActiveScene().buildIndex + 1); 
        }
        // Build index 10 gets its own final panel instead of the usual complete panel.
        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            Level_Last_Panel.SetActive(true);
        }
        else
        {
            Level_Complete.SetActive(true);
        }
        AdsManager.instance.ShowIronsourceInterstitial();
	}

	public void LevelFail()
    {
		Level_Fail.SetActive(true);
        AdsManager.instance.ShowIronsourceInterstitial();
    }

    public void Btn_LevelStart()
    {
		StartCoroutine ("Co_LevelStart");
	}

	public IEnumerator Co_LevelStart()
    {
		// The panel animation gets 1 s to play before the dialogue starts and the panel is hidden.
		Level_Start.transform.FindChild ("Panel_Anim").gameObject.GetComponent <EasyTween> ().OpenCloseObjectAnimation ();

		yield return new WaitForSeconds (1f);

		Dialogues.SetActive (true);

		Level_Start.SetActive (false);
	}

	public void Btn_Resume()
    {
		GameManager.AllowMovement = true;

		if (GM.MiniMap != null)
        {
			GM.MiniMap.SetActive (true);
		}

		Level_Pause.transform.FindChild ("Panel_Anim").gameObject.GetComponent <EasyTween> ().OpenCloseObjectAnimation ();

		// Time scale must be back to 1 before the coroutine starts, since WaitForSeconds counts
		// scaled time and would never finish at 0.
		Time.timeScale = 1.0F;

		StartCoroutine ("_Btn_Resume");
	}

	private IEnumerator _Btn_Resume()
    {
		// Gameplay UI returns at once; the pause button and panel switch only after the 1 s close
		// animation.
		InGame.SetActive (true);

		yield return new WaitForSeconds (1f);

		Btn_Pause.SetActive (true);

		Level_Pause.SetActive (false);
	}

	public void _Btn_Pause()
    {
		GameManager.AllowMovement = false;

		if (GM.MiniMap != null)
        {
			GM.MiniMap.SetActive (false);
		}

		InGame.SetActive (false);

		Btn_Pause.SetActive (false);

		// Stopping time freezes physics, scaled timers and the stun recharge until Btn_Resume.
		Time.timeScale = 0.0F;

		Level_Pause.SetActive (true);
        AdsManager.instance.ShowIronsourceInterstitial();
	}

	public void Btn_Restart()
    {
		// Time.timeScale is global and survives scene loads, so it is reset before reloading;
		// otherwise the level would start paused.
		Time.timeScale = 1.0F;

		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	public void Btn_Next()
    {
		Time.timeScale = 1.0F;

		Level_Load.SetActive (true);

		StartCoroutine ("_Btn_Next_Co");
	}

	private IEnumerator _Btn_Next_Co()
    {
		Txt_NextLvl.text = string.Empty;

		string Level_Story = GM.Next_LevelStory;

		// Typewriter effect at 0.05 s per character; a 40-character story takes 2 s.
		for (int i = 0; i < Level_Story.Length; i++)
        {
			Txt_NextLvl.text += Level_Story[i];

			yield return new WaitForSeconds (0.05f);
		}

		yield return new WaitForSeconds (1f);

		// Detaching and re-attaching makes the fade image the last child of this object, so it
		// draws over the other UI under it.
		FadeImage.transform.parent = null;
		FadeImage.transform.parent = gameObject.transform;
		GM.FadeToBlack (FadeImage);

		yield return new WaitForSeconds (3f);

		// Set just before the load so the menu scene's startup opens the level select.
		GameManager.MenuScreen = "LevelSelect";

		SceneManager.LoadScene (0);
	}

	public void Btn_LevelSelect()
    {
		Time.timeScale = 1.0F;

		GameManager.MenuScreen = "LevelSelect";

		SceneManager.LoadScene ("1-Menu");
	}

	public void Btn_MainMenu()
    {
		Time.timeScale = 1.0F;

		GameManager.MenuScreen = "MainMenu";

		SceneManager.LoadScene ("1-Menu");
	}

	public void TopToCar()
    {
		Btn_EnterCar.SetActive (false);

		// Runs on GM, so the transition coroutine belongs to the GameManager object rather than to
		// this UI.
		GM.StartCoroutine ("TopDownToCar");
	}

	public void CarToTop()
    {
		Btn_ExitCar.SetActive (false);

		GM.StartCoroutine ("CarToTopDown");
	}

	public void AllowMovement(bool Condition)
    {
		GameManager.AllowMovement = Condition;
	}

	public void RemoveFoucus(GameObject Obj)
    {
		// Focus is removed only while the focus panel is showing; otherwise the call is ignored.
		if (FocusPanel.activeInHierarchy)
        {
			GameManager.RemoveFocus (Obj);
		}
	}
		
	public void Switch_Weapon()
    {
		GM.Switch_Weapon ();
	}

	public void ChangeCharacter()
    {
		GM.Change_Character ();
	}

	public void Run_Toggle()
    {
		GM.Run_Toggle ();
	}

	public void Crouch_Toggle()
    {
		GM.Crouch_Toggle ();

		// The icon flips between the two stance sprites. Any other sprite is left as it is, even
		// though the stance still toggles.
		if (Btn_Crouch.GetComponent <Image> ().sprite == Crouch)
        {
			Btn_Crouch.GetComponent <Image> ().sprite = Stand;
		}
        else if (Btn_Crouch.GetComponent <Image> ().sprite == Stand)
        {
			Btn_Crouch.GetComponent <Image> ().sprite = Crouch;
		}
	}

	public void _Btn_Switch()
    {
		GM.Switch_Weapon ();
	}

	public void _Btn_Shackle()
    {
		GM.Shackle ();
	}

	public void _Btn_Stealth()
    {
		GM.Stealth ();
	}

	public void _Btn_Attack()
    {
		GM.Attack ();
	}

	public void _Btn_StunAttack()
    {
		// The button stays disabled until the FixedUpdate recharge is full. The attack itself goes
		// through the same GM.Attack as the normal attack button.
		Btn_Stun.GetComponent <Button>().interactable = false;
		Stun_Fill_Image.gameObject.SetActive (true);
		_timeStartedLerping = Time.time;
		LerpCharge = true;

		GM.Attack ();
	}

	public void _Btn_Pick()
    {
		// ObjectToPick is a static slot; the pick button hides only after an object was actually
		// picked.
		if (GameManager.ObjectToPick != null)
        {
			GameManager.ObjectToPick.GetComponent <Pick_Trigger>().Object_Picked();
			Btn_Pick.SetActive (false);
		}
	}
}

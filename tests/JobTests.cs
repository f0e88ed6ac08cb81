/*
 * Drives each player-facing job end to end through the SceneTest harness. Open loads a build index
 * after clearing PlayerPrefs and resetting the listed statics, and Do passes text commands such as
 * wait, click, enter, exit and call to Program.Command. The asserts then read active objects,
 * component fields, UI alpha, sprite names and the console text gathered in Output. Build index 0
 * holds the menus, which Open can start on a chosen screen with a chosen launch count, and indices
 * 1 and 2 are levels. Tests run one at a time because they share these statics and the console
 * writer.
 */
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job that the scripts offer, named after it.</summary>
public class JobTests : SceneTest {

    [Fact]
    public void Splash() {
        // An empty MenuScreen, the default of Open, starts the splash sequence instead of a menu.
        Open(0);
        Assert.True(Shown("Disclaimer"));
        Do("wait 3.5");
        // At 3.5 s the fade is halfway; this overload compares both values after rounding to two
        // decimal places, so 0.496 would pass.
        Assert.Equal(0.5f, Alpha("FadeScreen"), 2);
        // The clock now stands at 5.1 s, by which point the disclaimer has given way to the logo.
        Do("wait 1.6");
        Assert.False(Shown("Disclaimer"));
        Assert.True(Shown("AccountLogo"));
        // At 9.1 s the splash is gone and the main menu's play button tween has been opened.
        Do("wait 4");
        Assert.False(Shown("SplashPanel"));
        Assert.True(Shown("MainMenuPanel"));
        Assert.True(Get<EasyTween>("MenuButton_Play").opened);
    }

    [Fact]
    public void ReturnToTheMenu() {
        // A MenuScreen of "MainMenu" skips the splash and goes straight to the menu.
        Open(0, "MainMenu");
        Assert.True(Shown("MainMenuPanel"));
        Assert.False(Shown("SplashPanel"));
        // The screen name is cleared once it has been used, so it acts on a single load only.
        Assert.Equal(string.Empty, GameManager.MenuScreen);
        // A launch count of 2 makes the rate panel show over level select.
        Open(0, "LevelSelect", 2);
        Assert.True(Shown("LevelSelectPanel"));
        Assert.True(Shown("RatePanel"));
        // "Credits" brings up the splash panel rather than a menu panel.
        Open(0, "Credits");
        Assert.True(Shown("SplashPanel"));
    }

    [Fact]
    public void Play() {
        Open(0, "MainMenu");
        // The 4 s wait covers the menu-to-level-select transition.
        Do("click Menu BtnPlay", "wait 4");
        Assert.False(Shown("MainMenuPanel"));
        Assert.True(Shown("LevelSelectPanel"));
        // Ad calls are only checked through the lines they write to the captured console.
        Assert.Contains("Chartboost", Output.ToString());
        Assert.Contains("banner shown", Output.ToString());
    }

    [Fact]
    public void Back() {
        Open(0, "LevelSelect");
        Do("click Menu BtnBack", "wait 3");
        Assert.False(Shown("LevelSelectPanel"));
        Assert.True(Shown("MainMenuPanel"));
    }

    [Fact]
    public void LaunchALevel() {
        Open(0, "LevelSelect");
        // Choosing level 3 loads build index 3 after about 3 s, and the launch counter rises from
        // the 0 that Open set to 1.
        Do("click Menu LevelLoader 3", "wait 3.1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, GameManager.RatePopUpCounter);
        Assert.Contains("Unity ad", Output.ToString());
        Assert.Contains("banner hidden", Output.ToString());
    }

    [Fact]
    public void Links() {
        Open(0, "MainMenu");
        // Each link button writes an OpenURL line; the rate button also stores RateClicked as 1,
        // which later blocks the rate prompt.
        Do("click Menu Rateus", "click Menu Moregames", "click Menu Policy_Btn");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.stealth", Output.ToString());
        Assert.Contains("OpenURL: https://example.com/games", Output.ToString());
        Assert.Contains("OpenURL: https://example.com/privacy", Output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("RateClicked"));
    }

    [Fact]
    public void RatePrompt() {
        // Two launches open the rate popup's tween on arrival.
        Open(0, "LevelSelect", 2);
        Assert.True(Get<EasyTween>("RatePopUp").opened);
        Do("click Menu RatePanel_Close", "wait 0.8");
        Assert.False(Shown("RatePanel"));
        // Closing the panel sets the launch counter back to 0, which restarts the count towards
        // the next prompt.
        Assert.Equal(0, GameManager.RatePopUpCounter);
    }

    [Fact]
    public void LevelOpening() {
        // Chapter and task texts are filled in for level 1 as soon as the scene loads.
        Open(1);
        Assert.Equal("Chapter 1", Get<Text>("Txt_Chapter").text);
        Assert.Equal("Reach the exit of level 1", Get<Text>("Txt_Task").text);
        // The fade image starts fully opaque.
        Assert.Equal(1.0f, Alpha("FadeImage"));
        // Level_Start appears between 0.98 s and 1.02 s, so the test pins it to about one second
        // after load.
        Do("wait 0.98");
        Assert.False(Shown("Level_Start"));
        Do("wait 0.04");
        Assert.True(Shown("Level_Start"));
        // The screen size is written to the console during level start.
        Assert.Contains("Screen: 1024x576", Output.ToString());
        // The start button opens the panel tween first; only after a further second does
        // Level_Start give way to the dialogue.
        Do("click UI Btn_LevelStart");
        Assert.True(Get<EasyTween>("Panel_Anim").opened);
        Do("wait 1");
        Assert.False(Shown("Level_Start"));
        Assert.True(Shown("Dialogues"));
    }

    [Fact]
    public void Story() {
        Open(1);
        Do("wait 1", "click UI Btn_LevelStart", "wait 1.5");
        // After 1.5 s of typing, the dialogue text has begun with the level's story line.
        Assert.StartsWith("Level 1 b", Get<Text>("Dialogues").text);
        // Two skip presses set the typing speed to 0.025, and the rest of the text then finishes
        // within 4 s.
        Do("click Dialogues Btn_Skip", "click Dialogues Btn_Skip");
        Assert.Equal(0.025f, Get<AutoType>("Dialogues").Speed);
        Do("wait 4");
        Assert.False(Shown("Dialogues"));
    }

    [Fact]
    public void LevelComplete() {
        Open(1);
        // Entering the win zone with the Player tag shows the complete panel after a delay under
        // 2.1 s.
        Do("enter WinZone Player", "wait 2.1");
        Assert.True(Shown("Level_Complete"));
        Assert.False(Shown("MiniMap"));
        // The first entry of sticks is hidden along with the minimap.
        Assert.False(GameManager.UC.TC.sticks[0].visible);
        // The key was cleared by Open, so GetInt gives 0; finishing level 1 then stores 2.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Contains("ironSource", Output.ToString());
    }

    [Fact]
    public void LevelFail() {
        Open(1);
        // The camera is a lose trigger, and its own cause text is shown on the fail panel.
        Do("enter SecurityCamera Player", "wait 2.1");
        Assert.True(Shown("Level_Fail"));
        Assert.False(Shown("InGame"));
        Assert.Equal("You were caught in the security camera.", Get<Text>("Txt_Level_Failed").text);
        Assert.Contains("ironSource", Output.ToString());
    }

    [Fact]
    public void PauseAndResume() {
        Open(1);
        // After pausing, the time scale is 0 and the in-game controls are hidden.
        Do("click UI _Btn_Pause", "wait 2");
        Assert.Equal(0.0f, Time.timeScale);
        Assert.True(Shown("Level_Pause"));
        Assert.False(Shown("MiniMap"));
        Assert.False(Shown("Btn_Pause"));
        Assert.Contains("ironSource", Output.ToString());
        // Resume first opens the panel tween, and the time scale is back at 1 one second later.
        Do("click UI Btn_Resume");
        Assert.True(Get<EasyTween>("Panel_Anim").opened);
        Do("wait 1");
        Assert.Equal(1.0f, Time.timeScale);
        Assert.False(Shown("Level_Pause"));
        Assert.True(Shown("Btn_Pause"));
        Assert.True(Shown("MiniMap"));
    }

    [Fact]
    public void AfterALevel() {
        Open(2);
        Do("click UI Btn_Restart", "wait 0.02");
        // Splitting on the load line and subtracting 1 counts its occurrences: one from Open and
        // one from Restart gives 2.
        Assert.Equal(2, Output.ToString().Split("Scene loaded: 2 Level2").Length - 1);
        Do("click UI Btn_LevelSelect", "wait 0.02");
        Assert.True(Shown("LevelSelectPanel"));
        Open(1);
        // Leaving from the pause menu has to bring the time scale back to 1, or the loaded menu
        // would stay frozen.
        Do("click UI _Btn_Pause", "click UI Btn_LevelSelect", "wait 0.02");
        Assert.Equal(1.0f, Time.timeScale);
        Open(1);
        Do("click UI Btn_MainMenu", "wait 0.02");
        Assert.True(Shown("MainMenuPanel"));
        Open(1);
        // Next shows a loading screen with text about the finished level, then returns to build
        // index 0 on level select after 5 s.
        Do("click UI Btn_Next", "wait 1");
        Assert.True(Shown("Level_Load"));
        Assert.StartsWith("After level 1", Get<Text>("Txt_NextLvl").text);
        Do("wait 5");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("LevelSelectPanel"));
    }

    [Fact]
    public void Car() {
        Open(1);
        // The enter-car button shows only while the player is inside the gate, so an exit hides it
        // again.
        Do("enter CarGate Player", "exit CarGate Player");
        Assert.False(Shown("Btn_EnterCar"));
        Do("enter CarGate Player");
        Assert.True(Shown("Btn_EnterCar"));
        // Entering the car hides the player, switches cameras, enables car input, retargets the
        // car camera and swaps the prop lists; CarToTop undoes the player, button, input and
        // camera parts.
        Do("click UI TopToCar", "wait 2.1");
        Assert.False(Shown("Player"));
        Assert.True(Shown("CarCamera"));
        Assert.False(Shown("TopDownCamera"));
        Assert.True(Get<VehicleStandardInput>("Car").enabled);
        Assert.Same(Get<Transform>("CarTarget"), Get<VehicleCameraController>("VCC").target);
        Assert.True(Shown("CarProps"));
        Assert.False(Shown("StreetProps"));
        Assert.True(Shown("Btn_ExitCar"));
        Do("click UI CarToTop", "wait 2.1");
        Assert.True(Shown("Player"));
        Assert.False(Shown("Btn_ExitCar"));
        Assert.False(Get<VehicleStandardInput>("Car").enabled);
        Assert.True(Shown("TopDownCamera"));
    }

    [Fact]
    public void WeaponsAndAttacks() {
        Open(1);
        // The first pickup puts the Bat sprite on the attack image.
        Do("enter WeaponPickup Player");
        Assert.Equal("Bat", Sprite("Attack_Image"));
        // A second pickup swaps the attack button for the stun button.
        Do("enter WeaponPickup Player");
        Assert.False(Shown("Btn_Attack"));
        Assert.True(Shown("Btn_Stun"));
        // Each action button sets its own animator bool.
        Do("click UI _Btn_StunAttack", "click UI _Btn_Stealth", "click UI _Btn_Shackle");
        Animator animator = Get<Animator>("Player");
        Assert.True(animator.GetBool("Attack") && animator.GetBool("Stealth") && animator.GetBool("Shackle"));
        // The stun button locks after use and unlocks once 5 s have passed, so 5.02 s just crosses
        // that line.
        Assert.False(Get<Button>("Btn_Stun").interactable);
        Do("wait 5.02");
        Assert.True(Get<Button>("Btn_Stun").interactable);
    }

    [Fact]
    public void RunCrouchChangeCharacter() {
        Open(1);
        // Running shows the Walk sprite and sets the companion's patrol speed to 1.75; crouching
        // sets IsCrouch and shows the Stand sprite.
        Do("click UI Run_Toggle", "click UI Crouch_Toggle", "wait 2");
        Assert.Equal("Walk", Sprite("Btn_Run"));
        Assert.Equal(1.75f, Get<v_AICompanion>("Companion").patrolSpeed);
        Assert.True(GameManager.IsCrouch);
        Assert.Equal("Stand", Sprite("Btn_Crouch"));
        Do("click UI ChangeCharacter", "wait 0.5");
        // The character-change fade reads 0.25 at 0.5 s and has cleared by 3 s.
        Assert.Equal(0.25f, Alpha("FadeImage"), 2);
        Do("wait 2.5");
        Assert.Equal(0.0f, Alpha("FadeImage"), 2);
    }

    [Fact]
    public void Companion() {
        Open(1);
        // The companion still follows on the same step; the Stay state appears only after one 0.02
        // s wait.
        Do("call GameManager RemoveFallow false");
        Assert.Equal(v_AICompanion.CompanionState.Follow, Get<v_AICompanion>("Companion").companionState);
        Do("wait 0.02");
        Assert.Equal(v_AICompanion.CompanionState.Stay, Get<v_AICompanion>("Companion").companionState);
        Do("enter CompanionZone Player");
        Assert.Equal(v_AICompanion.CompanionState.Follow, Get<v_AICompanion>("Companion").companionState);
    }

    [Fact]
    public void PickUp() {
        Open(1);
        // The pick button shows only while the player stays inside the item's trigger.
        Do("enter Key Player", "exit Key Player");
        Assert.False(Shown("Btn_Pick"));
        Do("enter Key Player");
        Assert.True(Shown("Btn_Pick"));
        // Picking hides the item and the button, and clears ObjectToPick.
        Do("click UI _Btn_Pick");
        Assert.False(Shown("Key"));
        Assert.False(Shown("Btn_Pick"));
        Assert.Null(GameManager.ObjectToPick);
    }

    [Fact]
    public void Triggers() {
        Open(1);
        Do("enter Door Player", "wait 1");
        // The door fade is halfway at 1 s, and the door swaps from closed to open only by 2 s.
        Assert.Equal(0.5f, Alpha("Fade_Screen"), 2);
        Assert.False(Shown("DoorOpen"));
        Do("wait 1");
        Assert.True(Shown("DoorOpen"));
        Assert.False(Shown("DoorClosed"));
        // A Player-tagged entry leaves the enemy in place; only the Knife entries that follow
        // remove enemies.
        Do("enter Enemy1 Player", "enter CompanionZone Player");
        Assert.True(Shown("Enemy1"));
        Do("enter Enemy1 Knife", "enter Enemy2 Knife", "wait 2.1");
        Assert.False(Shown("Enemy1"));
        // Two kills complete the level here; RuleTests shows that fewer do not.
        Assert.Equal(2, GameManager.EnemiesKilled);
        Assert.True(Shown("Level_Complete"));
        Assert.Equal("Take your companion along", Get<Text>("Txt_Task").text);
    }

    [Fact]
    public void LockResult() {
        Open(1);
        // A successful lock result leaves the level running and fades the screen to 0.95; a failed
        // one fails with the pins cause.
        Do("call GameManager ReturnFromLock true", "wait 2.1");
        Assert.False(Shown("Level_Fail"));
        Assert.Equal(0.95f, Alpha("Fade_Screen"), 2);
        Do("call GameManager ReturnFromLock false", "wait 2.1");
        Assert.True(Shown("Level_Fail"));
        Assert.Equal("You are out of pins.", Get<Text>("Txt_Level_Failed").text);
    }

    [Fact]
    public void HudCalls() {
        Open(1);
        // Health bars fill as current over maximum, so 30 of 120 gives 0.25 and 60 of 120 gives
        // 0.5.
        Do("call GameManager UpdateHealthBar 30 120", "call GameManager UpdateCompanionHealthBar 60 120",
            "call GameManager SwitchButton false", "call GameManager StealthButton true", "call GameManager Txt_Crouch true",
            "call GameManager ShackleButton true", "call GameManager Txt_Shackle true", "call GameManager Txt_Sneak true",
            "call GameManager Change_Task Open the gate", "click UI AllowMovement false", "call GameManager ChangeFoucs Knife");
        Assert.Equal(0.25f, Get<Image>("Health_Fill_Image").fillAmount);
        Assert.Equal(0.5f, Get<Image>("Companion_Fill_Image").fillAmount);
        Assert.False(Shown("Btn_Switch"));
        Assert.True(Shown("Btn_Stealth") && Shown("Txt_Crouch") && Shown("Btn_Shackle") && Shown("Txt_Shackle") && Shown("Txt_Sneak"));
        Assert.Equal("Open the gate", Get<Text>("Txt_Task").text);
        Assert.False(GameManager.AllowMovement);
        // Focusing moves the knife under FocusPanel and blocks movement; removing focus puts it
        // back under TopDownController and restores movement.
        Assert.Equal("FocusPanel", Get<Transform>("Knife").parent.gameObject.name);
        Do("click UI RemoveFoucus Knife");
        Assert.False(Shown("FocusPanel"));
        Assert.Equal("TopDownController", Get<Transform>("Knife").parent.gameObject.name);
        Assert.True(GameManager.AllowMovement);
    }

    [Fact]
    public void TimedObjects() {
        Open(1);
        AutoObject timer = Get<AutoObject>("Timer");
        // The timed object is still hidden at 4.9 s and shows at 5 s, together with the smoke.
        Do("wait 4.9");
        Assert.False(Shown("TimerObject"));
        Do("wait 0.1");
        Assert.True(Shown("TimerObject") && Shown("Smoke"));
        timer.Check_Win = true;
        timer.Time_ToWin = 3;
        // Turning the object off and on again runs its timing anew with the new win fields; 3 s
        // plus the complete delay fits within 5.1 s.
        timer.gameObject.SetActive(false);
        timer.gameObject.SetActive(true);
        Do("wait 5.1");
        Assert.True(Shown("Level_Complete"));
    }

    [Fact]
    public void CutSceneAnimation() {
        Open(1);
        Animator animator = Get<Animator>("CutScene");
        Do("wait 0.02");
        // The Counter is checked over 12 cycles: it stays between 1 and 4, holds for 6.98 s and
        // changes by 7 s.
        for (int i = 0; i < 12; i++) {
            int previous = animator.GetInteger("Counter");
            Assert.InRange(previous, 1, 4);
            Do("wait 6.98");
            Assert.Equal(previous, animator.GetInteger("Counter"));
            Do("wait 0.02");
            Assert.NotEqual(previous, animator.GetInteger("Counter"));
        }
    }
}

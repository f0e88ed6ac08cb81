/*
 * Pins the branches that the jobs rest on. Each test changes fields, statics or PlayerPrefs after
 * Open, so the scene's scripts read the new values, and then checks a bounded case. The cases are
 * the unlock cap, the rate prompt's launch count, trigger tags and causes, weapon list wrap, stun
 * recharge under pause, car speed, timer flags, dialogue endings and kill quotas.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : SceneTest {

    /// <summary>
    /// Level 1 with 3 unlocked stays at 3, because only the furthest level raises the count; level
    /// 3 raises 3 to 4; level 10 stays at 10 and shows the last panel instead of the complete
    /// panel.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 3)]
    [InlineData(3, 3, 4)]
    [InlineData(10, 10, 10)]
    public void LevelCompleteUnlocksOnlyFromTheFurthestLevelAndNeverPast10(int level, int unlocked, int expected) {
        Open(level);
        // Open clears PlayerPrefs, so the unlock count has to be set after it.
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        Do("enter WinZone Player", "wait 2.1");
        Assert.Equal(expected, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(level == 10, Shown("Level_Last_Panel"));
        Assert.Equal(level != 10, Shown("Level_Complete"));
    }

    [Fact]
    public void RatePromptOnlyAtExactlyTwoLaunchesAndNotAfterRateOrNotNow() {
        // One launch is not enough for the prompt.
        Open(0, "LevelSelect", 1);
        Assert.False(Shown("RatePanel"));
        Open(0, "LevelSelect", 2);
        Do("click Menu RatePanel_NotNow", "wait 0.8");
        Assert.False(Shown("RatePanel"));
        // Even with the counter set back to 2, returning to level select after Not Now shows no
        // prompt.
        GameManager.RatePopUpCounter = 2;
        Do("click Menu BtnBack", "wait 3", "click Menu BtnPlay", "wait 4");
        Assert.True(Shown("LevelSelectPanel"));
        Assert.False(Shown("RatePanel"));
        Open(0, "LevelSelect", 2);
        // Rate opens the store link and closes the panel.
        Do("click Menu _RatePanelRate");
        Assert.False(Shown("RatePanel"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.stealth", Output.ToString());
        Open(0, "MainMenu", 2);
        // With RateClicked stored, Play shows no prompt and the counter reads 0.
        PlayerPrefs.SetInt("RateClicked", 1);
        Do("click Menu BtnPlay", "wait 4");
        Assert.False(Shown("RatePanel"));
        Assert.Equal(0, GameManager.RatePopUpCounter);
    }

    [Fact]
    public void LoseTriggerKeepsItsOwnCauseAndAnotherTagLeavesATriggerAlone() {
        Open(1);
        // The cause text is read from the trigger, so a value set here is the one shown on
        // failure.
        Get<TriggerSystem>("SecurityCamera").Level_Failed_Cause = "A guard saw you.";
        // A Knife-tagged entry does not fire a Player trigger.
        Do("enter SecurityCamera Knife", "wait 2.1");
        Assert.False(Shown("Level_Fail"));
        Do("enter SecurityCamera Player", "wait 2.1");
        Assert.Equal("A guard saw you.", Get<Text>("Txt_Level_Failed").text);
    }

    [Fact]
    public void PlainSwitchMakeChildRemoveChildAndStopPlayerMovement() {
        Open(1);
        TriggerSystem door = Get<TriggerSystem>("Door");
        // Without the fade, the switch happens on entry with no wait.
        door.Use_Fade = false;
        door.MakeChild = true;
        door.StopPlayerMovement = true;
        Do("enter Door Player");
        Assert.True(Shown("DoorOpen"));
        // MakeChild parents the player to the door, and StopPlayerMovement turns off
        // AllowMovement.
        Assert.Same(door.transform, Get<Transform>("Player").parent);
        Assert.False(GameManager.AllowMovement);
        door.MakeChild = false;
        // RemoveChild clears the player's parent, and ToDisable hides the door object itself.
        door.RemoveChild = true;
        door.ToDisable = true;
        Do("enter Door Player");
        Assert.Null(Get<Transform>("Player").parent);
        Assert.False(Shown("Door"));
    }

    [Fact]
    public void WeaponListWrapsAndOnlyPistolSwapsInTheStunButton() {
        Open(1);
        // Switching with only the starting weapon wraps back to the Knife.
        Do("click UI Switch_Weapon");
        Assert.Equal("Knife", Sprite("Attack_Image"));
        Do("enter WeaponPickup Player", "enter WeaponPickup Player");
        Assert.True(Shown("Btn_Stun"));
        // Switching away from the stun weapon restores the attack button and sets the animator's
        // Weapon integer to 0.
        Do("click UI _Btn_Switch");
        Assert.Equal("Knife", Sprite("Attack_Image"));
        Assert.True(Shown("Btn_Attack"));
        Assert.False(Shown("Btn_Stun"));
        Assert.Equal(0, Get<Animator>("Player").GetInteger("Weapon"));
        Do("enter WeaponPickup Player", "click UI Switch_Weapon", "click UI Switch_Weapon");
        Assert.Equal("Knife", Sprite("Attack_Image"));
    }

    [Fact]
    public void StunRechargeTakesFiveSecondsAndHoldsWhilePaused() {
        Open(1);
        Do("enter WeaponPickup Player", "enter WeaponPickup Player", "click UI _Btn_StunAttack", "wait 2.5");
        // Partway through the 5 s recharge, the fill reads 0.55 to two decimals.
        Assert.Equal(0.55f, Get<Image>("Stun_Fill_Image").fillAmount, 2);
        // The 5 s spent paused does not count: 2.5 s before and 2.4 s after make 4.9 s, so the
        // button is still locked, and 0.2 s more unlocks it and hides the fill.
        Do("click UI _Btn_Pause", "wait 5", "click UI Btn_Resume", "wait 2.4");
        Assert.False(Get<Button>("Btn_Stun").interactable);
        Do("wait 0.2");
        Assert.True(Get<Button>("Btn_Stun").interactable);
        Assert.False(Shown("Stun_Fill_Image"));
    }

    [Fact]
    public void ExitButtonFollowsTheCarSpeedAndInitCarLeavesTheListsAlone() {
        Open(1);
        // The InitCar gate leaves the prop lists as they were, unlike the car gate.
        Do("enter InitCarGate Player", "click UI TopToCar", "wait 2.1");
        Assert.False(Shown("CarProps"));
        Assert.True(Shown("StreetProps"));
        Assert.True(Shown("Btn_ExitCar"));
        Rigidbody car = Get<Rigidbody>("InitCar");
        Assert.False(car.isKinematic);
        // At a speed of 3 the exit button is hidden, and at 0.1 it shows again.
        car.velocity = new Vector3(0.0f, 0.0f, 3.0f);
        Do("wait 0.02");
        Assert.False(Shown("Btn_ExitCar"));
        car.velocity = new Vector3(0.0f, 0.0f, 0.1f);
        Do("wait 0.02");
        Assert.True(Shown("Btn_ExitCar"));
    }

    [Fact]
    public void AutoObjectActiveOverridesDeActivateAndHidingItselfLosesTheWin() {
        Open(1);
        AutoObject timer = Get<AutoObject>("Timer");
        timer.Object.SetActive(true);
        // With Active off and Deactivate_This on, both the timed object and the timer are hidden
        // by 5 s, and no win comes even 9 s in, past Time_ToWin 6.
        timer.Active = false;
        timer.Deactivate_This = true;
        timer.Check_Win = true;
        timer.Time_ToWin = 6;
        timer.gameObject.SetActive(false);
        timer.gameObject.SetActive(true);
        Do("wait 5");
        Assert.False(Shown("TimerObject"));
        Assert.False(Shown("Timer"));
        Do("wait 4");
        Assert.False(Shown("Level_Complete"));
        timer.Deactivate_This = false;
        timer.DeActivate = true;
        timer.Time_ToWin = 1;
        // With DeActivate on and GameOver set, the timed object still shows and no win follows.
        GameManager.GameOver = true;
        timer.gameObject.SetActive(true);
        Do("wait 5");
        Assert.True(Shown("TimerObject"));
        Assert.False(Shown("Level_Complete"));
    }

    [Fact]
    public void AutoTypeEndsWithFadeObjWinOrCheckFade() {
        Open(1);
        // A new inactive object serves as the dialogue's Fade_Obj.
        GameObject fadeObj = new GameObject("Fade_Obj");
        fadeObj.SetActive(false);
        GameObject dialogues = GameManager.UC.Dialogues;
        AutoType story = dialogues.GetComponent<AutoType>();
        story.Fade_Obj = fadeObj;
        // WinTrigger shows Fade_Obj when typing ends, keeps the dialogue up and completes the
        // level 2.1 s later.
        story.WinTrigger = true;
        dialogues.SetActive(true);
        Do("wait 4.5");
        Assert.True(Shown("Fade_Obj"));
        Assert.True(Shown("Dialogues"));
        Do("wait 2.1");
        Assert.True(Shown("Level_Complete"));
        Open(1);
        story = GameManager.UC.Dialogues.GetComponent<AutoType>();
        story.Fade_Obj = fadeObj;
        // Check_Fade with an inactive Fade_Obj leaves it inactive and closes the dialogue instead.
        story.Check_Fade = true;
        fadeObj.SetActive(false);
        GameManager.UC.Dialogues.SetActive(true);
        Do("wait 4.5");
        Assert.False(fadeObj.activeSelf);
        Assert.False(Shown("Dialogues"));
    }

    [Fact]
    public void KillsShortOfLevelEnemiesDoNotComplete() {
        Open(1);
        // One kill is short of the quota.
        Do("enter Enemy1 Knife", "wait 2.1");
        Assert.False(Shown("Level_Complete"));
        // Even with EnemiesToKill set to 0, a second kill in this order does not complete the
        // level.
        GameManager.EnemiesToKill = 0;
        Do("enter Enemy2 Knife", "wait 2.1");
        Assert.False(Shown("Level_Complete"));
    }
}

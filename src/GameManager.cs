/*
 * Controls the level: Awake resets shared static state and fills the UI texts, and other scripts
 * use its static fields and methods to raise flags or toggle UI through the UIController held in
 * UC. Update polls Level_Complete and Level_Failed, starts the matching end coroutine once and
 * clears the flag. TopDownToCar and CarToTopDown swap between on-foot and driving scene objects
 * behind a two-second black fade. While driving, FixedUpdate shows the exit-car button only when
 * the car has nearly stopped. The button handlers route to the player's Attack_System and the
 * companion's v_AICompanion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour{

   
    public GameObject Player;
    public static GameObject Current_Player;

    [Header("Companion Data")]
    public bool ActivateCompanion;
    public  GameObject Companion;
    public static GameObject _Companion;
    public static bool Fallow_Player = true;
    public static string MenuScreen = string.Empty;
    private static bool UpdateFallowState;
    public static bool AllowMovement = true;

    [Header("UI_Data")]
    public UIController uicontroller;
    
    public static UIController UC;

    /// <summary>
    /// Set by other scripts and consumed by Update, which clears it so each request starts its
    /// coroutine only once.
    /// </summary>
    public static bool Level_Complete;
    public static bool Level_Failed;
    
    public int LevelEnemies;
    public static int EnemiesKilled;
    public static int EnemiesToKill;

    public string Txt_Chapter;
    public string Txt_LvlDescription;
    public string[] Starting_Story;
    public string StartPanelText;
    public string InstructionText;
    
    [Header("Specific_Data")]
    
    public static bool C;
    public static bool IsCrouch;
    
    public VehicleCameraController VCC;
    public static GameObject Current_Car_Gate;
    public static GameObject Current_Car;
    private Rigidbody Current_Car_Rigidbody;
    [HideInInspector]
    public bool Check_Car_Speed;

    [Header("Story_Data")]
    public string[] Story;
    public string Next_LevelStory;

    public static bool Run_;

    public GameObject Fade_Screen;
    public static Fade_ Fade_Script;
    
    public GameObject[] ActivateOnCar;
    public GameObject[] DeActivateOnCar;
    public bool ActivateObj;

    public static bool GameOver;
    public static string LevelFailed_Cause;

    public static GameObject ObjectToPick;
    public GameObject MiniMap;
    
    public GameObject[] DeactivateOnLoose;
    public static int RatePopUpCounter;
    public static bool DontShowPop;
    /// <summary>
    /// Static fields keep their values across scene loads, so counts and state flags are reset here
    /// before other scripts read them.
    /// </summary>
    void Awake() {

        EnemiesKilled = 0;
        EnemiesToKill = 0;
        if(Companion != null){
            _Companion = Companion;
        }
        Current_Player = Player;
        Run_ = false;
        GameOver = false;
        AllowMovement = true;
        UC = uicontroller;

        EnemiesToKill = LevelEnemies;
        UC.Txt_Task.text = InstructionText;
        UC.Txt_Chapter.text = Txt_Chapter;
        UC.Txt_LvlDescription.text = Txt_LvlDescription;
        Fade_Script = Fade_Screen.GetComponent<Fade_>();
        // Starts fully black and fades out over two seconds to reveal the level.
        FadeFromBlack(UC.FadeImage);
    }

    void Start() {
        Screen.SetResolution(1024, 576, true);
        // Coroutines are started by name here and elsewhere, so renaming a coroutine method breaks
        // the call without a compile error.
        StartCoroutine("LevelStart");
    }
    
    public void Change_Character()
    {
        StartCoroutine("Switch_Player");
    }

    /// <summary>
    /// The black fade runs for only one second of its two. FadeFromBlack then snaps alpha to 1 and
    /// fades out over two seconds.
    /// </summary>
    IEnumerator Switch_Player(){
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(1.0f);
        FadeFromBlack(UC.FadeImage);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Fill is the health ratio; for example, 30 of 120 gives 0.25.
    /// </summary>
    public static void UpdateHealthBar(float CurrentHealth, float TotalHealth){
        UC.Health_Fill_Image.fillAmount = CurrentHealth / TotalHealth;
    }
    public static void UpdateCompanionHealthBar(float CurrentHealth, float TotalHealth){
        UC.Companion_Fill_Image.fillAmount = CurrentHealth / TotalHealth;
    }

    void Update() {

        if (Level_Complete) {
            StartCoroutine("LevelComplete");
            Level_Complete = false;
        }

        if (Level_Failed) {
            StartCoroutine("LevelFail");
            Level_Failed = false;
        }

        // The static RemoveFallow cannot reach the instance Companion field, so it sets a flag
        // that this block applies on the next frame.
        if(UpdateFallowState){
            if(Fallow_Player){
                Companion.GetComponent<v_AICompanion>().companionState = v_AICompanion.CompanionState.Follow;
            }else{
                Companion.GetComponent<v_AICompanion>().companionState = v_AICompanion.CompanionState.Stay;
            }
            UpdateFallowState = false;
        }
    }

    public static void SwitchButton(bool Condition) {
        UC.Btn_Switch.SetActive(Condition);
    }
    
    public static void StealthButton(bool Condition){
        UC.Btn_Stealth.SetActive(Condition);
    }

    public static void Txt_Crouch(bool Condition){
        UC.Txt_Crouch.SetActive(Condition);
    }

    public static void ShackleButton(bool Condition) {
        UC.Btn_Shackle.SetActive(Condition);
    }
    
    public static void Txt_Shackle(bool Condition) {
        UC.Txt_Shackle.SetActive(Condition);
    }

    public static void Txt_Sneak(bool Condition) {
        UC.Txt_Sneak.SetActive(Condition);
    }

    /// <summary>
    /// Moves Obj under the focus panel so it shows on that panel. RemoveFocus reverses this by
    /// reparenting it under the top-down controller and re-enabling movement.
    /// </summary>
    public static void ChangeFoucs(GameObject Obj) {
        UC.FocusPanel.SetActive(true);
        Obj.transform.parent = UC.FocusPanel.transform;
    }

    public static void RemoveFocus(GameObject Obj) {
        AllowMovement = true;
        UC.FocusPanel.SetActive(false);
        Obj.transform.parent = UC.TopDownController.transform;
    }

    /// <summary>
    /// Runs only while driving; TopDownToCar assigns Current_Car_Rigidbody before it turns
    /// Check_Car_Speed on.
    /// </summary>
    void FixedUpdate() {
        if(Check_Car_Speed){
            // Speeds at or below 0.1 show the exit button and higher speeds hide it. The
            // activeInHierarchy checks avoid calling SetActive on every physics step.
            if(Current_Car_Rigidbody.velocity.magnitude <= 0.1f && !UC.Btn_ExitCar.activeInHierarchy) {
                UC.Btn_ExitCar.SetActive(true);
            } else if(Current_Car_Rigidbody.velocity.magnitude > 0.1f && UC.Btn_ExitCar.activeInHierarchy) {
                UC.Btn_ExitCar.SetActive(false);
            }
        }
    }

    public static void Change_Task(string task)
    {
        UC.Txt_Task.text = task;
    }

    public IEnumerator LevelStart() {
        yield return new WaitForSeconds(1.0f);
        
        UC.Level_Start.SetActive(true);
    }

    public IEnumerator LevelComplete() {

        // Disables the first joystick GUI and hides the minimap, then waits out the two-second
        // fade before UC shows the result screen.
        GameOver = true;
        UC.TC.sticks[0].DisableGUI();
        MiniMap.SetActive(false);
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2.0f);
        UC.LevelComplete();
    }
    public IEnumerator LevelFail() {
        // Hides the listed objects and writes the failure cause before the fail screen appears.
        // Setting GameOver also stops an AutoObject win timer from completing the level afterward.
        for (int i = 0; i < DeactivateOnLoose.Length; i++)
        {
            DeactivateOnLoose[i].SetActive(false);
        }
        UC.Txt_Level_Failed.text = LevelFailed_Cause;
        GameOver = true;
        UC.TC.sticks[0].DisableGUI();
        MiniMap.SetActive(false);
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2.0f);
        UC.LevelFail();
    }

    /// <summary>
    /// Requires Current_Car_Gate to be set to a child of the car, because its parent is treated as
    /// the car.
    /// </summary>
    public IEnumerator TopDownToCar() {
        FadeToBlack(UC.FadeImage);
        UC.TC.sticks[0].DisableGUI();
        yield return new WaitForSeconds(2.0f);
        for (int i = 0; i < UC.TopDownScene.Length; i++)
        {
            UC.TopDownScene[i].SetActive(false);
        }
        for (int i = 0; i < UC.Car_Scene.Length; i++)
        {
            UC.Car_Scene[i].SetActive(true);
        }

        Current_Car = Current_Car_Gate.transform.parent.gameObject;
        Current_Car_Rigidbody = Current_Car.GetComponent<Rigidbody>();
        // The player is parented to the gate and deactivated, so it travels with the car while
        // hidden.
        Current_Player.transform.parent = Current_Car_Gate.transform;
        Current_Car_Gate.transform.parent.GetComponent<VehicleStandardInput>().enabled = true;
        VCC.target = Current_Car.GetComponent<Vehicle_Fallow_>().target;
        VCC.targetFixedPosition = Current_Car.GetComponent<Vehicle_Fallow_>().targetFixedPosition;
        // Turning off isKinematic lets physics move the car. VehicleStandardInput gives the player
        // control, and the camera targets come from Vehicle_Fallow_.
        Current_Car_Rigidbody.isKinematic = false;
        Current_Player.SetActive(false);
        Check_Car_Speed = true;
        Current_Player.transform.localEulerAngles = Vector3.zero;
        FadeFromBlack(UC.FadeImage);

        // The extra objects toggle only when ActivateObj is set and the car is not tagged InitCar.
        if(ActivateObj && Current_Car.tag != "InitCar"){
            for (int i = 0; i < ActivateOnCar.Length ; i++)
            {
                ActivateOnCar[i].SetActive(true);
            }
            for (int i = 0; i < DeActivateOnCar.Length ; i++)
            {
                DeActivateOnCar[i].SetActive(false);
            }
        }
    }

    public IEnumerator CarToTopDown() {
        FadeToBlack(UC.FadeImage);
        yield return new WaitForSeconds(2.0f);
        for (int i = 0; i < UC.TopDownScene.Length; i++)
        {
            UC.TopDownScene[i].SetActive(true);
        }
        for (int i = 0; i < UC.Car_Scene.Length; i++)
        {
            UC.Car_Scene[i].SetActive(false);
        }
        UC.TC.sticks[0].EnableGUI();
        Current_Car.GetComponent<VehicleStandardInput>().enabled = false;
        Current_Car_Rigidbody.isKinematic = true;
        Current_Player.transform.parent = null;
        Current_Car = null;
        Current_Car_Rigidbody = null;
        Current_Player.SetActive(true);
        // Clearing Check_Car_Speed stops FixedUpdate from reading the rigidbody reference nulled
        // just above.
        Check_Car_Speed = false;
        FadeFromBlack(UC.FadeImage);
        UC.Btn_ExitCar.SetActive(false);
           }

    /// <summary>
    /// The color is set to opaque black, then the renderer alpha is forced to 0 and cross-faded to
    /// 1 over two seconds. The fade uses scaled time, since ignoreTimeScale is false.
    /// </summary>
    public void FadeToBlack(Image blackScreen){
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(0.0f);
        blackScreen.CrossFadeAlpha(1.0f, 2.0f, false);
    }
    private void FadeFromBlack(Image blackScreen){
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(1.0f);
        blackScreen.CrossFadeAlpha(0.0f, 2.0f, false);
    }



    #region FadeSystem
    /// <summary>
    /// Both outcomes run a fade with no objects to toggle. Failure also sets the cause and the fail
    /// flag, which Update handles on the next frame.
    /// </summary>
    public static void ReturnFromLock(bool Pass) {
        if (Pass) {
            Fade_Script.Fade_Func(new GameObject[0], new GameObject[0]);
        } else {
            Fade_Script.Fade_Func(new GameObject[0], new GameObject[0]);
            Level_Failed = true;
            LevelFailed_Cause = "You are out of pins.";
        }

    }
    #endregion


    #region Buttons

    public void Stealth() {
        Current_Player.GetComponent<Attack_System>().Stealth_Attack();
    }

    public void Shackle() {
        Current_Player.GetComponent<Attack_System>().Shackle_Attack();
    }
    public void Attack() {
        Current_Player.GetComponent<Attack_System>().Attack();
    }

    public void Switch_Weapon() {
        string CurrentAttack = Current_Player.GetComponent<Attack_System>().Switch_Weapon();
        
        // A Pistol result shows the stun button in place of attack. Any other result shows attack
        // and takes the Weapons sprite whose name matches it, leaving the sprite unchanged if none
        // does.
        if (CurrentAttack == "Pistol") {
            UC.Btn_Attack.SetActive(false);
            UC.Btn_Stun.SetActive(true);
        } else {
            UC.Btn_Attack.SetActive(true);
            UC.Btn_Stun.SetActive(false);

            for (int i = 0; i < UC.Weapons.Length; i++)
            {
                if (UC.Weapons[i].name == CurrentAttack) {
                    UC.Attack_Image.sprite = UC.Weapons[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Entering run mode shows the Walk sprite on the button and sets the companion's patrol speed
    /// to 1.75. Leaving it restores the Run sprite and speed 1.
    /// </summary>
    public void Run_Toggle() {
        if (!Run_) {
            UC.Btn_Run.GetComponent<Image>().sprite = UC.Walk;
            Companion.GetComponent<v_AICompanion>().patrolSpeed = 1.75f;
            Run_ = true;
        } else {
            UC.Btn_Run.GetComponent<Image>().sprite = UC.Run;
            Companion.GetComponent<v_AICompanion>().patrolSpeed = 1;
            Run_ = false;
        }
    }

    public void Crouch_Toggle()
    {
        IsCrouch = !IsCrouch;
    }
    #endregion

    public static void RemoveFallow(bool Condition){
        Fallow_Player = Condition;
        UpdateFallowState = true;
    }

    /// <summary>
    /// A true Condition stores Pickable and shows the pick button. A false one clears the stored
    /// object and hides the button, whatever Pickable is.
    /// </summary>
    public static void ObjectTrigger(GameObject Pickable, bool Condition){
        if(Condition){
            ObjectToPick = Pickable;
            UC.Btn_Pick.SetActive(Condition);
        }
        else{
            ObjectToPick = null;
            UC.Btn_Pick.SetActive(Condition);
        }
    }
}

// Lays out the game's scenes in code, as the Unity scene files would: the menu at build index 0
// and ten levels. Objects that a script field references are named after the field; missing art
// is a blank placeholder Sprite named after its field.
using System;
using System.Reflection;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

    /// <summary>
    /// Index 0 is the menu and indexes 1 to 10 are the levels, so SceneManager.LoadScene("Level3")
    /// finds build index 3 through Array.IndexOf.
    /// </summary>
    public static void Register() {
        Engine.Scenes = new string[11];
        Engine.Scenes[0] = "1-Menu";
        for (int i = 1; i <= 10; i++) {
            Engine.Scenes[i] = "Level" + i;
        }
        // Engine.Load passes the scene's name, and the level number is read back from it:
        // "Level10" gives 10.
        Engine.Layout = name => {
            if (name == "1-Menu") {
                Menu();
            } else {
                Level(int.Parse(name.Substring("Level".Length)));
            }
        };
    }

    static void Menu() {
        // Filling creates every GameObject field, so the panels below exist before they are
        // reparented or hidden.
        MenuControllers menu = Add<MenuControllers>(new GameObject("Menu"), true);
        // While SplashPanel or RatePanel is hidden, these children are inactive in the hierarchy,
        // and GameObject.Find skips them.
        menu.Disclaimer.transform.parent = menu.SplashPanel.transform;
        menu.AccountLogo.transform.parent = menu.SplashPanel.transform;
        menu.RatePopUp.transform.parent = menu.RatePanel.transform;
        menu.RatePopUp.AddComponent<EasyTween>();
        // This is set after Add, which gives array fields an empty array. These buttons are not
        // filled, so each gets its tween by hand.
        menu.MenuButtons = new[] { new GameObject("MenuButton_Play"), new GameObject("MenuButton_More") };
        Array.ForEach(menu.MenuButtons, b => b.AddComponent<EasyTween>());
        menu.FadeWaitTime = 1;
        menu.LoadingTime = 1;
        menu.Privacay_Link = "https://example.com/privacy";
        menu.Account_Link = "https://example.com/games";
        menu.Rate_Link = "com.example.stealth";
        // Hiding during layout prints nothing and wakes nothing. Load then wakes only scripts on
        // active objects; scripts on these panels wake when the panel is first shown.
        Hide(menu.SplashPanel, menu.MainMenuPanel, menu.LevelSelectPanel, menu.RatePanel, menu.Loading_1, menu.Loading_2, menu.AccountLogo);
    }

    static void Level(int n) {
        // GameManager is created first, so its Awake runs before UIController's, because Load
        // wakes scripts in creation order.
        GameManager gm = Add<GameManager>(new GameObject("GameManager"), true);
        UIController ui = Add<UIController>(new GameObject("UI"), true);
        gm.uicontroller = ui;
        ui.GM = gm;
        gm.Txt_Chapter = "Chapter " + n;
        gm.Txt_LvlDescription = "Level " + n + ": stay out of sight";
        gm.InstructionText = "Reach the exit of level " + n;
        gm.Next_LevelStory = "After level " + n + " the trail goes on.";
        gm.LevelEnemies = 2;

        // The player exists because filling created it. Its tag is what the "Player" triggers
        // match, and its Collider is what enter and exit pass to a trigger.
        gm.Player.tag = "Player";
        gm.Player.AddComponent<Collider>();
        gm.Player.AddComponent<Animator>();
        Add<Attack_System>(gm.Player).Weapons = new[] { "Knife", "Bat", "Pistol" };
        // Because the knife is the player's child, hiding the player hides the knife too. Its
        // "Weapon" tag and Collider pair it with the enemy triggers below.
        GameObject knife = Child("Knife", gm.Player);
        knife.tag = "Weapon";
        knife.AddComponent<Collider>();
        Add<v_AICompanion>(gm.Companion);
        // The fade screen starts fully transparent. Fade_ finds its Image on the same object.
        gm.Fade_Screen.AddComponent<Image>().canvasRenderer.SetAlpha(0.0f);
        gm.Fade_Screen.AddComponent<Fade_>();
        gm.VCC = Add<VehicleCameraController>(new GameObject("VCC"));
        Car("Car");
        // Car names its children after the car: "InitCar" gets "InitCarTarget",
        // "InitCarFixedPosition" and "InitCarGate".
        Car("InitCar").tag = "InitCar";
        gm.ActivateObj = true;
        gm.ActivateOnCar = new[] { new GameObject("CarProps") };
        gm.DeActivateOnCar = new[] { new GameObject("StreetProps") };
        gm.DeactivateOnLoose = new[] { ui.InGame };

        ui.Weapons = new[] { new Sprite { name = "Knife" }, new Sprite { name = "Bat" } };
        // Btn_ objects got an Image when they were filled, so GetComponent finds one. Crouch and
        // Run are filled sprites named after their fields.
        ui.Btn_Crouch.GetComponent<Image>().sprite = ui.Crouch;
        ui.Btn_Run.GetComponent<Image>().sprite = ui.Run;
        Add<EasyTween>(Child("Panel_Anim", ui.Level_Start));
        Add<EasyTween>(Child("Panel_Anim", ui.Level_Pause));
        ui.TC = Add<TouchController>(new GameObject("TC"));
        ui.TC.sticks = new[] { new TouchStick() };
        ui.TopDownScene = new[] { new GameObject("TopDownCamera") };
        ui.Car_Scene = new[] { new GameObject("CarCamera") };
        // AutoType is added without filling, so its Text is set by hand on the same object.
        AutoType story = Add<AutoType>(ui.Dialogues);
        story.txt = ui.Dialogues.AddComponent<Text>();
        story.story = new[] { "Level " + n + " begins.", "Stay in the shadows." };

        Trigger("WinZone", "Player").WinTrigger = true;
        Trigger("SecurityCamera", "Player").LooseTrigger = true;
        TriggerSystem door = Trigger("Door", "Player");
        door.Use_Fade = true;
        door.ObjectsToActivate = new[] { new GameObject("DoorOpen") };
        door.ObjectsToDeactivate = new[] { new GameObject("DoorClosed") };
        // There are two enemies, matching LevelEnemies 2 above. Each reacts to the "Weapon" tag
        // and has OnEnemyDead beside its trigger.
        foreach (string enemy in new[] { "Enemy1", "Enemy2" }) {
            TriggerSystem hit = Trigger(enemy, "Weapon");
            hit.Call_OnEnemyDead = true;
            hit.ToDisable = true;
            hit.gameObject.AddComponent<OnEnemyDead>();
        }
        TriggerSystem pickup = Trigger("WeaponPickup", "Player");
        pickup.IncreaseWeapon = true;
        pickup.Switch_Weapon = true;
        // Add never fills a field of a script type, so GM is set here.
        pickup.GM = gm;
        TriggerSystem companion = Trigger("CompanionZone", "Player");
        companion.Start_CompanionFallow = true;
        companion.NewInstructions = "Take your companion along";
        new GameObject("Key").AddComponent<Pick_Trigger>();
        AutoObject timer = Add<AutoObject>(new GameObject("Timer"));
        timer.Time = 5;
        timer.Object = new GameObject("TimerObject");
        timer.Smoke = new GameObject("Smoke");
        timer.Active = true;
        GameObject cutScene = new GameObject("CutScene");
        cutScene.AddComponent<Animator>();
        cutScene.AddComponent<CutSceneRandomAnimation>();

        // Every entry must be non-null, since Hide calls SetActive on each one.
        Hide(ui.Level_Start, ui.Level_Complete, ui.Level_Fail, ui.Level_Load, ui.Level_Pause, ui.Level_Last_Panel,
            ui.Btn_EnterCar, ui.Btn_ExitCar, ui.Btn_Stun, ui.Btn_Pick, ui.Btn_Stealth, ui.Btn_Shackle,
            ui.Txt_Crouch, ui.Txt_Sneak, ui.Txt_Shackle, ui.Dialogues, ui.FocusPanel, ui.Stun_Fill_Image.gameObject,
            ui.Car_Scene[0], gm.ActivateOnCar[0], door.ObjectsToActivate[0], timer.Object, timer.Smoke);
    }

    /// <summary>
    /// Adds a script with Unity's serialized defaults: empty texts and lists. With fill, each
    /// GameObject, Text, Image and Sprite field gets a new object named after the field; a
    /// Btn_ object also gets an Image and a Button.
    /// </summary>
    static T Add<T>(GameObject owner, bool fill = false) where T : MonoBehaviour, new() {
        T script = owner.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            Type type = field.FieldType;
            object value = null;
            // Fields that are already set, for example by a field initializer, are kept.
            if (field.GetValue(script) != null) {
                continue;
            }
            // Only public instance fields are visited. With or without fill, a string becomes ""
            // and any array an empty one; fields of other types, such as Transform or a List, stay
            // null.
            if (type == typeof(string)) {
                value = string.Empty;
            } else if (type.IsArray) {
                value = Array.CreateInstance(type.GetElementType(), 0);
            } else if (fill && type == typeof(Sprite)) {
                value = new Sprite { name = field.Name };
            } else if (fill && type == typeof(GameObject)) {
                // Each filled object is a new root object, not a child of the owner.
                GameObject g = new GameObject(field.Name);
                if (field.Name.StartsWith("Btn_")) {
                    g.AddComponent<Image>();
                    g.AddComponent<Button>();
                }
                value = g;
            } else if (fill && type == typeof(Text)) {
                value = new GameObject(field.Name).AddComponent<Text>();
            } else if (fill && type == typeof(Image)) {
                value = new GameObject(field.Name).AddComponent<Image>();
            }
            if (value != null) {
                field.SetValue(script, value);
            }
        }
        return script;
    }

    static TriggerSystem Trigger(string name, string tag) {
        TriggerSystem trigger = Add<TriggerSystem>(new GameObject(name));
        trigger.Tag = tag;
        return trigger;
    }

    static GameObject Car(string name) {
        GameObject car = new GameObject(name);
        // The driving input starts disabled, so it gets no Start or Update until it is enabled. It
        // is still awoken on load.
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<VehicleStandardInput>().enabled = false;
        Vehicle_Fallow_ follow = car.AddComponent<Vehicle_Fallow_>();
        follow.target = Child(name + "Target", car).transform;
        follow.targetFixedPosition = Child(name + "FixedPosition", car).transform;
        Child(name + "Gate", car).AddComponent<Car_Gate>();
        return car;
    }

    static GameObject Child(string name, GameObject parent) {
        GameObject child = new GameObject(name);
        // The parent setter also adds the child to the parent's children, which SetActive walks to
        // pass activation down.
        child.transform.parent = parent.transform;
        return child;
    }

    static void Hide(params GameObject[] objects) {
        Array.ForEach(objects, g => g.SetActive(false));
    }
}

/*
 * When a collider whose tag equals Tag enters, applies one outcome, checked in order: level win,
 * level failure, fade-driven object swap, or direct object swap. It then applies any independent
 * options set in the Inspector: disabling itself, reparenting the entering object, a movement
 * lock, the enemy-dead callback, weapon changes, companion follow and new task text.
 */
using UnityEngine;

public class TriggerSystem : MonoBehaviour {

    public GameManager GM;
    public string NewInstructions;
    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;
    public string Tag;
    public bool ToDisable;
    
    public bool WinTrigger;
    public bool LooseTrigger;

    public bool MakeChild;
    public bool RemoveChild;

    public bool StopPlayerMovement;

    public bool Use_Fade;
    
    public bool Call_OnEnemyDead;

    public bool Start_CompanionFallow;
    public string Level_Failed_Cause;

    public bool Switch_Weapon;
    public bool IncreaseWeapon;
    void OnTriggerEnter(Collider col) {

       
        if (col.gameObject.tag == Tag) {
            if (WinTrigger) {
                GameManager.Level_Complete = true;
                for (int i = 0; i < ObjectsToDeactivate.Length; i++)
                    ObjectsToDeactivate[i].SetActive(false);
            }else if(LooseTrigger){
                // An empty Level_Failed_Cause falls back to the security-camera message.
                if(Level_Failed_Cause != string.Empty){
                    GameManager.LevelFailed_Cause = Level_Failed_Cause;
                }else{
                    GameManager.LevelFailed_Cause = "You were caught in the security camera.";    
                }
                GameManager.Level_Failed = true;
                for (int i = 0; i < ObjectsToActivate.Length; i++)
                    ObjectsToActivate[i].SetActive(true);

                for (int i = 0; i < ObjectsToDeactivate.Length; i++)
                    ObjectsToDeactivate[i].SetActive(false);
            } else
            if (Use_Fade) {
                // The arrays are passed to the shared Fade_ script instead of being toggled here.
                GameManager.Fade_Script.Fade_Func(ObjectsToActivate, ObjectsToDeactivate);
            } else {
                for (int i = 0; i < ObjectsToActivate.Length; i++)
                    ObjectsToActivate[i].SetActive(true);

                for (int i = 0; i < ObjectsToDeactivate.Length; i++)
                    ObjectsToDeactivate[i].SetActive(false);
            }

            // Deactivating the trigger does not end this call, so the remaining options below
            // still run.
            if (ToDisable)
                gameObject.SetActive(false);

            if (MakeChild) {
                col.gameObject.transform.parent = gameObject.transform;
            } else if (RemoveChild) {
                col.gameObject.transform.parent = null;
            }

            // Written on every matching entry, so a trigger without StopPlayerMovement re-enables
            // movement.
            GameManager.AllowMovement = !StopPlayerMovement;

            if (Call_OnEnemyDead) {
                GetComponent<OnEnemyDead>().EnemyDead();
            }

            if (IncreaseWeapon) {
                GameManager.Current_Player.GetComponent<Attack_System>().Increase_Weapon();
            }
            
            if (Switch_Weapon) {
                // Going through GameManager also updates the attack and stun buttons. Without GM,
                // only the player's weapon changes.
                if (GM != null) {
                    GM.Switch_Weapon();
                } else {
                    GameManager.Current_Player.GetComponent<Attack_System>().Switch_Weapon();
                }
            }

            if (Start_CompanionFallow) {
                GameManager._Companion.GetComponent<v_AICompanion>().companionState = v_AICompanion.CompanionState.Follow;
            }

            // An empty string leaves the current task text unchanged.
            if (NewInstructions != string.Empty)
                GameManager.Change_Task(NewInstructions);


        }



    }
    
}

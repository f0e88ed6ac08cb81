/*
 * After Time seconds from each enable, sets Smoke and Object active or inactive and can switch off
 * its own GameObject. With Check_Win it also raises GameManager's level-complete flag after
 * Time_ToWin seconds, unless the game is already over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoObject : MonoBehaviour {

    public float Time;
    public GameObject Object;
    public GameObject Smoke;
    [Space]
    public bool Deactivate_This;
    [Header("Deactivate Object")]
    public bool Active;
    public bool DeActivate;
    public bool Check_Win;
    public float Time_ToWin;
    void OnEnable() {
        StartCoroutine("Deactivate");
        if(Check_Win){
            StartCoroutine("Win");
        }
    }

    void Update() {
    }

    IEnumerator Win() {
        yield return new WaitForSeconds(Time_ToWin);
        if (!GameManager.GameOver) {
            GameManager.Level_Complete = true;
        }
    }

    /// <summary>
    /// Each target is switched on when Active is set. Otherwise it takes the DeActivate value, so
    /// DeActivate true also turns it on.
    /// </summary>
    public IEnumerator Deactivate() {
        yield return new WaitForSeconds(Time);
        if (Smoke != null) {
            if (Active) {
                Smoke.SetActive(Active);
            } else {
                Smoke.SetActive(DeActivate);
            }

        }

        if (Object != null) {
            if (Active) {
                Object.SetActive(Active);
            } else {
                Object.SetActive(DeActivate);
            }
        }

        if (Deactivate_This) {
            gameObject.SetActive(false);
        }
        

    }

}

/*
 * Types each story line into txt one character at a time and clears it after a one-second pause.
 * It then optionally marks the level complete and either shows Fade_Obj or hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {
    public GameObject Fade_Obj;
    [Space]
    public Text txt;
    public string[] story;
    public float Speed = 0.05f;
    public bool WinTrigger;
    private bool Skip_Pressed;
    public bool Check_Fade;
    void Start() {
        txt.text = string.Empty;
        StartCoroutine("PlayText");
     }

    IEnumerator PlayText() {
        for (int i = 0; i < story.Length; i++)
        {
            string sentence = story[i];
            for (int j = 0; j < sentence.Length; j++)
            {
                txt.text += sentence[j];
                yield return new WaitForSeconds(Speed);
            }
            yield return new WaitForSeconds(1.0f);
            txt.text = string.Empty;
        }
        if (WinTrigger)
        {
            GameManager.Level_Complete = true;
        }
        if (Fade_Obj != null && !Check_Fade)
        {
            Fade_Obj.SetActive(true);
        }
        else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Halves the per-character delay once, for example from 0.05 to 0.025 seconds. PlayText reads
    /// Speed on every character, so the change applies mid-line.
    /// </summary>
    public void Btn_Skip(){
        if (!Skip_Pressed)
        {
            Speed = Speed / 2;
            Skip_Pressed = true;
        }
        }
}

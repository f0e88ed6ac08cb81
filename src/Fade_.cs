using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on GameManager.Fade_Screen beside an Image. Fades to black over 2 s, switches the two lists
/// while the screen is black, then fades back over 2 s.
/// </summary>
public class Fade_ : MonoBehaviour {

    public void Fade_Func(GameObject[] Activate, GameObject[] Deactivate) {
        StartCoroutine(Fade(Activate, Deactivate));
    }

    IEnumerator Fade(GameObject[] Activate, GameObject[] Deactivate) {
        Image blackScreen = GetComponent<Image>();
        blackScreen.color = Color.black;
        blackScreen.canvasRenderer.SetAlpha(0.0f);
        blackScreen.CrossFadeAlpha(1.0f, 2.0f, false);
        yield return new WaitForSeconds(2.0f);
        for (int i = 0; i < Activate.Length; i++)
        {
            Activate[i].SetActive(true);
        }
        for (int i = 0; i < Deactivate.Length; i++)
        {
            Deactivate[i].SetActive(false);
        }
        blackScreen.canvasRenderer.SetAlpha(1.0f);
        blackScreen.CrossFadeAlpha(0.0f, 2.0f, false);
    }
}

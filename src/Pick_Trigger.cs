using UnityEngine;

/// <summary>
/// Sits on a pickable object. While the player stands in its trigger, the pick button is shown
/// and GameManager.ObjectToPick is this object.
/// </summary>
public class Pick_Trigger : MonoBehaviour {

    void OnTriggerEnter(Collider col) {
        if (col.gameObject == GameManager.Current_Player) {
            GameManager.ObjectTrigger(gameObject, true);
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.gameObject == GameManager.Current_Player) {
            GameManager.ObjectTrigger(gameObject, false);
        }
    }

    public void Object_Picked() {
        gameObject.SetActive(false);
        GameManager.ObjectToPick = null;
    }
}

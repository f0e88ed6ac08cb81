using UnityEngine;

/// <summary>
/// Sits on a car's gate, a child of the car. While the player stands in its trigger, the enter
/// button is shown and GameManager.Current_Car_Gate is this gate.
/// </summary>
public class Car_Gate : MonoBehaviour {

    void OnTriggerEnter(Collider col) {
        if (col.gameObject == GameManager.Current_Player) {
            GameManager.Current_Car_Gate = gameObject;
            GameManager.UC.Btn_EnterCar.SetActive(true);
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.gameObject == GameManager.Current_Player) {
            GameManager.UC.Btn_EnterCar.SetActive(false);
        }
    }
}

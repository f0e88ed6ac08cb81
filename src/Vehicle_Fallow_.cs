using UnityEngine;

/// <summary>
/// Sits on a car: the targets that GameManager hands to the vehicle camera when the player gets in.
/// </summary>
public class Vehicle_Fallow_ : MonoBehaviour {

    public Transform target;
    public Transform targetFixedPosition;
}

/*
 * Holds an Inspector-set Index; enabling the component does nothing.
 */
using UnityEngine;

public class Call_Consoli : MonoBehaviour {

    public int Index;
    void OnEnable() {
    }
}

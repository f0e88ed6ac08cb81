/*
 * Switches the Animator's integer "Counter" to a new random value from 1 to 4 every seven seconds,
 * never repeating the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutSceneRandomAnimation : MonoBehaviour
{
    Animator Anim;
    int Previous;

    void Start()
    {
        Anim = GetComponent<Animator>();

        StartCoroutine("Change_Anim");
    }

    void Update()
    {

    }

    IEnumerator Change_Anim()
    {
        Previous = Anim.GetInteger("Counter");

        // A zero counter is replaced at once, without the wait.
        if (Previous == 0)
        {
            Anim.SetInteger("Counter", Random_Num(Previous));
        }
        else
        {
            yield return new WaitForSeconds(7);
            Anim.SetInteger("Counter", Random_Num(Previous));
        }

        // Each run starts the next, so the cycle never ends.
        StartCoroutine("Change_Anim");
    }

    int Random_Num(int Previous)
    {
        // Integer Range excludes 5, giving 1 to 4; a repeat of Previous draws again.
        int number = Random.Range(1, 5);

        if(number == Previous)
        {
            return Random_Num(Previous);
        }

        return number;
    }
}

using UnityEngine;

/// <summary>
/// Sits on the player beside an Animator. Weapons are in unlock order and named as
/// UIController.Weapons' sprites; "Pistol" is the stun gun. Only the first one is unlocked at first.
/// </summary>
public class Attack_System : MonoBehaviour {

    public string[] Weapons;
    public int Unlocked = 1;
    private int Current;

    public void Increase_Weapon() {
        if (Unlocked < Weapons.Length) {
            Unlocked++;
        }
    }

    /// <summary>
    /// Moves to the next unlocked weapon, wrapping round, and returns its name.
    /// </summary>
    public string Switch_Weapon() {
        Current = (Current + 1) % Unlocked;
        GetComponent<Animator>().SetInteger("Weapon", Current);
        return Weapons[Current];
    }

    public void Attack() {
        GetComponent<Animator>().SetTrigger("Attack");
    }

    public void Stealth_Attack() {
        GetComponent<Animator>().SetTrigger("Stealth");
    }

    public void Shackle_Attack() {
        GetComponent<Animator>().SetTrigger("Shackle");
    }
}

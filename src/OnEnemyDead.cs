using UnityEngine;

/// <summary>
/// Sits on an enemy whose TriggerSystem has Call_OnEnemyDead. The level completes when the kills
/// reach GameManager.EnemiesToKill, so a level with LevelEnemies 0 never completes this way.
/// </summary>
public class OnEnemyDead : MonoBehaviour {

    public void EnemyDead() {
        GameManager.EnemiesKilled++;
        if (GameManager.EnemiesKilled == GameManager.EnemiesToKill) {
            GameManager.Level_Complete = true;
        }
    }
}

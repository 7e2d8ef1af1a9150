/*
 * Forwards hits from an attack hitbox to the parent Enemy_Ai_Attacker: while it is attacking, a
 * solid Player collider that enters takes the enemy's damage and the cooldown restarts at 3
 * seconds.
 */
using UnityEngine;

public class Attacker_Ai_Attack_Trigger : MonoBehaviour {

    private Enemy_Ai_Attacker enemy;

	// Use this for initialization
	void Start () {
        enemy = this.gameObject.GetComponentInParent<Enemy_Ai_Attacker>();
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(enemy.attacking && !col.isTrigger)
        {
            if(col.CompareTag("Player"))
            {
                col.SendMessageUpwards("ApplyDamage", enemy.damage);
                enemy.attackCooldown = 3;
            }
        }
    }
}

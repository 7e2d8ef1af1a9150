/*
 * Hit zone for the Smasher's super attack. While the player stands in it and the Boss has useSuper
 * set, it plays its sound, deals 3 damage with 400 knockback, then clears useSuper and restarts
 * the boss's six-second timer.
 */
using UnityEngine;

public class Enemy_Super : MonoBehaviour {

    private Enemy_Ai_Smasher boss;
    private Player player;
    AudioSource audio;

	// Use this for initialization
	void Start () {
        boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<Enemy_Ai_Smasher>();
        player = GameObject.Find("Player").GetComponent<Player>();
        audio = gameObject.GetComponentInParent<AudioSource>();
	}


    void OnTriggerStay2D(Collider2D col)
    {
        if(col.CompareTag("Player") && boss.useSuper)
        {
            audio.PlayOneShot(audio.clip);
            player.ApplyDamage(3);
            player.KnockBack(400f);
            boss.superTimer = 6;
            boss.useSuper = false;
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * A one-use chest. Pressing Interact while the player is in its trigger adds 3 HP through
 * Player.SetHP, plays a sound, shows a one-second message via GameMaster and marks the chest
 * empty; the Animator follows the triggered and emptied flags.
 */
using UnityEngine;

public class HealthChest : MonoBehaviour {

    Animator anim;
    Player player;
    AudioSource audio;
    GameMaster gm;
    bool playerEnter;
    bool empty;

	// Use this for initialization
	void Start () {
        anim = this.gameObject.GetComponent<Animator>();
        player = GameObject.Find("Player").GetComponent<Player>();
        audio = this.gameObject.GetComponent<AudioSource>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        playerEnter = false;
        empty = false;
	}
	
	// Update is called once per frame
	void Update () {
        anim.SetBool("Triggered", playerEnter);
        anim.SetBool("Emptied", empty);
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player") && !empty)
        {
            // Enter only catches a press made on the very frame of entry; OnTriggerStay2D handles
            // presses made while standing inside.
            if(Input.GetButtonDown("Interact"))
            {
                playerEnter = true;
                // Goes through SetHP; the Player clamps HP to its max on its next Update.
                player.SetHP(player.GetHP() + 3);
                // empty blocks both handlers afterwards, so the chest heals only once.
                empty = true;
                audio.Play();
                // The message coroutine runs on this chest, so it stops if the chest is disabled.
                StartCoroutine(gm.DisplayMessage("Health Recovered!"));
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !empty)
        {
            if (Input.GetButtonDown("Interact"))
            {
                playerEnter = true;
                player.SetHP(player.GetHP() + 3);
                empty = true;
                audio.Play();
                StartCoroutine(gm.DisplayMessage("Health Recovered!"));
            }
        }

    }
}

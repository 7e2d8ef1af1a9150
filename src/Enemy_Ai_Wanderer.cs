/*
 * A basic enemy that walks back and forth on a timer and hurts the player on contact. Once its HP
 * reaches zero it grants experience, stops moving and plays a quiet death sound before removing
 * itself. Update checks curHP each frame, so damage taken in ApplyDamage only stops the patrol on
 * the following frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy_Ai_Wanderer : MonoBehaviour {

    public int maxHP = 2;
    public int curHP;
    public int damage = 1;
    public int exp = 5;

    //use for checking to attack and walk
    Rigidbody2D rb2d;
    Animator anim;
    AudioSource audio;
    GameMaster gm;
    int direction = -1;
    /// <summary>
    /// Seconds left on the current walking leg; the first leg is 1 second and every later one is 3.
    /// </summary>
    float timer = 1;
    float speed = 20f;
    float maxSpeed = 5f;
    private Player player;

    //Used for Death
    public bool alive = true;
    bool facingLeft = true;
    bool dying = false;


	// Use this for initialization
	void Start () {
        curHP = maxHP;
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        audio = this.gameObject.GetComponent<AudioSource>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        player = GameObject.Find("Player").GetComponent<Player>();

    }
	
	// Update is called once per frame
	void Update () {

        //set parameters for animation
        anim.SetBool("Alive", alive);

        //make it so that curHP cant go over max nad destroy the enemy if it goes below 0
        if (curHP > maxHP)
            curHP = maxHP;

        if (curHP <= 0)
            alive = false;

        //if the enemy is ok then it will walk
        if (alive)
        {
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
                rb2d.AddForce(Vector2.right * speed * direction);
            }
            else
            {
                // On a turn, scale x is set to the old direction and then direction flips: walking
                // left (-1) gives scale -1, and the next leg goes right.
                facingLeft = !facingLeft;
                this.transform.localScale = new Vector3(direction, 1, 1);
                direction = direction * -1;
                timer = 3f;
            }

            // AddForce adds 20 units of force each frame, so horizontal velocity is clamped to ±5
            // here.
            if (rb2d.velocity.x > maxSpeed)
            {
                rb2d.velocity = new Vector2(maxSpeed, rb2d.velocity.y);
            }

            if (rb2d.velocity.x < -maxSpeed)
            {
                rb2d.velocity = new Vector2(-maxSpeed, rb2d.velocity.y);
            }
        }
        else
        {
            if (!dying)
            {
                dying = true;
                StartCoroutine(Die());
            }
        }


	}

    public void ApplyDamage(int damage)
    {
        // Hits that land once alive is false neither lower HP nor grant experience.
        if (alive)
        {
            curHP -= damage;
            gameObject.GetComponent<Animation>().Play("Red_Flash");
            Knockback();

            if (curHP <= 0)
            {
                gm.ApplyExp(exp);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            if (alive)
                col.SendMessageUpwards("ApplyDamage", damage);
        }
    }

    private void Knockback()
    {
        if (this.transform.position.x > player.transform.position.x)
        {
            rb2d.AddForce(new Vector2(500f, 100));
        }
        else
        {
            rb2d.AddForce(new Vector2(-500f, 100));
        }
    }

    IEnumerator Die()
    {
        // Plays at 20% volume and waits 0.7 seconds so the sound and the dying animation can run
        // before the object is destroyed.
        audio.PlayOneShot(audio.clip, .2f);
        yield return new WaitForSeconds(.7f);
        DestroyObject(this.gameObject);
    }
}

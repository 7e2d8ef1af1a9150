/*
 * A boss that patrols back and forth, fires a super attack every six seconds, and dies through a
 * short coroutine. While alive, Update drives the patrol and the super timer; useSuper is read
 * here by the Animator and cleared by Enemy_Super after a hit. When HP reaches zero, alive goes
 * false, and Die destroys the linked gate, plays the death sound and removes the boss after 0.6
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy_Ai_Smasher : MonoBehaviour {

    public int maxHP = 1;
    public int curHP;
    public int damage = 1;
    public int exp = 25;

    //use for checking to attack and walk
    Rigidbody2D rb2d;
    Animator anim;
    AudioSource audio;
    GameMaster gm;
    int direction = -1;
    float timer = 1;
    public float superTimer = 6;
    float speed = 20f;
    float maxSpeed = 5f;
    private Player player;

    //used for super attack
    public bool useSuper;
    public GameObject gate;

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
        // Spawning the boss switches the level music through GameMaster, which picks the track for
        // the active scene.
        gm.ChangeLevelMusic();

    }
	
	// Update is called once per frame
	void Update () {

        //set parameters for animation
        anim.SetBool("Alive", alive);
        anim.SetBool("UseSuper", useSuper);

        //make it so that curHP cant go over max nad destroy the enemy if it goes below 0
        if (curHP > maxHP)
            curHP = maxHP;

        if (curHP <= 0)
            alive = false;

        //if the enemy is ok then it will walk
        if (alive)
        {
            // The first leg lasts 1 second and later legs 3. At each turn, scale x takes the old
            // direction before it is negated, e.g. direction -1 gives scale -1 and the boss then
            // walks right.
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
                rb2d.AddForce(Vector2.right * speed * direction);
            }
            else
            {
                facingLeft = !facingLeft;
                this.transform.localScale = new Vector3(direction, 1, 1);
                direction = direction * -1;
                timer = 3f;
            }

            if (rb2d.velocity.x > maxSpeed)
            {
                rb2d.velocity = new Vector2(maxSpeed, rb2d.velocity.y);
            }

            if (rb2d.velocity.x < -maxSpeed)
            {
                rb2d.velocity = new Vector2(-maxSpeed, rb2d.velocity.y);
            }

            //Use Super Attack
            if(superTimer > 0)
            {
                superTimer -= Time.deltaTime;
            }
            else
            {
                useSuper = true;
                anim.SetBool("UseSuper", useSuper);
            }

        }
        else
        {
            // dying keeps Die from being started again on the frames after alive turns false.
            if (!dying)
            {
                dying = true;
                StartCoroutine(Die());
            }
        }


	}

    public void ApplyDamage(int damage)
    {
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
        // Pushes away from the player: a boss to the right of the player gets +500 x, otherwise
        // -500, with 100 upward in both cases.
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
        DestroyObject(gate);
        audio.Play();
        yield return new WaitForSeconds(.6f);
        DestroyObject(this.gameObject);
    }
}

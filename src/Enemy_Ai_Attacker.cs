using UnityEngine;

/// <summary>
/// Ground enemy that walks toward the player within 15 units and attacks from 12 units or closer,
/// once the cooldown has run out.
/// </summary>
public class Enemy_Ai_Attacker : MonoBehaviour {

    public int maxHP = 100;
    public int curHP;
    public int damage = 3;
    public int exp = 20;

    //Controls to attack
    public float attackCooldown = 3.0f; //time for an attack animation to finish

    //use for checking to attack and walk
    Rigidbody2D rb2d;
    Animator anim;
    GameMaster gm;
    int direction = -1;
    float speed = 20f;
    float maxSpeed = 5f;
    public Transform target;
    float distance;
    public bool playerClose;
    
    //used for knockback
    bool facingLeft = true;

    //used for Attacking
    public bool attacking;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        curHP = maxHP;
	}
	
	// Update is called once per frame
	void Update () {

        //set parameters for animation
        anim.SetBool("PlayerClose", playerClose);
        anim.SetBool("Attacking", attacking);

        UpdateDistance();

        //make it so that curHP cant go over max nad destroy the enemy if it goes below 0
        if (curHP > maxHP)
            curHP = maxHP;

        // Death here does not grant experience; ApplyDamage grants it.
        if(curHP <= 0)
            Destroy(this.gameObject);

        //check if the player is close enough to attack, if so then set animations and velocity and attack cooldown
        if(distance <= 15)
        {
            playerClose = true;
        }
        else
        {
            playerClose = false;
        }

        // Pushes toward the player only while not attacking, so the attack plays in place.
        if(playerClose && !attacking)
        {
            rb2d.AddForce(Vector2.right * speed * direction);
        }

        if(playerClose && distance <= 12)
        {
            // The cooldown only counts down while the player is within 12 units, so it stays
            // frozen when the player is further away.
            if(attackCooldown <= 0)
            {
                attacking = true;
            }
            else
            {
                attacking = false;
                attackCooldown -= Time.deltaTime;
            }
        }

        if (playerClose)
        {
            if (target.position.x > this.transform.position.x)
            {
                // The sprite faces left at scale 1, so a scale of -1 turns it toward a player on
                // its right.
                this.transform.localScale = new Vector3(-1, 1, 1);
                facingLeft = false;
                direction = 1;
            }
            else
            {
                this.transform.localScale = new Vector3(1, 1, 1);
                facingLeft = true;
                direction = -1;
            }
        }
    }

    public void ApplyDamage(int damage)
    {
        curHP -= damage;
        Knockback();

        if(curHP <= 0)
        {
            gm.ApplyExp(exp);
        }
    }

    private void Knockback()
    {
        // Knockback pushes opposite to the facing, away from where the player was last seen.
        if (facingLeft)
        {
            rb2d.AddForce(new Vector2(500f, 100));
        }
        else
        {
            rb2d.AddForce(new Vector2(-500f, 100));
        }
    }

    void UpdateDistance()
    {
        distance = Mathf.Abs(this.transform.position.x - target.position.x);
        Debug.Log(distance);
    }
}

/*
 * A chaser enemy that idles until the player's horizontal distance falls within triggerDistance,
 * then moves straight at the target every frame. It damages the player on contact, takes damage
 * with a sound and a red flash, and awards experience to GameMaster when its HP runs out.
 */
using UnityEngine;

public class Enemy_Ai_Chaser : MonoBehaviour {

    public int maxHP = 3;
    public int curHP;
    public int damage = 1;
    public int exp = 10;
    public float triggerDistance = 6;

    Rigidbody2D rb2d;
    Animator anim;
    AudioSource audio;
    GameMaster gm;
    float speed = 4f;
    float maxSpeed = 6f; 
    public Transform target;
    float distance;
    public bool triggered;
    bool facingLeft;

    
	// Use this for initialization
	void Start () {
        curHP = maxHP;
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        triggered = false;
        facingLeft = true;
    }
	
	// Update is called once per frame
	void Update () {

        anim.SetBool("Triggered", triggered);

        
        if (curHP > maxHP)
            curHP = maxHP;

        // Experience is given here on any HP at or below zero, unlike the other enemies, which
        // give it in ApplyDamage.
        if (curHP <= 0)
        {
            gm.ApplyExp(exp);
            Destroy(this.gameObject);
        }

        if (triggered)
        {
            
            // Moves the transform directly at 4 units per second in both axes, rather than by
            // applying force to the Rigidbody.
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

            if (target.position.x > this.transform.position.x)
            {
                this.transform.localScale = new Vector3(-1, 1, 1);
                facingLeft = false;
            }
            else
            {
                this.transform.localScale = new Vector3(1, 1, 1);
                facingLeft = true;
            }

            // Caps horizontal Rigidbody speed to ±6 when physics pushes it, e.g. a velocity of 9
            // becomes 6.
            if (rb2d.velocity.x > maxSpeed)
            {
                rb2d.velocity = new Vector2(maxSpeed, rb2d.velocity.y);
            }
            if (rb2d.velocity.x < -maxSpeed)
            {
                rb2d.velocity = new Vector2(-maxSpeed, rb2d.velocity.y);
            }
            
        }

        UpdateDistance();
        // triggered is never set back to false, so once the player comes within range (6 units by
        // default) the chase continues at any distance.
        if(distance <= triggerDistance)
        {
            triggered = true;
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            // Contact damage sends the damage field up the player's hierarchy with no cooldown, so
            // each fresh entry hurts again.
            col.SendMessageUpwards("ApplyDamage", damage);
        }
    }

    public void ApplyDamage(int damage)
    {
        audio.PlayOneShot(audio.clip);
        curHP -= damage;
        gameObject.GetComponent<Animation>().Play("Red_Flash");
    }

    void Knockback()
    {
        rb2d.AddForce(new Vector2(2000f, 100));
    }
    private void UpdateDistance()
    {
        distance = Mathf.Abs(this.transform.position.x - target.position.x);
    }
}

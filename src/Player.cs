using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The player's stats and items; every room has a new Player, which takes its stats from the
/// GameMaster on Start and hands them back through SaveStats.
/// </summary>
public class Player : MonoBehaviour {

    public int level;
    public int xpToNextLevel;
    public int currXP;
    public List<GameObject> items = new List<GameObject>();
    int curHP;
    int maxHP;
    Rigidbody2D rb2d;
    GameMaster gm;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        // Records the room, so the floor, Reload and the save file know where the player is.
        gm.currentLevel = SceneManager.GetActiveScene().buildIndex;
        gm.UpdatePlayer();
	}
	
	// Update is called once per frame
	void Update () {
        if (curHP > maxHP)
            curHP = maxHP;

        // Dying restarts the room with the stats it was entered with.
        if (curHP <= 0)
            gm.Reload();
	}

    public void SetHP(int hp)
    {
        curHP = hp;
    }

    public int GetHP()
    {
        return curHP;
    }

    public void SetMaxHP(int hp)
    {
        maxHP = hp;
    }

    public int GetMaxHP()
    {
        return maxHP;
    }

    /// <summary>
    /// Nothing switches items, so the active one is the one picked up last.
    /// </summary>
    public GameObject GetActiveItem()
    {
        return items[items.Count - 1];
    }

    public void SaveStats()
    {
        gm.currentHP = curHP;
        gm.maxHP = maxHP;
        gm.exp = currXP;
        gm.levelExp = xpToNextLevel;
        gm.playerLevel = level;
        gm.playerPos = transform.position;
    }

    public void ApplyDamage(int damage)
    {
        // HP never goes below 0, since the HUD indexes its heart sprites by HP.
        curHP -= damage;
        if (curHP < 0)
            curHP = 0;
    }

    public void KnockBack(float force)
    {
        // Pushes the player back, against the way it faces.
        rb2d.AddForce(new Vector2(-transform.localScale.x * force, 0));
    }
}

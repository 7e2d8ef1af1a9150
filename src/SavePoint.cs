/*
 * A save point that plays its open animation while the player is inside. On Interact it stores the
 * player's stats, copies GameMaster fields into a SaveData and writes it through SaveLoad to
 * SaveLoad.currentFilePath, then shows "Game Saved!" and plays a sound.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour {

    Animator anim;
    Player player;
    GameMaster gm;
    AudioSource audio;
    bool opened;
    public SaveData data;

	// Use this for initialization
	void Start () {
        anim = this.gameObject.GetComponent<Animator>();
        audio = this.gameObject.GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        opened = false;
        data = new SaveData();
	}
	
	// Update is called once per frame
	void Update () {
        anim.SetBool("Opened", opened);
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            opened = true;

            // Enter uses GetButton, so a held Interact saves on entry, while the stay handler
            // needs a fresh press.
            if(Input.GetButton("Interact"))
            {
                //Save data
                player.SaveStats();
                // SetData reads GameMaster, not the Player, and runs after SaveStats.
                SetData();
                SaveLoad.Save(SaveLoad.currentFilePath, data);
                StartCoroutine(gm.DisplayMessage("Game Saved!"));
                
                //Play a sound
                audio.PlayOneShot(audio.clip);
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            if (Input.GetButtonDown("Interact"))
            {
                //Save data
                player.SaveStats();
                SetData();
                SaveLoad.Save(SaveLoad.currentFilePath, data);
                StartCoroutine(gm.DisplayMessage("Game Saved!"));

                //Play a sound
                audio.PlayOneShot(audio.clip);
            }
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            // Leaving closes the save point's animation; the data object is kept for the next
            // save.
            opened = false;
        }
    }

    /// <summary>
    /// Copies GameMaster's values field by field, splitting playerPos into three floats;
    /// playerLevel and itemsHeld are not copied.
    /// </summary>
    void SetData()
    {
        data.currentPlayerHP = gm.currentHP;
        data.maxPlayerHP = gm.maxHP;
        data.levelIndex = gm.currentLevel;
        data.floor = gm.currentFloor;
        data.curXP = gm.exp;
        data.nextXP = gm.levelExp;
        data.playerName = gm.PlayerName;
        data.playerPosX = gm.playerPos.x;
        data.playerPosY = gm.playerPos.y;
        data.playerPosZ = gm.playerPos.z;
    }

}

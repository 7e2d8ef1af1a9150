/*
 * Draws the player's hearts, experience, name, event message and held item each frame from the
 * Player and GameMaster. The main heart image shows up to 5 HP. Four extra heart images switch on
 * as max HP reaches 7, 9, 11 and 13, and each picks one of three sprites based on its next two HP.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HUD : MonoBehaviour {
    

    //used for HP
    public Sprite[] Hearts;
    public Sprite[] LeveledHearts;
    public Sprite[] ItemImages;
    public Image HeartUI;
    public Image Level3Hearts;
    public Image Level5Hearts;
    public Image Level7Hearts;
    public Image Level9Hearts;
    public Image item;
    public Text Name;
    public Text Message;
    public Text Exp;
    Player player;
    GameObject activeItem;
    int curxp;
    int nextxp;
    public GameMaster gm;
    int maxHP;
    int curHP;

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        Name.text = gm.PlayerName;
        
        Level3Hearts.gameObject.SetActive(false);
        Level5Hearts.gameObject.SetActive(false);
        Level7Hearts.gameObject.SetActive(false);
        Level9Hearts.gameObject.SetActive(false);
        item.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        maxHP = player.GetMaxHP();
        curHP = player.GetHP();
        curxp = player.currXP;
        nextxp = player.xpToNextLevel;
        Exp.text = "EXP: " + curxp + "/" + nextxp;

        // Hearts needs six sprites, indexed by HP from 0 to 5; e.g. 8 HP still shows Hearts[5].
        if (curHP > 5)
        {
            HeartUI.sprite = Hearts[5];
        }
        else
        {
            HeartUI.sprite = Hearts[curHP];
        }

        // Once the player holds any item, the item image is switched on and refreshed every frame.
        if(player.items.Count > 0)
        {
            DisplayItem();
        }

        Message.text = gm.EventMessage;
        // UpdateHearts runs before HeartsToSet, so an image activated this frame gets its sprite
        // on the next one.
        UpdateHearts();
        HeartsToSet();
    }

    void HeartsToSet()
    {
        // Images are only ever switched on here, so they stay visible if max HP later drops.
        if (maxHP > 6)
        {
            if (maxHP >= 7)
            {
                Level3Hearts.gameObject.SetActive(true);
            }
            if (maxHP >= 9)
            {
                Level5Hearts.gameObject.SetActive(true);
            }
            if (maxHP >= 11)
            {
                Level7Hearts.gameObject.SetActive(true);
            }
            if (maxHP >= 13)
            {
                Level9Hearts.gameObject.SetActive(true);
            }
        }

    }

    void UpdateHearts()
    {
        // LeveledHearts[0] is used when HP covers both of an image's points, [1] for one and [2]
        // for none; with 8 HP and a max of 9, Level3Hearts gets [0] and Level5Hearts gets [1].
        if (Level3Hearts.IsActive())
        {
            if (curHP <= 5)
            {
                Level3Hearts.sprite = LeveledHearts[2];
            }
            if (curHP == 6)
            {
                Level3Hearts.sprite = LeveledHearts[1];
            }
            if(curHP >= 7)
            {
                Level3Hearts.sprite = LeveledHearts[0];
            }
        }
        if (Level5Hearts.IsActive())
        {
            if (curHP <= 7)
            {
                Level5Hearts.sprite = LeveledHearts[2];
            }
            if (curHP == 8)
            {
                Level5Hearts.sprite = LeveledHearts[1];
            }
            if (curHP >= 9)
            {
                Level5Hearts.sprite = LeveledHearts[0];
            }
        }
        if(Level7Hearts.IsActive())
        {
            if (curHP <= 9)
            {
                Level7Hearts.sprite = LeveledHearts[2];
            }
            if (curHP == 10)
            {
                Level7Hearts.sprite = LeveledHearts[1];
            }
            if (curHP >= 11)
            {
                Level7Hearts.sprite = LeveledHearts[0];
            }
        }
        if(Level9Hearts.IsActive())
        {
            if (curHP <= 11)
            {
                Level9Hearts.sprite = LeveledHearts[2];
            }
            if (curHP == 12)
            {
                Level9Hearts.sprite = LeveledHearts[1];
            }
            // The last image uses equality, so it shows [0] only at exactly 13 HP.
            if (curHP == 13)
            {
                Level9Hearts.sprite = LeveledHearts[0];
            }
        }
    }

    void DisplayItem()
    {
        item.gameObject.SetActive(true);

        activeItem = player.GetActiveItem();

        // The item's tag picks the sprite: Boots 0, Sword 1, Crown 2; any other tag leaves the
        // previous sprite.
        if (activeItem.tag.Equals("Boots"))
        {
            item.sprite = ItemImages[0];
        }
        if (activeItem.tag.Equals("Sword"))
        {
            item.sprite = ItemImages[1];
        }
        if (activeItem.tag.Equals("Crown"))
        {
            item.sprite = ItemImages[2];
        }
    }
}

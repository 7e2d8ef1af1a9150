/*
 * Keeps the player's stats, floor and messages across scene loads as a single persisting instance.
 * Scene objects read and write its fields, UpdatePlayer copies them into the Player found in the
 * current scene, and ChangeLevelMusic picks a clip from levelMusic for the active scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameMaster : MonoBehaviour {

    public string PlayerName;
    public string OldPlayerName;
    public string EventMessage;
    public int currentLevel;
    public int maxHP;
    public int currentHP;
    public int currentFloor;
    public int exp;
    public int levelExp;
    public int playerLevel;
    public bool gameLoaded;
    public bool retired;
    public bool firstLoad;
    public Vector3 playerPos;
    public AudioClip[] levelMusic;
    public List<GameObject> itemsHeld;
    Player player;
    MusicManager music;
    Scene scene;

	// Use this for initialization
	void Start () {
        gameLoaded = false;
        retired = false;
        firstLoad = true;
        PlayerName = "KumaNight";
        EventMessage = string.Empty;
        maxHP = 5;
        currentHP = 5;
        currentFloor = 1;
        exp = 0;
        levelExp = 15;
        playerLevel = 1;
        music = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        itemsHeld = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {

        // currentLevel decides the floor: levels 2 to 5 force floor 1 and level 7 forces floor 2.
        // Other values leave currentFloor as set elsewhere, for example by a BossDoor.
        if (currentLevel >= 2 && currentLevel < 6)
        {
            currentFloor = 1;
        }
        else if (currentLevel == 7)
        {
            currentFloor = 2;
        }
	}

    //Updates Players Current Stats
    public void UpdatePlayer()
    {
        // Caches the Player for ApplyExp, which therefore needs UpdatePlayer to have run in the
        // current scene.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.SetHP(currentHP);
        player.SetMaxHP(maxHP);
        player.level = playerLevel;
        player.xpToNextLevel = levelExp;
        player.currXP = exp;
        
        // The saved position is applied once, then gameLoaded is cleared so later scene entries
        // keep their spawn point.
        if(gameLoaded)
        {
            player.transform.position = playerPos;
            gameLoaded = false;
        }

        if(retired)
        {
            // Keeps only the first part of the old name: with OldPlayerName "A, son of B" and
            // PlayerName "C", the result is "C, son of A".
            if (OldPlayerName.Contains(","))
            {
                OldPlayerName = OldPlayerName.Substring(0, OldPlayerName.IndexOf(','));
            }

            PlayerName = PlayerName + ", son of " + OldPlayerName;
            retired = false;
            ChangeLevelMusic();
        }
    }

    //Restarts the Floor
    public void Reload()
    {
        SceneManager.LoadScene(currentLevel);
        ChangeLevelMusic();
        music.Unpause();
    }

    public void ChangeLevelMusic()
    {
        Scene scn = SceneManager.GetActiveScene();
        // The floor-based clip is the default. The scene checks after it override it and the last
        // match wins, so levelMusic needs at least 10 clips.
        music.SetClip(levelMusic[currentFloor - 1]);

        if (scn == SceneManager.GetSceneByName("Retire_Scene"))
            music.SetClip(levelMusic[7]);

        if(scn == SceneManager.GetSceneByName("Floor1_Room5"))
            music.SetClip(levelMusic[3]);

        if (scn == SceneManager.GetSceneByName("Floor2_Room5"))
            music.SetClip(levelMusic[4]);

        if (scn == SceneManager.GetSceneByName("Floor3_Room5"))
            music.SetClip(levelMusic[5]);

        if (scn == SceneManager.GetSceneByName("Floor1_Hallway"))
            music.SetClip(levelMusic[0]);

        if (scn == SceneManager.GetSceneByName("Win_Scene"))
            music.SetClip(levelMusic[9]);

        if (scn == SceneManager.GetSceneByName("Game_Over"))
            music.SetClip(levelMusic[9]);

        if (scn.buildIndex == 0)
            music.SetClip(levelMusic[0]);

        music.Play();
    }

    /// <summary>
    /// Must be run with StartCoroutine; it shows the message for one second, then clears it.
    /// </summary>
    public IEnumerator DisplayMessage(string message)
    {
        
        EventMessage = message;
        yield return new WaitForSeconds(1);
        EventMessage = string.Empty;

    }

    public void ApplyExp(int expGain)
    {
        exp += expGain;
        player.currXP += expGain;
    }

    /// <summary>
    /// Restores the starting stats but leaves firstLoad, currentLevel, playerPos and itemsHeld as
    /// they are.
    /// </summary>
    public void ResetGameMaster()
    {
        gameLoaded = false;
        retired = false;
        PlayerName = "KumaNight";
        EventMessage = string.Empty;
        maxHP = 5;
        currentHP = 5;
        currentFloor = 1;
        exp = 0;
        levelExp = 15;
        playerLevel = 1;
    }

    public MusicManager GetMusicManager()
    {
        return music;
    }

    //create the Game Master singleton
    static GameMaster instance = null;

    public static GameMaster Instance { get { return instance; } }

    void Awake()
    {
        //if no instance yet is found create an unique one
        if(instance != null && instance != this)
        {
            // A second GameMaster, such as one placed in a reloaded scene, destroys itself so the
            // first keeps its state.
            Destroy(this.gameObject);
            return;
        } else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}

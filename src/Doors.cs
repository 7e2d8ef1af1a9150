/*
 * A scene-exit door. Trigger enter and exit toggle playerNear, which drives the Animator each
 * frame, and pressing Interact inside saves the player's stats and loads the next build index; a
 * door tagged BossDoor also advances GameMaster.currentFloor first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Doors : MonoBehaviour {


    Animator anim;
    Player player;
    AudioSource audio;
    public bool playerNear = false;
    public int SceneToBeLoaded;
    public SaveData data;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        audio = GetComponent<AudioSource>();
        // Always the next build index, so in scene 3 this door loads scene 4; it replaces any
        // value set in the Inspector.
        SceneToBeLoaded = SceneManager.GetActiveScene().buildIndex + 1; //get the current active scene and make the index the next scene
        data = new SaveData();
	}
	
	// Update is called once per frame
	void Update () {

        anim.SetBool("PlayerNear", playerNear);
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            playerNear = true;
            audio.PlayOneShot(audio.clip);
            // Enter only sees an Interact already held on the frame of entry; presses made while
            // standing in the door are caught by OnTriggerStay2D.
            if (Input.GetButton("Interact"))
            {
                player.SaveStats();
                SceneManager.LoadScene(SceneToBeLoaded);
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            if(Input.GetButtonDown("Interact"))
            {
                if(this.gameObject.tag == "BossDoor")
                {
                    Debug.Log("here");
                    GameMaster gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
                    player.SaveStats();
                    gm.currentFloor++;
                    SceneManager.LoadScene(SceneToBeLoaded);
                    return;
                }
                player.SaveStats();
                SceneManager.LoadScene(SceneToBeLoaded);
            }
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
            playerNear = false;
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons for the end screens; MainMenu depends on the persistent GameMaster being found by
/// name in Start.
/// </summary>
public class EndGame : MonoBehaviour {

    private GameMaster gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Quit()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        // Reset before loading so a new run from the menu starts with default stats.
        gm.ResetGameMaster();
        SceneManager.LoadScene(0);
    }
}

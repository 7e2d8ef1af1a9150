using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Dismissing the instruction panel marks that the first load is done and starts the first hallway.
/// </summary>
public class Instructions : MonoBehaviour {

    public GameObject InstructionsPanel;
    private GameMaster gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Dismiss()
    {
        gm.firstLoad = false;
        SceneManager.LoadScene("Floor1_Hallway");
    }
}

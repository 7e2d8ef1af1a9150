using UnityEngine;

/// <summary>
/// Hides or shows its door every frame based on hidden.
/// </summary>
public class HiddenDoor : MonoBehaviour {

    public bool hidden = true;
    Doors door;
    Enemy_Ai_Smasher boss;

	// Use this for initialization
	void Start () {
        door = this.gameObject.GetComponentInChildren<Doors>();
        boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<Enemy_Ai_Smasher>();
	}
	
	// Update is called once per frame
	void Update () {
	    
        if(hidden)
        {
            door.gameObject.SetActive(false);
        }
        else
        {
            door.gameObject.SetActive(true);
        }
	}
}

using UnityEngine;

/// <summary>
/// Plays the track the GameMaster chooses; one copy lives across scene loads, so one track plays.
/// </summary>
public class MusicManager : MonoBehaviour {

    AudioSource source;
    static MusicManager instance = null;

    void Awake()
    {
        // A second copy, from the first scene loaded again, removes itself.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        source = GetComponent<AudioSource>();
        DontDestroyOnLoad(this.gameObject);
    }

    public void SetClip(AudioClip clip)
    {
        source.clip = clip;
    }

    public void Play()
    {
        source.Play();
    }

    public void Unpause()
    {
        source.UnPause();
    }
}

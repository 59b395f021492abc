/*
 * Applies the saved sound or music volume to this object's AudioSource at start. DoCheck is
 * public, so it can be called again after the stored levels change.
 */
using UnityEngine;

public class AudioSourceCheck : MonoBehaviour {
    public bool isSound;
    public bool isMusic;
    AudioSource audioSource;

	// Use this for initialization
	void Start () {
        DoCheck();
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void DoCheck(){
        if (gameObject.GetComponent<AudioSource>() != null){
            audioSource = gameObject.GetComponent<AudioSource>();
            // isSound takes priority when both flags are set, and with neither flag the volume is
            // left alone. The stored level is scaled by 0.1, so 7 gives 0.7, and a missing key
            // gives silence.
            if (isSound == true){
                float soundInt = PlayerPrefs.GetInt("SoundLevel", 0) * 1f;
                audioSource.volume = soundInt * 0.1f;
            }
            else if (isMusic == true){
                float musicInt = PlayerPrefs.GetInt("MusicLevel", 0) * 1f;
                audioSource.volume = musicInt * 0.1f;
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// One component for several sound roles; the object name decides whether it plays footsteps.
/// </summary>
public class PlayerAudio : MonoBehaviour {
	
	AudioSource audioPlayer;
	public AudioClip currentClip, defaultStep;
	public float stepSpeed;
	public AudioClip hurt1, hurt2, hurt3, katanaSwing, pullKatana, arrowShoot, thunderSound, jumpSound;
	public PlayerMovement m_PlayerMovement;
	// Use this for initialization
	void Start () {
	audioPlayer = gameObject.GetComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(transform.name == "PlayerSteps"){
			PlaySteps();
		}
	
	}
	
	public void PlayClip(AudioClip currentAudio, float currentVolume){
		audioPlayer.clip = currentAudio;
		audioPlayer.volume = currentVolume;
		audioPlayer.Play();
	}
	
	void PlaySteps(){
		
		stepSpeed = m_PlayerMovement.runningSpeed * 1.5f;
		// |sin| reaches 0.99 twice per period, so the step rate follows running speed; a step
		// still playing is not restarted on the next frames of the same peak.
		if(Mathf.Abs(Mathf.Sin(Time.time * stepSpeed)) >= 0.99f && !audioPlayer.isPlaying){
			audioPlayer.Play();
		}
	}
	
	public void PlayThunder(){
		
		
		audioPlayer.clip = thunderSound;
		audioPlayer.volume = 1;
		// The short delay lets the thunder start just after the flash.
		audioPlayer.PlayDelayed(0.05f);
		
	}
}

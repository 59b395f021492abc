/*
 * Runs the storm effects. At random intervals a thunder flash raises the light, warms the fog and
 * skybox tint and plays thunder through PlayerAudio, and all of these fade back each frame. Rain
 * eases between off and full, and whether it runs is rerolled every few seconds.
 */
using UnityEngine;

public class RandomThunder : MonoBehaviour {

	public Material skyboxMat;
	public ParticleSystem rainParticles;
	public AudioSource rainAudio;
	AudioSource audioPlayer;

	float lastThunderTime;
	Light thunderLight;
	public PlayerAudio m_PlayerAudio;
	bool startRain;
	float rainGoal;
	float lastRainCheck;
	// Drawn again each time its wait is over.
	float thunderWait, rainWait;
	// Use this for initialization
	void Start () {
	lastThunderTime = Time.time;
	lastRainCheck = Time.time;
	thunderWait = Random.Range(8,15);
	rainWait = Random.Range(5,10);
	thunderLight = GetComponent<Light>();
	
	skyboxMat.SetColor("_Tint", Color.gray);
	}
	
	// Update is called once per frame
	void Update () {
		
		Thunder();
		CheckRain();
	}
	
	void CheckRain(){
		//0 - 500
		
		if(rainParticles.emissionRate != rainGoal){
			// At 50 per second a full change between 0 and 500 takes 10 s; the volume follows
			// linearly, so a rate of 250 gives 0.5.
			rainParticles.emissionRate = Mathf.MoveTowards(rainParticles.emissionRate,rainGoal,Time.deltaTime * 50);
		}
		
		rainAudio.volume = rainParticles.emissionRate / 500;
		
		if(Time.time > lastRainCheck + rainWait){
			// Starting needs a roll of 3, 4 or 5 from 0..5, a 1 in 2 chance; stopping needs a 5, a
			// 1 in 6 chance. Both rolls run in the same check, so rain that has just started can
			// stop at once.
			if(Random.Range(0,6) > 2 && !startRain){
				StartRain();
			}
			if(Random.Range(0,6) > 4 && startRain){
				StopRain();
			}
			lastRainCheck = Time.time;
			rainWait = Random.Range(5,10);
		}
		
		
	}
	
	void StartRain(){
		startRain = true;
		rainGoal = 500;
	
	}
	
	void StopRain(){
		startRain = false;
		rainGoal = 0;
	}
	void Thunder(){
		
		
		
		// The integer range gives 8..14 seconds, drawn again after each flash.
		if(Time.time > lastThunderTime + thunderWait ){
			thunderLight.intensity = 4;
			RenderSettings.fogColor = new Color(0.9f,0.8f,0.75f);
			skyboxMat.SetColor("_Tint", new Color(0.9f,0.8f,0.75f));
			m_PlayerAudio.PlayThunder();
			lastThunderTime = Time.time;
			thunderWait = Random.Range(8,15);
			
		}
		if(thunderLight.intensity != 0){
			// At 3 per second a flash of 4 dies out in about 1.3 s.
			thunderLight.intensity = Mathf.MoveTowards(thunderLight.intensity, 0, Time.deltaTime * 3);
		}
		if(RenderSettings.fogColor != new Color(0.275f, 0.31f, 0.35f)){
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, new Color(0.275f, 0.31f, 0.35f), Time.deltaTime * 3);
		}
		if(skyboxMat.GetColor("_Tint") != Color.gray ){
			skyboxMat.SetColor("_Tint", Color.Lerp(skyboxMat.GetColor("_Tint"), Color.gray, Time.deltaTime * 3 ));
		}
		
	}
}

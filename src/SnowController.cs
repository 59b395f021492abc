/*
 * Cycles the snow between calm and blizzard. SwitchBlizzard flips a set of goals on a random
 * timer, and Update moves emission, emission angle, audio volume and pitch toward those goals each
 * frame. Particle speed, particle size and fog density are derived from the current rates.
 */
using UnityEngine;

public class SnowController : MonoBehaviour {

	public PlayerMovement m_PlayerMovement;
	public ParticleSystem snowSystem, blizzardSystem;
	public AudioSource snowAudio;
	float lastBlizzardTime, blizzardDuration, blizzardWait;
	public float snowEmissionGoal, blizzardEmissionGoal;
	public Vector3 snowEmissionAngleGoal;
	public float snowVolumeGoal, snowPitchGoal;
	
	void Start () {
		snowEmissionGoal = 200;
		blizzardEmissionGoal = 20;
		blizzardDuration = 5;
		snowEmissionAngleGoal = new Vector3(60, 180, 180);
		snowSystem.emissionRate = snowEmissionGoal;
		// Speed and size follow the rate: 200 gives speed 20 and size 200/3000+0.1≈0.167, while
		// 500 gives 50 and ≈0.267.
		snowSystem.startSpeed = snowSystem.emissionRate / 10;
		snowSystem.startSize = snowSystem.emissionRate /3000 + 0.1f;
		
		lastBlizzardTime = Time.time;
		blizzardWait = Random.Range(blizzardDuration,blizzardDuration * 2);
	}
	
	void Update () {
		if(snowSystem && snowSystem.emissionRate != snowEmissionGoal){
			
			snowSystem.emissionRate = Mathf.MoveTowards(snowSystem.emissionRate, snowEmissionGoal, Time.deltaTime * 100);
			
			// The blizzard rate moves only while the snow rate is still changing. Its 300-unit
			// swing at 100 per second fits within the 3 s the snow takes between 200 and 500.
			blizzardSystem.emissionRate = Mathf.MoveTowards(blizzardSystem.emissionRate, blizzardEmissionGoal, Time.deltaTime * 100);
			
			
			snowSystem.startSpeed = snowSystem.emissionRate / 10;
			snowSystem.startSize = snowSystem.emissionRate /3000 + 0.1f;
			
			
		}
		
		if(snowSystem && snowSystem.transform.eulerAngles != snowEmissionAngleGoal){
			snowSystem.transform.eulerAngles = Vector3.Lerp(snowSystem.transform.eulerAngles, snowEmissionAngleGoal, Time.deltaTime / 2);
		
		}
		if(snowAudio && snowAudio.volume != snowVolumeGoal){
			snowAudio.volume = Mathf.MoveTowards(snowAudio.volume, snowVolumeGoal, Time.deltaTime / 2);
		}
		if(snowAudio && snowAudio.pitch != snowPitchGoal){
			snowAudio.pitch = Mathf.MoveTowards(snowAudio.pitch, snowPitchGoal, Time.deltaTime / 2);
		}
		
		
		// The wait is drawn at each switch, between blizzardDuration and twice that.
		if(Time.time > lastBlizzardTime + blizzardWait){
			SwitchBlizzard();
		}
	
		// Fog thickens with the blizzard: 0.09 when it is off, 0.29 at a rate of 300.
		RenderSettings.fogDensity = 0.09f + blizzardSystem.emissionRate / 1500;
	}
	
	void SwitchBlizzard(){
		
		
		// Only a goal of exactly 200 or 500 toggles; any other value leaves the goals unchanged
		// but still restarts the timer. Calm then lasts 10–20 s and a blizzard 5–10 s.
		if(snowEmissionGoal == 200){
			snowEmissionGoal = 500;
			snowVolumeGoal = 1f;
			snowPitchGoal = 2f;
			snowEmissionAngleGoal = new Vector3(30, 180, 180);
			blizzardEmissionGoal = 300;
			blizzardDuration = 5;
		}
		else if(snowEmissionGoal == 500){
			snowEmissionGoal = 200;
			snowVolumeGoal = 0.1f;
			snowPitchGoal = 1f;
			snowEmissionAngleGoal = new Vector3(60, 180, 180);
			blizzardEmissionGoal = 0;
			blizzardDuration = 10;
		}
		lastBlizzardTime = Time.time;
		blizzardWait = Random.Range(blizzardDuration,blizzardDuration * 2);
	}
	
}

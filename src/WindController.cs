/*
 * Alternates the scene between calm and gusty wind. Switchpetal flips the goal values between two
 * presets at random intervals, and Update eases the wind and petal particle emission and start
 * speed, and the wind audio volume and pitch, toward those goals.
 */
using UnityEngine;

public class WindController : MonoBehaviour {

	public ParticleSystem windSystem;
	public ParticleSystem petalSystem;
	public AudioSource windAudio;
	private float lastpetalTime;
	private float petalDuration, petalWait;
	public float windEmissionGoal;
	public float petalEmissionGoal;
	public float windVolumeGoal;
	public float windPitchGoal;

	void Start () {
	
		// These are the calm preset, the same values Switchpetal's second branch sets.
		windEmissionGoal = 5;
		petalEmissionGoal = 2f;
		windVolumeGoal = 0.1f;
		windPitchGoal = 0.5f;
		petalDuration = 15;
		windSystem.emissionRate = windEmissionGoal;
		lastpetalTime = Time.time;
		// The first calm spell lasts 15 to 30 seconds, because petalDuration is 15 here.
		petalWait = Random.Range(petalDuration,petalDuration*2);
		windSystem.startSpeed = windSystem.emissionRate/2;
		petalSystem.startSpeed = petalSystem.emissionRate/2;
	}
	
	void Update ()
	{
		// Petal emission is only moved while wind emission is still off its goal. The petal swing
		// of 8 is smaller than the wind swing of 35, so the petals reach their goal first at the
		// same rate.
		if(windSystem && windSystem.emissionRate !=windEmissionGoal)
		{		
			// At 100 per second, going from 5 to 40 takes about 0.35 seconds.
			windSystem.emissionRate = Mathf.MoveTowards(windSystem.emissionRate, windEmissionGoal, Time.deltaTime*100);
			petalSystem.emissionRate = Mathf.MoveTowards(petalSystem.emissionRate, petalEmissionGoal, Time.deltaTime*100);
			// Start speed follows the wind rate at a quarter: 40 gives 10 and 5 gives 1.25. The
			// petals use the wind rate too, while Start used half of each system's own rate.
			windSystem.startSpeed = windSystem.emissionRate/4;
			petalSystem.startSpeed = windSystem.emissionRate/4;
		}
		if(windAudio && windAudio.volume != windVolumeGoal)
		{		
			// Volume moves by 0.5 per second, so going from 0.1 to 1 takes about 1.8 seconds.
			windAudio.volume = Mathf.MoveTowards(windAudio.volume, windVolumeGoal, Time.deltaTime/2);
		}

		if(windAudio&& windAudio.pitch !=windPitchGoal)
		{		
			windAudio.pitch = Mathf.MoveTowards(windAudio.pitch, windPitchGoal, Time.deltaTime/2);
		}
		
		// The wait is drawn at each switch, between petalDuration and twice that.
		if(Time.time > lastpetalTime + petalWait)
				Switchpetal();
	}
	
	void Switchpetal()
	{
		// The preset is found by an exact match on 5 or 40. A gust lasts 15 to 30 seconds, and
		// each later calm spell lasts 10 to 20.
		if(windEmissionGoal == 5)
		{
			windEmissionGoal = 40;
			windVolumeGoal = 1f;
			windPitchGoal = 2f;
			petalEmissionGoal = 10;
			petalDuration = 15;
		}
		else if(windEmissionGoal == 40)
		{
			windEmissionGoal = 5;
			windVolumeGoal = 0.1f;
			windPitchGoal = 0.5f;
			petalEmissionGoal = 2f;
			petalDuration = 10;
		}
		lastpetalTime = Time.time;
		petalWait = Random.Range(petalDuration,petalDuration*2);
	}
	
}

using UnityEngine;

/// <summary>
/// Pulses a sprite's alpha between 25% and 100% of maxAlpha.
/// </summary>
public class SpritePulse : MonoBehaviour {
	
	SpriteRenderer spriteRenderer;
	public float r, g, b, maxAlpha, speed;
	
	
	// Use this for initialization
	void Start () {
		
		// Pure black counts as unset, so every field becomes 1 (white, full alpha, speed 1).
		if(r == 0 && g == 0 && b == 0){
			r = g = b = maxAlpha = speed = 1;
		}
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		
	}

	// Update is called once per frame
	
	
	void Update () {
		
		
		spriteRenderer.color = new Color(r,g,b,  maxAlpha *(0.25f + Mathf.PingPong(speed * Time.time * 0.75f, 0.75f)) );
	}
}

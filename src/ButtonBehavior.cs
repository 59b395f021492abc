/*
 * When ChangeColor is called, this sets a sprite to half-transparent white, then restores full
 * opacity in Update.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	public bool checkColor;

	void Awake()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update () {

		if (spriteRenderer && checkColor)
		{
			if(spriteRenderer.color.a < 1)
			{
				float a = spriteRenderer.color.a;

				// The color is rebuilt as white, and alpha rises by two per second, so from 0.5 it
				// becomes opaque after about a quarter second.
				spriteRenderer.color = new Color(1, 1, 1, a + Time.deltaTime * 2);
			}
			else
			{
				checkColor = false;
			}
		}

	}

	public void ChangeColor()
	{
		if(spriteRenderer)
		{
			spriteRenderer.color = new Color(1, 1, 1, 0.5f);

			checkColor = true;

			Debug.Log("CHANGED");
		}
	}
}

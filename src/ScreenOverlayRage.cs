/*
 * Shows an overlay whose alpha tracks the player's rage timer while alive, and fades it to opaque
 * black once the player dies.
 */
using UnityEngine;

public class ScreenOverlayRage : MonoBehaviour
{
	private GUITexture guiTex;
	public Transform playerObject;
	public Texture2D overlayTexture;
	private PlayerMovement m_PlayerMovement;
	
	void Start() {
		guiTex = (GUITexture)GetComponent ("GUITexture");
		guiTex.pixelInset = new Rect(Screen.width / 2, Screen.height / 2, 0, 0);
		m_PlayerMovement = playerObject.gameObject.GetComponent<PlayerMovement>();
	}
	
	void Update() {
		if (!m_PlayerMovement.isDead) {
			guiTex.texture = overlayTexture;
			float tempOpacity = m_PlayerMovement.rageTimer / 100f;
			// The cube root boosts low rage: a timer of 12.5 gives 0.125^(1/3) = 0.5, minus a
			// random 0–0.5, then halved at the lerp, so alpha aims at 0 to 0.25.
			float desiredOpacity = Mathf.Pow(tempOpacity, (1f/3f)) - Random.Range (0f, 0.5f);
			Color oldColor = guiTex.color;	
			guiTex.color = new Color(oldColor.r, oldColor.g, oldColor.b, Mathf.Lerp(oldColor.a, (desiredOpacity/2), Time.deltaTime * 2));
		}

		if (m_PlayerMovement.isDead) {
			Color oldColor = guiTex.color;
			guiTex.color = new Color(0, 0, 0, Mathf.Lerp(oldColor.a, 1, Time.deltaTime * 1));
		}
	}
}

/*
 * Drives an overlay's alpha from the player's health each frame. After death it tints the overlay
 * dark red and eases its alpha toward 0.1.
 */
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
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
			// At 40 health the target is 0.6 minus a random 0–0.5, so it jitters between 0.1 and
			// 0.6, and the lerp below smooths that flicker.
			float desiredOpacity = ((100f - m_PlayerMovement.playersHealth) / 100f) - Random.Range (0f, 0.5f);
			Color oldColor = guiTex.color;
			guiTex.color = new Color(oldColor.r, oldColor.g, oldColor.b, Mathf.Lerp(oldColor.a, desiredOpacity, Time.deltaTime * 2));
		}

		if (m_PlayerMovement.isDead) {
			Color oldColor = guiTex.color;
			guiTex.color = new Color(170/255f, 0, 0, Mathf.Lerp(oldColor.a, 0.1f, Time.deltaTime * 1));
		}
	}
}

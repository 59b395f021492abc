/*
 * Keeps the overlay texture assigned each frame and, once the player is dead, blends the whole
 * color, alpha included, a frame-time fraction of the way toward opaque black.
 */
using UnityEngine;

public class ScreenOverlayDeath : MonoBehaviour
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
		guiTex.texture = overlayTexture;
		if (m_PlayerMovement.isDead) {
			guiTex.color = Color.Lerp (guiTex.color, Color.black, Time.deltaTime * 1);
		}
	}
}

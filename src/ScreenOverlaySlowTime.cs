/*
 * While the player lives, shows the overlay in a fixed tint whose alpha follows how far
 * Time.timeScale is below 1.
 */
using UnityEngine;

public class ScreenOverlaySlowTime : MonoBehaviour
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
			// At timeScale 0.3 alpha is 0.7. It is set without lerping, and after death the last
			// value stays.
			float desiredOpacity = (1f - Time.timeScale);
			guiTex.color = new Color(125/255f, 110/255f, 80/255f, desiredOpacity);
		}
	}
}

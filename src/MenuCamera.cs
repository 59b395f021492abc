/*
 * Drives the menu camera through a title stage that waits for a tap, a flight from the title view,
 * easing toward preset CameraTargets, and a map mode where dragging pans and pinching zooms. Each
 * frame CheckTarget rewrites the shared currentTarget from MainMenu's state, and Update eases the
 * camera toward it. CheckWeather runs every frame in every mode and sets light and ambient from
 * the camera position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCamera : MonoBehaviour {

	public Transform mainCamera;
	public Light mainLight;
	public AudioSource mainAudio;
	public AudioClip thunderSound;
	public Light thunderLight;
	public Transform titleText;
	bool titleDisplayed;
	public CameraTarget currentTarget, mainTarget, armorTarget, helmetTarget, bladeTarget, bowTarget, hiltTarget, stableTarget, progressTarget, settingsTarget, enterMapTarget;
	MainMenu m_MainMenu;
	public bool enteredMap, levelSelected;
	[HideInInspector]
	public float currentHeightValue;
	[HideInInspector]
	public Vector3 tempMapCamPos, mouseTotalMovement;
	Vector2 tOnePos; 
	Vector2 tOnePrevPos;
	Vector2 tTwoPos;
	Vector2 tTwoPrevPos;
	float distanceStart, distanceEnd, distanceDelta;
	
	bool heightSet;
	Vector3 mousePosStart, mousePosEnd, mouseDelta;
	public bool titleScreenActive, fromTitle;
	
	void Start(){
		m_MainMenu = GetComponent<MainMenu>();
		
		if(!titleScreenActive){
			CheckTarget();
		}
	}
	
	void Update () {
		if(!titleScreenActive){
			if(titleText.gameObject.activeSelf){
				titleText.gameObject.SetActive(false);
			}
			
			
			
			mainCamera.camera.fieldOfView = Mathf.Lerp(mainCamera.camera.fieldOfView, 60, Time.deltaTime * 10);
			
		
			if(!fromTitle){
				
				if(mainCamera.position != currentTarget.camPos){
						mainCamera.position = Vector3.Slerp(mainCamera.position, currentTarget.camPos, Time.deltaTime * 4);
					}	
			
				if(mainCamera.eulerAngles != currentTarget.camEul){
					mainCamera.eulerAngles =  Vector3.Lerp(mainCamera.eulerAngles, currentTarget.camEul, Time.deltaTime * 4);
				}
				
				
				
				CheckTarget();
				
				if(Input.GetKeyDown(KeyCode.UpArrow)){
					currentHeightValue += 1;
				}
				else if(Input.GetKeyDown(KeyCode.DownArrow)){
					currentHeightValue -= 1;
				}
				
				currentHeightValue = Mathf.Clamp(currentHeightValue, 3, 22);
			}
			else {
				
				if(Vector3.Distance(mainCamera.position, currentTarget.camPos) < 0.5f){
					fromTitle = false;
				}
				
				float distance = Vector3.Distance(mainCamera.position, currentTarget.camPos);
				
				// divider forms a triangle over distance: 0 at distance 0, 1 at about 406, and
				// back to 0 at 813 or more. For distance 600: 600/813≈0.738, then
				// |0.738−0.5|=0.238, then |0.238−0.5|·2≈0.52.
				float divider = Mathf.Abs(distance / 813);
				
				divider = Mathf.Clamp01(divider);
				
				divider -= 0.5f;
				
				divider = Mathf.Abs(divider);
				
				divider -= 0.5f;
				
				divider = Mathf.Abs(divider) * 2;
				
				// Beyond 300 units the camera closes at 200 per second, while the divider adds an
				// upward and leftward drift that peaks mid-flight. Nearer than that, position and
				// angles ease by Lerp.
				if(distance > 300){
					mainCamera.position = Vector3.MoveTowards(mainCamera.position, currentTarget.camPos, Time.deltaTime * 200) + Vector3.up * Time.deltaTime * 85 * divider  +  Vector3.left * divider * Time.deltaTime * 225;
				
				}
				else {
					mainCamera.position = Vector3.Lerp(mainCamera.position, currentTarget.camPos, Time.deltaTime);
					mainCamera.eulerAngles = Vector3.Lerp(mainCamera.eulerAngles, currentTarget.camEul, Time.deltaTime);
				}
			}
		}
		else {
			CheckTitle();
		}
		
		CheckWeather(mainCamera.position);
		
	}
	
	void CheckWeather(Vector3 camPos){
		// value falls from 0.5 at x≤0 to 0 at x≥400, and z adds up to 0.5 at z=−350, fading to 0
		// at 100 units to either side. For x=−400, z=−350 the intensity is 0.5+0.5=1; for x=400,
		// z=−250 it is 0.
		float value = 0.5f - camPos.x / 800;
		
		float xIntensity = Mathf.Abs((camPos.z + 350) / 100);
		xIntensity = Mathf.Clamp(xIntensity, 0, 1);
		float z = Mathf.Abs(1 - xIntensity) / 2;
		
		value = Mathf.Clamp(value, 0, 0.5f);
		
		mainLight.intensity = value + z;
		
		float ambient = Mathf.Clamp(value, 0, .25f);
		
		RenderSettings.ambientLight = new Color(ambient, ambient, ambient);
	}
	
	void CheckTitle(){
		
		// Fires once, two seconds after load: thunder plays now, and DisplayTitle shows the title
		// and flash 0.25 s later.
		if(!titleDisplayed && Time.timeSinceLevelLoad > 2){
			titleDisplayed = true;
			Invoke("DisplayTitle", .25f);
			
			mainAudio.clip = thunderSound;
			mainAudio.Play();
		}
		
		
		
		if(thunderLight.intensity > 0){
			thunderLight.intensity -= Time.deltaTime * 5;
			thunderLight.intensity = Mathf.Clamp(thunderLight.intensity, 0, 1.5f);
		}
		
		
				
		if(titleDisplayed){
						
			if(Input.GetKeyDown(KeyCode.T) || Input.GetMouseButtonDown(0)){
						
				thunderLight.gameObject.SetActive(false);
				titleText.gameObject.SetActive(false);
				titleScreenActive = false;
				
				m_MainMenu.m_GP.TryLogin(false);
				
			}
		}
	}
	
	void DisplayTitle(){
		thunderLight.intensity = 1.5f;
		titleText.gameObject.SetActive(true);
	}
	
	
	void CheckTarget(){
		
		
		if(enteredMap && !levelSelected){
			
			if(!heightSet){
				heightSet = true;
			}
			
			// A pinch needs exactly two touches that are both moving. Otherwise distanceDelta is
			// zeroed, so the zoom term below adds nothing.
			if(Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved){
				GetPinch();
			}
			else {
				distanceDelta = 0;
			}
			
			
			if(Input.touchCount < 2){
				
			if(Input.GetMouseButtonDown(0)){
				mousePosEnd = Input.mousePosition;
			}
			
			if(Input.GetMouseButton(0)){
				
				// Drag is taken as a fraction of screen size, scaled by 14 times the zoom.
				// Dragging 10% of the width at zoom 10 gives 0.1·140 = 14, which is subtracted
				// from the pan, so the view moves against the drag.
				float mouseX = (Input.mousePosition - mousePosEnd).x / Screen.width;
				float mouseY = (Input.mousePosition - mousePosEnd).y / Screen.height;
				
				mouseDelta = new Vector3(mouseX, mouseY, 0);
				
				mouseDelta *= 14f * currentHeightValue; 
				
				mousePosEnd = Input.mousePosition;
			}
			}
			if(!Input.GetMouseButton(0) || Input.touchCount == 2 || levelSelected){
				mouseDelta = Vector3.zero;
			}
			
			currentHeightValue += distanceDelta * 10f * Time.deltaTime;
			
			mouseTotalMovement -= mouseDelta;
			
			// AddHeight returns the absolute ground y, so at zoom 10 over ground at 20 the goal
			// sits 20+60 = 80 above enterMapTarget's y.
			tempMapCamPos = enterMapTarget.camPos + new Vector3(mouseTotalMovement.x, (AddHeight() + currentHeightValue * 6), mouseTotalMovement.y);
			
			// Pitch rises with zoom, from 9 degrees at 3 to 66 at 22.
			currentTarget.camEul = new Vector3(3 * currentHeightValue, 0, 0);
			currentTarget.camPos = tempMapCamPos;		
		}
		else if(enteredMap && levelSelected){
			m_MainMenu.titleFormation.gameObject.SetActive(false);
			currentTarget.camEul = new Vector3(10, 0, 0);
			
			switch(m_MainMenu.selectedLevel){
				
				case "Level1":
					currentTarget.camPos = new Vector3(-260, 45, -350);
					break;
					
				case "Level2":
					currentTarget.camPos = new Vector3(-290, 75, -5);
					break;
				
				case "Level3":
					currentTarget.camPos = new Vector3(350, 50, 25);
					break;
				
				case "Duel1":
					currentTarget.camPos = new Vector3(-280, 45, -450);
					break;
					
				case "Duel2":
					currentTarget.camPos = new Vector3(-150, 65, -75);
					break;
				
				case "Duel3":
					currentTarget.camPos = new Vector3(250, 40, -40);
					break;
					
				case "Tutorial":
					currentTarget.camPos = new Vector3(-170, 45, -480);
					break;
			}
			
		}
		else if(!enteredMap && !levelSelected){
			// Menu pages copy a preset target's position and angles, and an unmatched name leaves
			// currentTarget unchanged. No branch handles a selected level while the map is not
			// entered.
			switch(m_MainMenu.lastMenu){
				case "Main":
					currentTarget.camPos = mainTarget.camPos;
					currentTarget.camEul = mainTarget.camEul;
					break;
				case "Armory":
					switch(m_MainMenu.lastArmoryMenu){
						case "Head":
							currentTarget.camPos = helmetTarget.camPos;
							currentTarget.camEul = helmetTarget.camEul;							
							break;
						case "Armor":
							currentTarget.camPos = armorTarget.camPos;
							currentTarget.camEul = armorTarget.camEul;							
							break;
						case "Blade":
							currentTarget.camPos = bladeTarget.camPos;
							currentTarget.camEul = bladeTarget.camEul;							
							break;
						case "Hilt":
							currentTarget.camPos = hiltTarget.camPos;
							currentTarget.camEul = hiltTarget.camEul;							
							break;
						case "Bow":
							currentTarget.camPos = bowTarget.camPos;
							currentTarget.camEul = bowTarget.camEul;							
							break;
					}
					break;
				case "Stable":
					currentTarget.camPos = stableTarget.camPos;
					currentTarget.camEul = stableTarget.camEul;	
					break;
				case "Progress":
					currentTarget.camPos = progressTarget.camPos;
					currentTarget.camEul = progressTarget.camEul;
					break;
				case "Settings":
					currentTarget.camPos = settingsTarget.camPos;
					currentTarget.camEul = settingsTarget.camEul;
					break;
			}
		}
	}
	
	void GetPinch(){
		Touch tOne = Input.GetTouch(0);
		Touch tTwo = Input.GetTouch(1);
		
		Vector2 tempTOnePos = new Vector2(tOne.position.x / Screen.width, tOne.position.y / Screen.height);
		Vector2 tempTOneDel = new Vector2(tOne.deltaPosition.x / Screen.width, tOne.deltaPosition.y / Screen.height);
		Vector2 tempTTwoPos = new Vector2(tTwo.position.x / Screen.width, tTwo.position.y / Screen.height);
		Vector2 tempTTwoDel = new Vector2(tTwo.deltaPosition.x / Screen.width, tTwo.deltaPosition.y / Screen.height);
		
		tOnePrevPos = tempTOnePos - tempTOneDel;
		tOnePos = tempTOnePos;
		tTwoPrevPos = tempTTwoPos - tempTTwoDel;
		tTwoPos = tempTTwoPos;
		
		distanceStart = Vector2.Distance(tOnePrevPos, tTwoPrevPos);
		distanceEnd = Vector2.Distance(tOnePos, tTwoPos);
		
		// This is positive when the fingers close, which raises the zoom. Closing from 0.5 to 0.4
		// apart adds 0.1·1000·Δt, about 1.6 at 60 fps.
		distanceDelta = distanceStart - distanceEnd;
		
		currentHeightValue += distanceDelta * Time.deltaTime * 1000;
		
		currentHeightValue = Mathf.Clamp(currentHeightValue, 3, 22);
	}
	
	float AddHeight(){
		
		Vector3 pos = mainCamera.position;
		
		// Casts against all layers for up to 1000 units; with no hit the ground term is 0. The
		// DrawRay calls show only in the editor's Scene view.
		Ray heightRay = new Ray(pos + new Vector3(0,0,0), -Vector3.up);
		
		Debug.DrawRay(pos + new Vector3(0,0,5), -Vector3.up);
		
		RaycastHit rayHit;
		if (Physics.Raycast(heightRay, out rayHit, 1000))
		{	
			Debug.DrawRay(pos + new Vector3(0,0,0), -Vector3.up);
			return rayHit.point.y;
		}
		return 0;
	}

}

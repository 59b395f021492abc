/*
 * Connects the SPTwitter plugin and shares screenshots to Twitter or Instagram. Awake initialises
 * the Twitter singleton with the key fields and subscribes the callbacks. Start, then Update,
 * request authentication, retrying every two seconds until the auth callback sets
 * TW_Authentificated. The post methods start coroutines that capture the finished frame into a
 * texture and hand it to the share calls.
 */
using UnityEngine;
using System.Collections;

public class SocialMain : MonoBehaviour {
	
	public bool TW_Initialized;
    public bool TW_Authentificated;
    public bool TW_PostAfterAuthentification;
    /// <summary>
    /// Time of the next allowed retry; it is 0 at start, so the first Update retries at once.
    /// </summary>
    private float TW_LastTry;


	public string TW_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	public string TW_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	
	
	void Awake() {	
		SA_Singleton<SPTwitter>.Instance.Init(TW_CONSUMER_KEY, TW_CONSUMER_SECRET);
		
		///events
		SA_Singleton<SPTwitter>.Instance.OnTwitterInitedAction += TW_OnInit;
		SA_Singleton<SPTwitter>.Instance.OnAuthCompleteAction += TW_OnAuth;
		SA_Singleton<SPTwitter>.Instance.OnPostingCompleteAction += TW_OnPost;
		
		// Instagram's completion event is static and is subscribed without the singleton.
		SPInstagram.OnPostingCompleteAction += OnInstagramPostComplete;
	}
	// The plugin outlives the scene, so its handlers go with this object.
	void OnDestroy() {
		SA_Singleton<SPTwitter>.Instance.OnTwitterInitedAction -= TW_OnInit;
		SA_Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= TW_OnAuth;
		SA_Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= TW_OnPost;
		SPInstagram.OnPostingCompleteAction -= OnInstagramPostComplete;
	}
	void Start(){
		SA_Singleton<SPTwitter>.instance.AuthenticateUser();
	}
	
	void Update () {
		if(!TW_Authentificated){
			if(Time.time > TW_LastTry){
				TW_Connect();
				TW_LastTry = Time.time + 2;	
			}
		}
	}
	
	public void TW_Post(){
		StartCoroutine(PostTWScreenshot());
	}
	
	public void Instagram_Post(){
		StartCoroutine(PostInstagramScreenshot());
	}
	
	
	public void TW_Connect(){
		SA_Singleton<SPTwitter>.instance.AuthenticateUser();
	}
	
    void TW_OnInit(TWResult result)  {
		if(result.IsSucceeded) {
			TW_Initialized = true;
		}
	}
	
	void TW_OnAuth(TWResult result) {
		// Set on any auth result, succeeded or not, which ends Update's retries.
		TW_Authentificated = true;
	}
	
	
	void TW_OnPost(TWResult result) {
		if(result.IsSucceeded) {
		}
	}
	
	
	IEnumerator PostTWScreenshot() {
		// We should only read the screen after all rendering is complete
		yield return new WaitForEndOfFrame();
		
		// Take screenshot
		int width = Screen.width;
		int height = Screen.height;
		// The texture is RGB24 with no mipmaps at full screen size. ReadPixels copies the rendered
		// screen from the bottom-left corner, and Apply uploads the pixels before sharing.
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		tex.ReadPixels(new Rect(0,0, width, height), 0, 0);
		tex.Apply();
		SPShareUtility.TwitterShare(string.Empty, tex);
		Destroy(tex);
		
	
	}
	
	
	IEnumerator PostInstagramScreenshot() {
		// We should only read the screen after all rendering is complete
		yield return new WaitForEndOfFrame();
		
		// Take screenshot
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		tex.ReadPixels(new Rect(0,0, width, height), 0, 0);
		tex.Apply();
		
		SA_Singleton<SPInstagram>.instance.Share(tex, "I am posting from my app");
		Destroy(tex);
	}
	
		
	
	
	private void OnInstagramPostComplete(InstagramPostResult result) {
		// Only Success logs a success message; any other result logs its enum name.
		if(result == InstagramPostResult.Success) {
			Debug.Log("Posting Successful");
		} else {
			Debug.Log("Posting failed with error code " + result.ToString());
		}
	}
	
	
	
}

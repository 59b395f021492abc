/*
 * Links the main menu to Facebook through the SPFacebook singleton, turning its callbacks into
 * login state and a gold reward. Awake subscribes four completion handlers and then calls Init.
 * OnInit and OnAuth set IsAuthentificated, and InviteFriends and Update use it to send an invite
 * at once or defer it until login succeeds. Invite results credit MainMenu per recipient, and
 * screenshot posts report through SA_StatusBar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;

public class FBMain : MonoBehaviour {

	public bool IsUserInfoLoaded     = false;
	public bool IsFriendsInfoLoaded  = false;
	/// <summary>
	/// Only ever set to true, by OnInit or OnAuth after the plugin reports a login.
	/// </summary>
	public bool IsAuthentificated    = false;
	/// <summary>
	/// Credited by OnInvite, so it must be assigned before an invite result with recipients comes
	/// back.
	/// </summary>
	public MainMenu m_MainMenu;
	
	private float lastTry = 0;
	/// <summary>
	/// Set when InviteFriends had to start a login instead of inviting; Update acts on it after
	/// authentication.
	/// </summary>
	private bool inviteAfterLogin = false;
	
	void Awake() {		
		// Subscribing before Init ensures that the init completion, whenever it is raised, is
		// delivered to OnInit.
		SA_Singleton<SPFacebook>.instance.OnInitCompleteAction 	    += OnInit;
		SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction 	    += OnAuth;
		SA_Singleton<SPFacebook>.instance.OnPostingCompleteAction   += OnPost;

		SA_Singleton<SPFacebook>.instance.OnAppRequestCompleteAction  += OnInvite;
		
		SA_Singleton<SPFacebook>.instance.Init();
		
		Debug.Log("Facebook initializing..");
	}
	
	// The plugin outlives the scene, so its handlers go with this object.
	void OnDestroy() {
		SA_Singleton<SPFacebook>.instance.OnInitCompleteAction 	    -= OnInit;
		SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction 	    -= OnAuth;
		SA_Singleton<SPFacebook>.instance.OnPostingCompleteAction   -= OnPost;
		SA_Singleton<SPFacebook>.instance.OnAppRequestCompleteAction  -= OnInvite;
	}
	
	void Start () {
	}
	
	void Update () {
		// If we logged in after clicking Invite then invite friends
		if (IsAuthentificated == true && inviteAfterLogin == true) {
			InviteFriends ();
			// Without this reset, the authenticated branch of InviteFriends would run again on
			// every following frame.
			inviteAfterLogin = false;
		}
	}
	
	// Connect to Facebook
	public void Connect() {
		SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
	}
	
	// Send a message to Facebook
	public void InviteFriends() {
		if (IsAuthentificated == true) {
			SA_Singleton<SPFacebook>.instance.SendInvite("see", "game", string.Empty, null);
		} else {
			SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
			// No invite is sent yet; Update sends it on the first frame after OnAuth marks the
			// user as authenticated.
			inviteAfterLogin = true;
		}
	}

	// Shares Screenshot to Facebook
	public void PostFBScreenshot() {
		// The status text is set while the coroutine waits for the end of the frame, before the
		// screen is captured.
		StartCoroutine(PostScreenshot());
		SA_StatusBar.text = "Positng..";
	}
	
	private void OnInit() {
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			IsAuthentificated = true;
			Debug.Log("Facebook initialized");
		}
		else {
			SA_StatusBar.text = "user Login -> false";
			// If no session exists once init completes, a login is requested immediately and its
			// result arrives in OnAuth.
			SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
		}
	}
	
	private void OnAuth(FBResult result) {
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			IsAuthentificated = true;
			SA_StatusBar.text = "user Login -> true";
		} else {
			Debug.Log("Failed to log in");
		} 
	}

	private void OnInvite(FBAppRequestResult res) {
		Debug.Log (res);
		
		if (res != null) {
			var deserializedJson = Json.Deserialize(res.Result.Text) as Dictionary<string, object>;
			
			// A sent request carries a "to" list of invited recipients; its length drives the
			// reward. A cancelled or failed one has none and pays nothing.
			object to;
			// A non-object payload, or one without a "to" key, exits here and grants nothing.
			if (deserializedJson == null || !deserializedJson.TryGetValue("to", out to)) {
				return;
			}
			IEnumerable<object> friends = (IEnumerable<object>)to;
			
			int totalCount2 = friends.Count();
			for (int i = 1; i <= totalCount2; ++i) {
				Debug.Log (totalCount2);
			}
			
			if (totalCount2 > 0) {
				// The reward is 25 gold per recipient; inviting 4 friends adds 100.
				m_MainMenu.AddGold(totalCount2 * 25);
				m_MainMenu.UnlockSocialAchievement();
			}
		}
	}
	
	private void OnPost(FBPostResult res) {
		if (res.IsSucceeded) {
			Debug.Log ("SCREENSHOT complete");
			Debug.Log("Posy id: " + res.PostId);
			
			SA_StatusBar.text = "Posting complete";
		} else {
			SA_StatusBar.text = "Oops, post failed, something was wrong";
			Debug.Log ("Oops, post failed, something was wrong");
		}
	}

	private IEnumerator PostScreenshot() {
		// Reading pixels before the frame has finished rendering could capture an incomplete
		// image, so the capture waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		// The texture matches the screen size and uses RGB24, with no alpha channel and no
		// mipmaps.
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// Apply pushes the pixels read into the texture before it is handed to PostImage.
		tex.Apply();
		
		SA_Singleton<SPFacebook>.instance.PostImage("My app ScreehShot", tex);
		// The texture is released right after PostImage; OnPost later reports whether the post
		// succeeded.
		Object.Destroy(tex);
	}
}

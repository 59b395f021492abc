// Stand-in for the mobile social plugin (Facebook, Twitter, Instagram sign-in and sharing services):
// logins succeed, posts and shares report success, and the invite dialog sends to the friends that the
// host or a test gave it (none by default: the dialog is cancelled), answering with real JSON. Its events
// fire every handler still subscribed, as a plain C# event does.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	static T single;
	public static T instance { get { if (single == null) single = new T(); return single; } }
	public static T Instance { get { return instance; } }
}

public static class SA_StatusBar
{
	public static string text = "";
}

public class FBResult
{
	public string Text { get; private set; }
	public FBResult(string text) { Text = text; }
}

public class FBPostResult
{
	public bool IsSucceeded { get; private set; }
	public string PostId { get; private set; }
	public FBPostResult(bool succeeded, string postId) { IsSucceeded = succeeded; PostId = postId; }
}

public class FBAppRequestResult
{
	public FBResult Result { get; private set; }
	public FBAppRequestResult(FBResult result) { Result = result; }
	public override string ToString() { return "FBAppRequestResult: " + Result.Text; }
}

public class TWResult
{
	public bool IsSucceeded { get; private set; }
	public TWResult(bool succeeded) { IsSucceeded = succeeded; }
}

public enum InstagramPostResult { Success, UserCancelled, NotInstalled, UnknownError }

public class SPFacebook
{
	/// <summary>The friends the invite dialog sends to.</summary>
	public static List<string> friends = new List<string>();
	int posts;

	public event Action OnInitCompleteAction;
	public event Action<FBResult> OnAuthCompleteAction;
	public event Action<FBPostResult> OnPostingCompleteAction;
	public event Action<FBAppRequestResult> OnAppRequestCompleteAction;

	public bool IsLoggedIn { get; private set; }
	public void Init() { OnInitCompleteAction?.Invoke(); }
	public void Login(string scopes)
	{
		IsLoggedIn = true;
		OnAuthCompleteAction?.Invoke(new FBResult("{\"is_logged_in\":true}"));
	}
	public void SendInvite(string title, string message, string data, string[] to)
	{
		var sent = to ?? friends.ToArray();
		// With nobody picked the dialog is closed: a cancelled request, with no recipients.
		string json = JsonSerializer.Serialize(sent.Length == 0 ? new Dictionary<string, object> { { "cancelled", true } }
			: new Dictionary<string, object> { { "request", "req" + sent.Length }, { "to", sent } });
		OnAppRequestCompleteAction?.Invoke(new FBAppRequestResult(new FBResult(json)));
	}
	public void PostImage(string caption, Texture2D image)
	{
		Debug.Log("Facebook post: " + caption);
		OnPostingCompleteAction?.Invoke(new FBPostResult(image != null, "post" + ++posts));
	}
}

public class SPTwitter
{
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public void Init(string consumer_key, string consumer_secret) { OnTwitterInitedAction?.Invoke(new TWResult(true)); }
	public void AuthenticateUser() { OnAuthCompleteAction?.Invoke(new TWResult(true)); }
	internal void Posted(bool ok) { OnPostingCompleteAction?.Invoke(new TWResult(ok)); }
}

public class SPInstagram
{
	public static event Action<InstagramPostResult> OnPostingCompleteAction;
	public void Share(Texture2D image, string message)
	{
		Debug.Log("Instagram post: " + message);
		OnPostingCompleteAction?.Invoke(image != null ? InstagramPostResult.Success : InstagramPostResult.UnknownError);
	}
}

public static class SPShareUtility
{
	public static void TwitterShare(string status, Texture2D texture)
	{
		Debug.Log("Twitter share: " + status);
		SA_Singleton<SPTwitter>.instance.Posted(texture != null);
	}
}

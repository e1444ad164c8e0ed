// A plain stand-in for the Facebook plugin (an outside sign-in service): login always fails.
using System;
using UnityEngine;

public class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	internal static void Fail(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
}

public class FacebookAndroid
{
	public static void init(string appId) { }
	public static void loginWithRequestedPermissions(string[] permissions) { FacebookManager.Fail("Facebook login is not available here"); }
}

public class Facebook
{
	public static Facebook instance = new Facebook();
	/// <summary>
	/// Fails at once and posts nothing, unlike the Facebook plugin, which uploads the image.
	/// </summary>
	public void postImage(byte[] image, string message, Action<string, object> completion) { completion("Facebook login is not available here", null); }
}

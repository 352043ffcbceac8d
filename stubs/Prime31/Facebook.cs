// Stand-in for Prime31's Facebook plugin for Android (global namespace as the game uses it).
// There is no Facebook here: a login fails unless a test has set Facebook.instance.user, and
// every request or post answers with an error, except "me" for a signed-in user.
using System;
using System.Collections.Generic;
using Prime31;

public enum FacebookSessionDefaultAudience {
	Everyone,
}

public class Facebook {
	public static readonly Facebook instance = new Facebook();

	// The graph's "me" answer (id, name, picture.data.url) of the user a test signs in; only a
	// test's own code sets it.
	public Dictionary<string, object> user;

	internal bool sessionOpen;

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		if (sessionOpen && path.StartsWith("me?")) {
			completionHandler(null, user);
		} else {
			completionHandler(sessionOpen ? "Facebook is not reachable" : "not logged in", null);
		}
	}

	public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
	{
		completionHandler(null);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		completionHandler("Facebook is not reachable", null);
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		completionHandler("Facebook is not reachable", null);
	}
}

public static class FacebookAndroid {
	public static void init(bool printDebug)
	{
	}

	public static string getAccessToken()
	{
		return null;
	}

	public static void login()
	{
		loginWithReadPermissions(new string[0]);
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (Facebook.instance.user == null) {
			FacebookManager.loginFailed("no Facebook user");
			return;
		}
		Facebook.instance.sessionOpen = true;
		FacebookManager.sessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		if (!Facebook.instance.sessionOpen) {
			FacebookManager.reauthorizationFailed("not logged in");
			return;
		}
		FacebookManager.reauthorizationSucceeded();
	}
}

// Some events are only subscribed to: nothing here raises them.
#pragma warning disable 67
public static class FacebookManager {
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;

	internal static void sessionOpened()
	{
		if (sessionOpenedEvent != null) {
			sessionOpenedEvent();
		}
	}

	internal static void loginFailed(string message)
	{
		if (loginFailedEvent != null) {
			loginFailedEvent(new P31Error(message));
		}
	}

	internal static void reauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null) {
			reauthorizationSucceededEvent();
		}
	}

	internal static void reauthorizationFailed(string message)
	{
		if (reauthorizationFailedEvent != null) {
			reauthorizationFailedEvent(new P31Error(message));
		}
	}
}

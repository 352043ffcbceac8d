// Stand-in for Prime31's Google Cloud Messaging plugin for Android (global namespace as the game
// uses it). There is no push service here, so a registration always fails.
using System;
using System.Collections.Generic;

public static class GoogleCloudMessaging {
	public static void register(string senderId)
	{
		GoogleCloudMessagingManager.registrationFailed("push service not available");
	}
}

// Some events are only subscribed to: nothing here raises them.
#pragma warning disable 67
public static class GoogleCloudMessagingManager {
	public static event Action<Dictionary<string, object>> notificationReceivedEvent;
	public static event Action<string> registrationSucceededEvent;
	public static event Action<string> registrationFailedEvent;
	public static event Action unregistrationSucceededEvent;
	public static event Action<string> unregistrationFailedEvent;

	internal static void registrationFailed(string error)
	{
		if (registrationFailedEvent != null) {
			registrationFailedEvent(error);
		}
	}
}

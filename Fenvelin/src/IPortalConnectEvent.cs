/*
 * Portal socket event handler that only logs connects and disconnects.
 */
using Fenvelin.Network;

public class IPortalConnectEvent : ISocketEvent
{
	public void OnConnected()
	{
		TSDebug.info("[Portal] Connected");
	}

	public void OnDisconnected()
	{
		TSDebug.info("[Portal] Disconnected");
	}
}

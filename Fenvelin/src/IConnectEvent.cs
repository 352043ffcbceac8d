/*
 * Socket event handler that only logs connects and disconnects.
 */
using Fenvelin.Network;

public class IConnectEvent : ISocketEvent
{
	public void OnConnected()
	{
		TSDebug.info("[Unity] Connected");
	}

	public void OnDisconnected()
	{
		TSDebug.info("[Unity] Disconnected");
	}
}

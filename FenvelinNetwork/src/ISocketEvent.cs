namespace Fenvelin.Network {
	/// <summary>
	/// Interface I socket event.
	/// </summary>
	public interface ISocketEvent
	{
		/// <summary>
		/// Callbacks for a socket's connect and disconnect events.
		/// </summary>
		void OnConnected ();

		void OnDisconnected ();
	}
}

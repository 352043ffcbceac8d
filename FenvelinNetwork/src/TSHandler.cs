/*
 * Declares the delegate types the network code shares for client connect and disconnect, debug
 * output and raw socket receive callbacks.
 */
namespace Fenvelin.Network
{
    public class TSHandler
    {
        public TSHandler()
        {
        }
        public delegate void GameEventHandlerConnected(TSClient session);
        public delegate void GameEventHandlerDisconnected(TSClient session);
        public delegate void DebugEventHandler(string msg);
        //网络处理
        public delegate bool SocketEventHandlerReceived(byte[] data, int size);
        public delegate void SocketEventHandlerConnected();
        public delegate void SocketEventHandlerDisconnected();

    }
}

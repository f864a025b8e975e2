// Replacement for BestHTTP's Socket.IO event handler type.
namespace BestHTTP.SocketIO
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

// Replacement for BestHTTP's Socket.IO event types: the connection events a Socket raises.
namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes
    {
        Connecting,
        Connect,
        Disconnect,
        Error,
        Reconnecting,
        ReconnectAttempt,
        Reconnect,
        ReconnectFailed
    }
}

// Replacement for BestHTTP's Socket.IO error codes.
namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        // An exception in an event handler.
        User,
        // The transport failed.
        Internal,
        // The server sent an error.
        Server
    }
}

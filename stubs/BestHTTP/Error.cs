// Replacement for BestHTTP's Socket.IO Error: the argument of the Error event.
namespace BestHTTP.SocketIO
{
    public class Error
    {
        public Error(SocketIOErrors code, string message)
        {
            Code = code;
            Message = message;
        }

        public SocketIOErrors Code { get; private set; }
        public string Message { get; private set; }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }
}

// Replacement for BestHTTP's Socket.IO Packet: handlers here get their data in args, so it is empty.
namespace BestHTTP.SocketIO
{
    public class Packet
    {
    }
}

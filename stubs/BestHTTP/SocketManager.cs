// Stand-in for the BestHTTP Socket.IO client: the type only. Nothing here connects anywhere.
namespace BestHTTP.SocketIO
{
    public class SocketManager { }
}

// Replacement for BestHTTP's SocketOptions: what SocketManager reads to connect and reconnect.
using System;
using PlatformSupport.Collections.ObjectModel;

namespace BestHTTP.SocketIO
{
    public class SocketOptions
    {
        public int ReconnectionAttempts;
        public TimeSpan ReconnectionDelay;
        public bool AutoConnect = true;
        public ObservableDictionary<string, string> AdditionalQueryParams = new ObservableDictionary<string, string>();
    }
}

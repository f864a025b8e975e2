// Replacement for BestHTTP's SocketManager: one connection through SocketIOClient (its own reconnection
// off), reconnected here from SocketOptions, with every event run on the main thread.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using SocketIOClient;
using UnityEngine;

namespace BestHTTP.SocketIO
{
    public class SocketManager
    {
        static EventDispatcher dispatcher;
        readonly SocketOptions options;
        internal readonly SocketIOClient.SocketIO client;

        public SocketManager(Uri uri, SocketOptions options)
        {
            if (dispatcher == null) dispatcher = new GameObject("SocketIO").AddComponent<EventDispatcher>();
            this.options = options;
            NameValueCollection query = new NameValueCollection();
            foreach (KeyValuePair<string, string> param in options.AdditionalQueryParams) query.Add(param.Key, param.Value);
            // The URI's path is the Socket.IO path, not a namespace.
            client = new SocketIOClient.SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority)),
                new SocketIOOptions { Path = uri.AbsolutePath.TrimEnd('/'), Query = query, Reconnection = false });
            Socket = new Socket(this);
            client.OnDisconnected += (sender, reason) =>
            {
                Socket.Raise(SocketIOEventTypes.Disconnect);
                if (reason != "io server disconnect") Reconnect();
            };
            client.OnError += (sender, message) => Socket.Raise(SocketIOEventTypes.Error, new Error(SocketIOErrors.Server, message));
            if (options.AutoConnect) Open();
        }

        public Socket Socket { get; private set; }
        public int ReconnectAttempts { get; private set; }

        public async void Open()
        {
            Socket.Raise(SocketIOEventTypes.Connecting);
            if (await TryConnect()) Socket.Raise(SocketIOEventTypes.Connect);
            else Reconnect();
        }

        async Task<bool> TryConnect()
        {
            try
            {
                await client.ConnectAsync();
                return true;
            }
            catch (Exception e)
            {
                Socket.Raise(SocketIOEventTypes.Error, new Error(SocketIOErrors.Internal, e.Message));
                return false;
            }
        }

        // Handlers read ReconnectAttempts when they run, so it changes only after the delay.
        async void Reconnect()
        {
            ReconnectAttempts = 0;
            while (ReconnectAttempts < options.ReconnectionAttempts)
            {
                // Every attempt waits the same fixed ReconnectionDelay, unlike BestHTTP, which
                // grows the delay up to ReconnectionDelayMax with randomization.
                await Task.Delay(options.ReconnectionDelay);
                ReconnectAttempts++;
                Socket.Raise(SocketIOEventTypes.Reconnecting);
                if (await TryConnect())
                {
                    Socket.Raise(SocketIOEventTypes.Reconnect);
                    Socket.Raise(SocketIOEventTypes.Connect);
                    return;
                }
                Socket.Raise(SocketIOEventTypes.ReconnectAttempt);
            }
            Socket.Raise(SocketIOEventTypes.ReconnectFailed);
        }
    }
}

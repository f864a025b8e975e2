// Replacement for BestHTTP's Socket: handlers per event, run on the main thread; Emit hands on to SocketIOClient.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.SocketIO
{
    public class Socket
    {
        // Keyed by SocketIOEventTypes for connection events and by name for the server's events.
        readonly Dictionary<object, List<SocketIOCallback>> handlers = new Dictionary<object, List<SocketIOCallback>>();

        internal Socket(SocketManager manager)
        {
            Manager = manager;
        }

        public SocketManager Manager { get; private set; }

        public void On(SocketIOEventTypes type, SocketIOCallback callback)
        {
            Add(type, callback);
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!handlers.ContainsKey(eventName))
            {
                Manager.client.On(eventName, context =>
                {
                    JsonElement payload = context.GetValue<JsonElement>(0);
                    Raise(eventName, payload.ValueKind == JsonValueKind.String ? payload.GetString() : payload.GetRawText());
                    return Task.CompletedTask;
                });
            }
            Add(eventName, callback);
        }

        public void Emit(string eventName, params object[] args)
        {
            // Emit returns nothing and does not wait for the send, unlike BestHTTP, whose Emit
            // returns the Socket.
            Manager.client.EmitAsync(eventName, args);
        }

        void Add(object key, SocketIOCallback callback)
        {
            if (!handlers.ContainsKey(key)) handlers[key] = new List<SocketIOCallback>();
            handlers[key].Add(callback);
        }

        internal void Raise(object key, params object[] args)
        {
            EventDispatcher.Enqueue(() => Invoke(key, args));
        }

        void Invoke(object key, params object[] args)
        {
            List<SocketIOCallback> callbacks;
            if (!handlers.TryGetValue(key, out callbacks)) return;
            foreach (SocketIOCallback callback in callbacks.ToArray())
            {
                try
                {
                    // Handlers get a null Packet here, unlike BestHTTP, which passes the received
                    // packet.
                    callback(this, null, args);
                }
                catch (Exception e)
                {
                    if (SocketIOEventTypes.Error.Equals(key)) Debug.Log(e);
                    else Invoke(SocketIOEventTypes.Error, new Error(SocketIOErrors.User, e.ToString()));
                }
            }
        }
    }
}

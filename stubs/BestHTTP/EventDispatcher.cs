// Part of the BestHTTP replacement: a hidden MonoBehaviour that runs queued socket events on the main thread.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP.SocketIO
{
    class EventDispatcher : MonoBehaviour
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        internal static void Enqueue(Action action)
        {
            queue.Enqueue(action);
        }

        void Update()
        {
            Action action;
            while (queue.TryDequeue(out action)) action();
        }
    }
}

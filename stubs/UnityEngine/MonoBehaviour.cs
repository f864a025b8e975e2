// Stand-in for Unity's MonoBehaviour; RunFrame does the engine's part of one frame for the host.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        bool started;

        public GameObject gameObject { get; internal set; }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        internal void SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, null);
        }

        /// <summary>
        /// Start (once) and Update of every active behaviour, then one step of each coroutine whose
        /// AsyncOperation, if any, is done.
        /// </summary>
        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in all.ToArray())
            {
                if (!behaviour.gameObject.activeSelf) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.SendMessage("Start");
                }
                behaviour.SendMessage("Update");
            }
            foreach (MonoBehaviour behaviour in all.ToArray())
            {
                foreach (IEnumerator routine in behaviour.coroutines.ToArray())
                {
                    AsyncOperation operation = routine.Current as AsyncOperation;
                    if ((operation == null || operation.isDone) && !routine.MoveNext()) behaviour.coroutines.Remove(routine);
                }
            }
        }
    }
}

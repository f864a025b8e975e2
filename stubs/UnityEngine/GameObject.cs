// Stand-in for Unity's GameObject: holds MonoBehaviours and sends them Awake and OnEnable as the engine does.
using System;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
        }

        public bool activeSelf { get; private set; }

        public T AddComponent<T>() where T : MonoBehaviour
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            MonoBehaviour.all.Add(component);
            // Awake runs even when the object is inactive; Unity defers it to first activation.
            component.SendMessage("Awake");
            if (activeSelf) component.SendMessage("OnEnable");
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            // No OnDisable is sent, unlike Unity.
            if (!value) return;
            foreach (MonoBehaviour component in MonoBehaviour.all.ToArray())
            {
                if (component.gameObject == this) component.SendMessage("OnEnable");
            }
        }
    }
}

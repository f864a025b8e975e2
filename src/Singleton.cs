using UnityEngine;

/// <summary>
/// One instance per type: the one that registered itself in Awake, or, when there is none, a new
/// GameObject holding T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    static T instance;

    public static T Instance {
        get {
            if (instance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    public virtual void Awake()
    {
        instance = this as T;
    }
}

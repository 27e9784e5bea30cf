using UnityEngine;

//
// Thread Safe Unity MonoBehaviour Singleton.
//
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Once the instance is destroyed (its scene unloaded), the next lookup finds or makes another.
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several instances exist, the first one found is cached and returned,
                    // and no new object is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singletonObject = new GameObject();
                        _instance = singletonObject.AddComponent<T>();
                        singletonObject.name = "(singleton) " + typeof(T).ToString();

                        // The created object survives scene loads, so later lookups find this same
                        // instance.
                        DontDestroyOnLoad(singletonObject);
                    }
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// The instance placed in the scene registers itself on Awake.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
            _instance = this as T;
    }

    private static object _lock = new object();
    private static T _instance;
}

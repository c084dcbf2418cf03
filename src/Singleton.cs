/*
 * Lazily provides one shared component of type T. The first read of Instance looks for an existing
 * T in the loaded scenes. If none is found, it adds a new T to a hidden GameObject. The result is
 * cached in a static field for later reads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour 
{

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                // Unity's overloaded equality treats a destroyed object as null, so a destroyed
                // instance is searched for or created again.
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several T exist, this read returns null but leaves the found one
                    // cached, so the next read returns it.
                    if (_instance != null && FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return null;
                    }
                    if (_instance == null)
                    {
                        // Need to create a new GameObject to attach the singleton to.
                        var singletonObject = new GameObject();
                        singletonObject.hideFlags = HideFlags.HideInHierarchy;
                        _instance = singletonObject.AddComponent<T>();
                        singletonObject.name = "(singleton) " + typeof(T).ToString();
                    }
                }

                return _instance;
            }
        }
    }


    private static T _instance;

    private static object _lock = new object();

}

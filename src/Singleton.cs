using UnityEngine;

/// <summary>
/// Lazily finds the scene instance, or creates one, on first access through Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    /// Access singleton instance throug this propriety.
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // If duplicates exist, an error is logged and the first one found is returned.
                    // No new object is created in that case.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopenning the scene might fix it.");
                        return _instance;
                    }

                    // Create new instance if one doesn't already exist.
                    if (_instance == null)
                    {
                        // Need to create a new GameObject to attach the singleton to.
                        var singletonObject = new GameObject();
                        // Only an instance created here is named "(singleton) " plus the type name
                        // and kept across scene loads. Scene-placed instances are not.
                        _instance = singletonObject.AddComponent<T>();
                        singletonObject.name = "(singleton) " + typeof(T);

                        // Make instance persistent.
                        DontDestroyOnLoad(singletonObject);
                    }
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// Clears the cached instance, so the next access searches or creates again.
    /// </summary>
    public virtual void OnDestroy()
    {
        _instance = null;
        applicationIsQuitting = true;
    }
}

using UnityEngine;

/// <summary>
/// Lazy shared instance: an existing T is found in the scene, otherwise a GameObject named after T
/// is created. Either one is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static object _lock = new object ();
    private static bool applicationIsQuitting = false;

    private static T _instance;
    public static T Instance {
        get {
            // Once any instance is destroyed, the flag stays set for that T and every later call
            // returns null.
            if (applicationIsQuitting) {
                return null;
            }

            lock (_lock) {
                if (_instance == null) {

                    _instance = (T) FindObjectOfType (typeof (T));

                    // With several instances present, the first one found is returned and kept
                    // across loads.
                    if (FindObjectsOfType (typeof (T)).Length > 1) {
                        DontDestroyOnLoad (_instance);
                        return _instance;
                    }

                    if (_instance == null) {
                        var singleton = new GameObject ();
                        _instance = singleton.AddComponent<T> ();
                        singleton.name = typeof (T).ToString ();
                    }
                    DontDestroyOnLoad (_instance);
                }

                return _instance;
            }
        }
    }

    public void OnDestroy () {
        applicationIsQuitting = true;
    }
}

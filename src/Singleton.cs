/*
 * Gives each type T one shared instance. Instance returns an existing scene object of type T, or
 * else creates one named after T that persists across scene loads. Once any instance is destroyed,
 * the flag stays set and Instance returns null from then on.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;
    private static bool _bApplicationIsQuitting = false;
    public static T Instance
    {
        get
        {
            if (_bApplicationIsQuitting)
            {
                return null;
            }
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(T)) as T;
                if (_Instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = typeof(T).Name;
                    DontDestroyOnLoad(go);
                    _Instance = go.AddComponent<T>();
                }                                       
            }
            return _Instance;
        }
    }
    public void OnDestroy() {
        OnSingletonDestroy();
        _bApplicationIsQuitting = true;
    }
    protected virtual void OnSingletonDestroy() { }
}

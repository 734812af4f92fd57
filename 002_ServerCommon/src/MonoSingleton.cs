using UnityEngine;

/// <summary>
/// Base of the scripts that live once per game (ServerTime): instance is the one in the scene, or
/// a new object of that name made on first use, kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance = null;

    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(T)) as T;
            }

            if (s_Instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);

                s_Instance = obj.AddComponent(typeof(T)) as T;
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }
}

/*
 * Gives a MonoBehaviour type a lazily resolved global instance. The first access looks for one
 * already in the scene. If none exists, it creates a GameObject named "(Singleton)" plus the type
 * name and adds the component. Subclasses must implement Init.
 */
using UnityEngine;

public abstract class MonoSingletonBase<T>:MonoBehaviour where T:MonoBehaviour
{

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "(Singleton)" + typeof(T);
                    instance = go.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    public abstract void Init();

}

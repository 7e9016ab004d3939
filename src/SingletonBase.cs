/*
 * Creates one shared instance of a plain class with new T() on first access; Init is an empty hook
 * that subclasses may override.
 */
using UnityEngine;

public abstract class SingletonBase<T> where T:new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }

    public virtual void Init()
    {

    }
}

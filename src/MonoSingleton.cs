/*
 * Base for scene components that expose one shared instance. Instance falls back to searching the
 * scene, Awake claims the slot, and subclasses hook registerEvent and removeEvent through Awake
 * and OnDestroy.
 */
using UnityEngine;

//可以直接继承Mono的单例
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>,new()
{
    protected static T instance;

    //单例,第二次进入该场景时instance不为空
    public static T Instance
    {
        get
        {
            if(instance == null)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
        }
        else
        {
            // A duplicate only logs this error; it keeps running and still registers its events.
            Debug.LogError("Get a second instance of this class" + this.GetType());
        }
        registerEvent();
    }

    protected virtual void registerEvent() { }
    protected virtual void removeEvent() { }

    /// <summary>
    /// Subclasses that override Awake or OnDestroy must call base, or registration and removal are
    /// skipped.
    /// </summary>
    protected virtual void OnDestroy()
    {
        removeEvent();
    }

}

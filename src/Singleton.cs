/*
 * On the first Instance read, creates a single shared T with new T(), then returns that same
 * object on later reads.
 */
using UnityEngine;

//简单的单例不继承Mono
public class Singleton<T> where T:new()
{
    private static T m_Instance;
    //单例,第二次进入该场景时instance不为空
    public static T Instance
    {
        get
        {
            if(m_Instance == null)
                m_Instance = new T();
            return m_Instance;
        }
    }
}

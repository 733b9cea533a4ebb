/*
 * Reuses UI objects loaded from Resources under ui/prefab/game, keyed by prefab name. initPool
 * creates inactive copies up front, and OutPool hands out a pooled copy or instantiates a new one.
 * JoinPool deactivates an object and files it under the key taken from its clone name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

//简单的单例不继承Mono
public class ObjectPoolSingleton
{
    //子弹 伤害数字 子弹轨迹 点击特效 光球
    private ObjectPoolSingleton()
    {
        pools = new Dictionary<string, List<GameObject>>();
    }

    public static ObjectPoolSingleton Instance
    {
        get => instance ?? (instance = new ObjectPoolSingleton());
    }

    public void init()
    {
        // Replaces the dictionary, so pooled objects lose their pool entries without being
        // destroyed.
        pools = new Dictionary<string, List<GameObject>>();
    }
  
    Dictionary<string,List<GameObject>> pools ;

    static ObjectPoolSingleton instance;

    public GameObject OutPool(string objName,Transform parent)
    {
        if(pools.ContainsKey(objName)&&pools[objName].Count>0)
        {
            GameObject temp = pools[objName][0];
            pools[objName].Remove(temp);
            temp.transform.SetParent(parent);
            temp.SetActive(true);
            return temp;
        }
        else
        {
            // A new copy keeps the prefab's saved active state, because SetActive(true) is called
            // only on reused objects.
            GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>("ui/prefab/game/" + objName));
            temp.transform.SetParent(parent);
            return temp;
        }
    }

    public void initPool(string name, Transform parent, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>("ui/prefab/game/" + name));
            temp.transform.SetParent(parent);
            temp.SetActive(false);
            if (pools.ContainsKey(name))
            {
                pools[name].Add(temp);
            }
            else
            {
                pools.Add(name, new List<GameObject>() { temp });
            }
        }
    }
    public void JoinPool(GameObject obj,Transform parent)
    {
        obj.SetActive(false);
        obj.transform.SetParent(parent);
        // Instantiate names copies "<prefab>(Clone)", and cutting seven characters removes that
        // suffix so the key matches OutPool's: "coin(Clone)" becomes "coin". A name shorter than
        // seven characters makes Substring throw.
        string objName = obj.name.Substring(0, obj.name.Length - 7);//去掉(Clone)
        if (pools.ContainsKey(objName))
        {
            pools[objName].Add(obj);
        }
        else
        {
            pools.Add(objName, new List<GameObject>() { obj });
        }
    }
}

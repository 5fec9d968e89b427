using System;
using UnityEngine;

/// <summary>
/// Names the Resources path of the prefab a Singleton is created from.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
    public readonly string Name;

    public PrefabAttribute(string name)
    {
        Name = name;
    }
}

/// <summary>
/// One instance per type: found in the scene or created, from the [Prefab] when it loads, else on
/// a new GameObject. It survives scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    private bool created;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var prefab = (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
                    var resource = prefab != null ? Resources.Load(prefab.Name) : null;
                    GameObject go = resource != null ? (GameObject)Instantiate(resource) : new GameObject();
                    go.name = typeof(T).Name;
                    instance = go.GetComponent<T>() ?? go.AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);

                // Runs once per instance, after Instance is set, so the hook may use Instance.
                var singleton = instance as Singleton<T>;
                if (!singleton.created)
                {
                    singleton.created = true;
                    singleton.OnInstanceCreated();
                }
            }
            return instance;
        }
    }

    protected virtual void OnInstanceCreated()
    {
    }
}

/*
 * Instantiates prefabs by resource name or by reference through a lazily created singleton, which
 * FactoryCreator builds as a new GameObject carrying the Factory component. The name overloads
 * fill in defaults, load and cache the prefab, then hand it to the prefab overload, which clones
 * and places it. Failures are logged and return null.
 */
using UnityEngine;
using System.Collections.Generic;


public class FactoryCreator : ICreateDelegator<Factory>
{
	public Factory Create()
	{
		GameObject go = new GameObject("Factory", new[]{typeof(Factory)});
		Factory factory = go.GetComponent<Factory>();

        return factory;
	}
}


//==============================
// factory class
public class Factory : SingletonWithCreate<Factory, FactoryCreator> {

    /// <summary>
    /// Caches Resources.Load results by name, including null ones, so a name that failed once keeps
    /// failing without another load attempt.
    /// </summary>
    Dictionary<string, GameObject> loadedResources = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static GameObject Create(string name)
	{
		return Create (name, null, Vector3.zero, Quaternion.identity, Vector3.one, false);
	}

    public static GameObject Create(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        return Create(name, null, pos, rot, scale, false);
    }

    public static GameObject Create(string name, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        return Create(name, parent, pos, rot, scale, false);
    }

    public static GameObject Create(string name, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, bool link)
    {
        GameObject prefab;
        if (!instance.loadedResources.TryGetValue(name, out prefab))
        {
            prefab = Resources.Load(name) as GameObject;
            instance.loadedResources.Add(name, prefab);
        }
        
		if (prefab == null)
		{
			Debug.LogError("Factory.Create Failed " + name);
			return null;
		}

		return Create (prefab, parent, pos, rot, scale, link);
    }


	public static GameObject Create(GameObject prefab, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, bool link = false)
	{
		// check input
		if (prefab == null)
		{
			Debug.LogError("Factory.Create prefab is null");
			return null;
		}

		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		if (go == null) {
			Debug.LogError("Factory.Create Failed " + prefab.name);
			return null;
		}
		Transform tr = go.transform;
		// Values are applied as local to the parent. When link is false the parent is then
		// cleared, and Unity keeps the world placement on reparenting. Example: with an unrotated,
		// unscaled parent at (10,0,0) and pos (1,0,0), the object ends up detached at world
		// (11,0,0).
		tr.parent = parent;
		tr.localPosition = pos;
		tr.localRotation = rot;
		tr.localScale = scale;

		// detach from parent unless linked
		if (link == false) {
			tr.parent = null;
		}

		return go;
	}
}

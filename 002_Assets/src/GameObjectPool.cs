using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of one prefab. With pooling off, Spawn instantiates and Unspawn destroys. all
/// holds every instance the pool created, and available holds those waiting for reuse.
/// </summary>
public class GameObjectPool {
    bool poolEnable;
    public delegate void FunctionDelegate(
    GameObject gameObject);
    //==========================================================
    GameObject prefab;
    FunctionDelegate initializationFunction;
    bool setActiveRecursively;
    //==========================================================
    //Private fields
    //
    List<GameObject> available;
    List<GameObject> all;
    //==========================================================
    public GameObjectPool(bool usepool, GameObject prefab, int initialCapacity, FunctionDelegate initializationFunction = null, bool setActiveRecursively = true) {
        this.poolEnable = usepool;
        this.prefab = prefab;
        if (initialCapacity > 0) {
            available = new List<GameObject>(initialCapacity);
            all = new List<GameObject>(initialCapacity);
        } else {
            available = new List<GameObject>();            
            all = new List<GameObject>();
        }
        this.initializationFunction = initializationFunction;
        this.setActiveRecursively = setActiveRecursively;
    }

    //==========================================================
    
    /// <summary>
    /// Spawn the specified position, rotation and scale.
    /// </summary>
    /// <param name='position'>
    /// Position.
    /// </param>
    /// <param name='rotation'>
    /// Rotation.
    /// </param>
    /// <param name='scale'>
    /// Scale.
    /// </param>
    public GameObject Spawn(Vector3 position, Quaternion rotation, Vector3 scale) {
        GameObject go;
        if (poolEnable == false) {
            go = (GameObject)UnityEngine.Object.Instantiate(
                prefab, position, rotation);
        } else if (available.Count == 0) {
	
            go = (GameObject)UnityEngine.Object.Instantiate(
                prefab, position, rotation);		
            all.Add(go);
		
        } else {
            // Taking from the end of available avoids shifting the rest of the list.
            int lastAvailableIndex = available.Count - 1;
            go = available[lastAvailableIndex];
            available.RemoveAt(lastAvailableIndex);
            SetActive(go, true);
        }
        Transform goTransform = go.transform;
        goTransform.position = position;
        goTransform.rotation = rotation;
        // Resulting scale is the prefab's local scale times scale in x and y; z keeps the prefab's
        // value. A prefab of (2,2,1) with scale (0.5,3,9) gives (1,6,1).
        Vector3 sc = prefab.transform.localScale;
        sc.x *= scale.x;
        sc.y *= scale.y;
        goTransform.localScale = sc;
		
        if (initializationFunction!=null) {
            initializationFunction(go); 
        }
				
        // A reused TimedDestroy restarts from zero so it gets its full lifetime again.
        TimedDestroy td = go.GetComponent<TimedDestroy>();
        if(td != null) {
            td.elapsed = 0.0f;
        }
        // Every spawned object gets a PoolDestruction pointing back at this pool, even with
        // pooling off.
        PoolDestruction pd = go.GetComponent<PoolDestruction>();
        if(pd == null) {
            pd = go.AddComponent<PoolDestruction>();            
        }
        pd.pool = this;
		
        return go;
    }

    //==========================================================
    
    /// <summary>
    /// Unspawn the specified obj.
    /// </summary>
    /// <param name='obj'>
    /// Object.
    /// </param>
    public bool Unspawn(GameObject obj) {
        if (poolEnable == false) {
            UnityEngine.Object.Destroy(obj);
            return true;
        }
        // Unspawning an object already in available returns false and changes nothing, so
        // available never holds duplicates.
        if (!available.Contains(obj)) {
			
            available.Add(obj);
            SetActive(obj, false);
            return true;
        }
        return false;
    }

    //==========================================================
    
    /// <summary>
    /// Prepopulate this pool with the specified count.
    /// </summary>
    /// <param name='count'>
    /// Count.
    /// </param>
    public void PrePopulate(int count) {
        // All objects are spawned before any is unspawned, so each Spawn creates a fresh instance
        // instead of reusing the one just returned.
        GameObject[] objs = new GameObject[count];
        for (int i = 0; i < count; i++) {
			
            objs[i] = Spawn(
                Vector3.zero, 
                Quaternion.identity, 
                Vector3.one);
            SetActive(objs[i], false);
        }
        for (int i = 0; i < count; i++) {
            Unspawn(objs[i]);
        }
    }

    //==========================================================
    
    /// <summary>
    /// Unspawns all.
    /// </summary>
    public void UnspawnAll() {
        for (int i = 0; i < all.Count; i++) {
            GameObject obj = all[i];
            // Only objects active in the hierarchy are unspawned. An object under an inactive
            // parent stays out of available.
            if (obj.activeInHierarchy) {
                Unspawn(obj);
            }
        }
    }


    //==========================================================
    
    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear() {
        // The lists are emptied without destroying the instances.
        UnspawnAll();
        available.Clear();	
        all.Clear();
    }

    //==========================================================
    //Metodos Set/Get
    //==========================================================

    //==========================================================
    /// <summary>
    /// Retorna a quantidade de objetos ativos (em uso)
    /// Sum of a mountant of active objects
    /// </summary>
    /// <returns>количество активных</returns>
    public int GetActiveCount() {
        // With pooling off both lists stay empty, so this returns 0.
        return (all.Count - available.Count);
    }

    //==========================================================
    /// <summary>
    /// Retorna a quantidade de objetos inativos disponiveis para uso 
    /// Sum of a mountant of inactive objects that are available for use
    /// </summary>
    /// <returns>количество неактивных, которые может быть использованы снова</returns>
    public int GetAvailableCount() {
        return available.Count;
    }

    //==========================================================
    /// <summary>
    /// Retorna o Prefab original (para instanciar)
    /// Return prefab original (for instantiation)
    /// </summary>
    /// <returns>префаб объекта</returns>
    public GameObject GetPrefab() {
        return prefab;
    }
    /// <summary>
    /// Itera em todos os objetos dessa pool, se activeOnly for true
    /// entao itera apenas nos objetos ativos
    /// Executes the function on every object of this pool,
    /// or only on the active ones if activeOnly is true
    /// </summary>
    /// <param name="func">Func.</param>
    /// <param name="activeOnly">If set to <c>true</c> active only.</param>
    public void ForEach(FunctionDelegate func, bool activeOnly) {
        for (int i=0; i<all.Count; i++) {
            GameObject obj = all[i];
            if(!activeOnly || obj.activeInHierarchy) { 
                func(obj);
            }
        }
    }

    //==========================================================
    private void SetActive(GameObject obj, bool val) {
        obj.SetActive(val);
        // OnActivated is sent only when an object is reactivated from available, not on its first
        // instantiation.
        if(val == true) {
            obj.SendMessage("OnActivated",
                SendMessageOptions.DontRequireReceiver);
        }
    }
}

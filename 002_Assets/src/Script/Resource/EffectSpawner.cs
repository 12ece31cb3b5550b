/*
 * Whenever DestroySelf is called, spawns a clone of each assigned prefab at pos relative to this
 * object, and each clone is detached afterwards.
 */
using UnityEngine;

public class EffectSpawner : MonoBehaviour {

    public GameObject[] prefabs;
    public Vector3      pos;

    public void DestroySelf()
    {
        SpawnEffects();
    }

    void SpawnEffects()
    {
        foreach (GameObject prefab in prefabs)
        {
            Factory.Create(prefab.gameObject, this.transform, pos, Quaternion.identity, Vector3.one, false);
        }
    }
}

using UnityEngine;

public class PoolDestruction : MonoBehaviour
{
    public GameObjectPool pool;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// iTween components are removed first so running tweens do not carry over when the pool
    /// respawns the object.
    /// </summary>
    internal void DestroySelf()
    {
        var itweens = gameObject.GetComponents<iTween>();

        foreach (var itween in itweens)
        {
            GameObject.Destroy(itween);
        }

        pool.Unspawn(gameObject);
    }
}

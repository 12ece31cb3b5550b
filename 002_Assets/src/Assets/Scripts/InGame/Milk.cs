/*
 * Keeps a cached reference to the scene's Milk object, found on first access to instance; Start
 * clears the cache so the next access searches again.
 */
using UnityEngine;

public class Milk : MonoBehaviour 
{
    public Milk()
    {
    }

    static private Milk s_instance = null;
    static public Milk instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Milk)) as Milk;

                if (null == s_instance)
                {
                    Logger.Log("Fail to get JewelyBox Instance");
                }
            }

            return s_instance;
        }
    }

    // Use this for initialization
    void Start () 
    {
        s_instance = null;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

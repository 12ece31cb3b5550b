using UnityEngine;
using System.Collections;

public class PetHomeUIGuid : MonoBehaviour {

    public GameObject guiGuide;
	// Use this for initialization
	void Start () {
	    StartCoroutine(uiOff());
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    IEnumerator uiOff()
    {
        // The guide stays visible for 3.5 seconds after Start and is then hidden. guiGuide must be
        // assigned in the inspector.
        yield return new WaitForSeconds(3.5f);
        guiGuide.SetActive(false);
    }
}

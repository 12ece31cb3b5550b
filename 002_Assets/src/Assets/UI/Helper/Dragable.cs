using UnityEngine;

public class Dragable : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnMouseDown()
	{
		// Forwards a press on this collider to the parent's OnMouseDown handler.
		transform.parent.SendMessage("OnMouseDown");
	}
}

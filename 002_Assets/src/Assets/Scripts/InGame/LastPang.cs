using UnityEngine;

public class LastPang : MonoBehaviour
{
	// Use this for initialization
	private void Start () 
	{

	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
	
	/// <summary>
	/// The body is empty, so calling this changes nothing.
	/// </summary>
	internal void StartLastPang(Grid grid)
	{
	}
}

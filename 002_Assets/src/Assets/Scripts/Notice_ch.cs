using UnityEngine;

public class Notice_ch : ScriptBase
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Empty handler, so showing the dialog runs no extra logic here.
	/// </summary>
	void OnDialogShow () {

	}
}

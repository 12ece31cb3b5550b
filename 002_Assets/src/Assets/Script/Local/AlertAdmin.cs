using UnityEngine;

public class AlertAdmin : MonoBehaviour {

	public GameObject messageDlg;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The alert hides itself before opening the message dialog modally.
	/// </summary>
	void BtnMessageGo_Pressed()
	{
		gameObject.SetActive(false);
		Dialog.DoModal(messageDlg);
	}
}

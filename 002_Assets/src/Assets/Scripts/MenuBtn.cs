using UnityEngine;

public class MenuBtn : MonoBehaviour
{
	public GameObject menuDlg;

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// Escape opens the menu only while the board is not paused.
		if ( Input.GetKeyDown( KeyCode.Escape ) && Board.instance.paused == false )
		{
			Menu_Pressed();
		}
	}

	void Menu_Pressed()
	{
		Dialog.DoModal(menuDlg);
	}
}

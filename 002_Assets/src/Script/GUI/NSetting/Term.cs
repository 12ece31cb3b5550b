/*
 * Terms dialog: OK is enabled only while the check toggle is on, and an enabled OK closes this
 * dialog and usually opens next.
 */
using UnityEngine;

public class Term : ScriptBase {
	public GameObject next;
	
	private ToggleButton chk;
	private ToggleButton btnOk;
		
	void Start () 
	{
		chk = Get<ToggleButton>("Btn/Btn_Chk");
        btnOk = Get<ToggleButton>("Btn/Btn_Ok");

		// OK starts mirroring the check toggle's initial state.
		btnOk.State = chk.State;
    }


    void OndialogShow()
	{
    }
	
	void Update () 
	{
	}
	
	void Btn_Ok_Pressed()
	{
	    if(!btnOk.State)
	        return;
	      
		// On DALNOTIA next is always opened; on other platforms a next named "Logo" is not opened.
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
		{
			Dialog.Close(gameObject);
			Dialog.DoModal(next);			
		}
        else if(next.name == "Logo")
		{
            Dialog.Close(gameObject);
		}else 
        {
			Dialog.Close(gameObject);
			Dialog.DoModal(next);
        }
	}
	
	void Btn_Chk_Pressed()
	{
		chk.State = !chk.State;
		btnOk.State = chk.State;
	}
}

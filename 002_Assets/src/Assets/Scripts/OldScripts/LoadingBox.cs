/*
 * A singleton loading overlay: LoadingBoxCreator builds it from the "LoadingBox" prefab, and
 * static Show and ClosePopUp open and close it through Dialog.
 */
using UnityEngine;


public class LoadingBoxCreator : ICreateDelegator<LoadingBox>
{
	public LoadingBox Create()
	{
		GameObject go = Factory.Create("LoadingBox");
		return go.GetComponent<LoadingBox>();
	}
}

public class LoadingBox : SingletonWithCreate<LoadingBox, LoadingBoxCreator>
{
	void Start () {
		Vector3 newpos = this.transform.position;
		// Puts the box at z = -750 on start.
		newpos.z = -750f;
		this.transform.position = newpos; 
	}
	 
	void Update () {
	}
	
	public static void Show()
	{
		Dialog.DoModal(instance, false);
	}
	
	public static bool ClosePopUp()
	{
		LoadingBox go = LoadingBox.instance;
		// Closes only when the box is active, and returns true in that case.
		if(go.gameObject.activeSelf == true)
		{
			Dialog.Close(go.gameObject);
			return true;
		}
		return false;
	}
}

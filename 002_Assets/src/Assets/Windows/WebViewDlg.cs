/*
 * Dialog that shows an image fetched from a URL and lets the user close it or hide the notice for
 * today, with a loading overlay toggled by callers.
 */
using UnityEngine;

public class WebViewDlg : ScriptBase
{
	private	string					url = null;
		
	Link<Photo> picture = new Link<Photo>("Picture");

	Link<Transform> loading = new Link<Transform>("Loading");
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void Load(string url)
	{
		// The URL is kept so the no-view-today button can record which notice to suppress.
		this.url = url;

		Get(picture).DoSetTexture(url);
	}

	
	void BtnClose_Pressed()
	{
		loadingboxClose();
		Dialog.Close(gameObject);
	}

	void Btn_NoViewToday_Pressed()
	{
		GameManager.instance.SaveViewNotice(url);

		gameObject.SetActive(false);
	}

	public void loadingboxShow()
	{
		Show(loading,true);	
	}

	public void loadingboxClose()
	{
		Show(loading,false);	
	}
}

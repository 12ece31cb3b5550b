/*
 * Keeps a persistent object per user that fetches the user's picture when pictureurl is set. The
 * image is read from a local file named after the URL, or else downloaded and written to that
 * file. The picture is then passed to each Photo in waitings.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DalleRix;
using UnityEngine;

public class FBPeople : MonoBehaviour
{
	public UserInfo_Simple userInfo;

	public Texture2D picture;

	private string _pictureurl;

	private List<Photo> waitings = new List<Photo>();

	private bool downloading;

	public static FBPeople Create(UserInfo userInfo)
	{
		FBPeople people = new GameObject(userInfo.nickname).AddComponent<FBPeople>();
		people.userInfo = userInfo;
		people.pictureurl = userInfo.pictureurl;
		return people;
	}

	private void Start()
	{
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public string pictureurl
	{
		set
		{
			_pictureurl = value;
			if (!string.IsNullOrEmpty(_pictureurl))
			{
				StartCoroutine(DownloadImage(_pictureurl));
			}
		}
	}

	private IEnumerator DownloadImage(string url)
	{
		string filename = url;
		char[] invalidFileChars = Path.GetInvalidFileNameChars();
		// Turns the URL into a file name by replacing each character that is invalid in file names
		// with '_', so 'a/b' becomes 'a_b'.
		foreach (char c in invalidFileChars)
		{
			filename = filename.Replace(c, '_');
		}
		Texture2D tex = UnityHelperStatic.ReadTextureFromFile(filename);
		if (tex == null)
		{
			downloading = true;
			WWW www = new WWW(_pictureurl);
			yield return www;
			downloading = false;
			if (string.IsNullOrEmpty(www.error))
			{
				picture = www.texture;
				// Keeps the texture across scene loads, like the object itself.
				Object.DontDestroyOnLoad(picture);
				UnityHelperStatic.WriteTextureToFile(picture, filename);
			}
			www.Dispose();
		}
		else
		{
			picture = tex;
		}
		foreach (Photo waiting in waitings)
		{
			if (waiting != null)
			{
				waiting.SetTexture(picture);
			}
		}
	}
}

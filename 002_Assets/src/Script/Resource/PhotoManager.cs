/*
 * Loads a remote image into a Photo through a persistent singleton. On the DALNOTIA platform, Set
 * first tries a file named after the URL; otherwise, or on a miss, it starts
 * DownloadAndSetTexture. That coroutine fetches the URL with WWW and either applies the texture or
 * hides the Photo. On DALNOTIA it also writes each successful download to that file.
 */
using System.IO;
using UnityEngine;
using System.Collections;

public class PhotoManager : SingletonWithCreate<PhotoManager, SingletonCreatorDontDestroy<PhotoManager>>
{
    Texture2D deftex = null;

    void Start () 
    {
    }
    
    void Update () 
    {
    }

    public void Set(Photo photo, string url)
    {
        string filename = url;

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char invalidFileNameChar in invalidFileNameChars)
            {
                filename = filename.Replace(invalidFileNameChar, '_');
            }

            Texture2D cachedTex = UnityHelperStatic.ReadTextureFromFile(filename);
            if (cachedTex == null)
            {
                StartCoroutine(DownloadAndSetTexture(photo, url, filename));
            }
            else
            {
                photo.SetTexture(cachedTex);
            }
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            StartCoroutine(DownloadAndSetTexture(photo, url, filename));
        }
        else
        {
            StartCoroutine(DownloadAndSetTexture(photo, url, filename));
        }
    }

    IEnumerator DownloadAndSetTexture(Photo photo, string url, string filename)
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // On CHINA, a loading box on the object named WebWiew covers the download, and it is
            // closed afterwards only if that view is still active.
            GameObject webview = GameObject.Find("WebWiew");
            WebViewDlg webviewGui = webview.GetComponent<WebViewDlg>();
            webviewGui.loadingboxShow();
        }

        WWW www = new WWW(url);
        yield return www;

        Texture2D tex = www.texture;

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            GameObject webview = GameObject.Find("WebWiew");
            WebViewDlg webviewGui = webview.GetComponent<WebViewDlg>();

            if (webviewGui != null && webviewGui.gameObject.activeInHierarchy)
            {
                webviewGui.loadingboxClose();
            }
        }

        // If the download has an error, the Photo is hidden rather than being left without a
        // texture.
        if (photo != null && string.IsNullOrEmpty(www.error))
        {
            photo.SetTexture(tex);
        }
        else if (photo != null)
        {
            photo.gameObject.SetActive(false);
        }

        // Only successful downloads are written, so after a failure the next Set call downloads
        // again.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA && string.IsNullOrEmpty(www.error))
        {
            UnityHelperStatic.WriteTextureToFile(tex, filename);
        }
	}
}

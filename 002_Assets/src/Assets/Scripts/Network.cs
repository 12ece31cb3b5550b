using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Network : SingletonWithCreate<Network, SingletonCreatorDontDestroy<Network>>
{

    public static string url = "http://www.gameserver.example:2012/";
    public static string localurl = "http://localhost:2012/";
    public static string localurl_2013 = "http://localhost:2013/";
    public static string realserver = "http://203.0.113.10:2012/";//실서버
    public static string realserver_test = "http://203.0.113.11:2012/";
    public static string chinaserver_testAzure = "http://203.0.113.11:2012/";
    public static string chinaserver_test = "http://203.0.113.12:2012/";
    public static string chinaserver_test_207 = "http://203.0.113.13:2012/";
    public static string chinaserver_mm = "http://mm.partner.example:2012/";
    public static string engserver_test = "http://203.0.113.14:2012/";
    public static string korea_test = "http://203.0.113.14:2012/";
    public static string korea_test_2013 = "http://203.0.113.14:2013/";
    public static string kakao_korea = "http://203.0.113.15:2012/";
    public static string kakao_korea_2013 = "http://203.0.113.15:2013/";
    /// <summary>
    /// Every request built here uses chinaserver_mm as its base.
    /// </summary>
    public static string Url
    {
        get
        {
            return chinaserver_mm;
        }
    }

    List<string> logs = new List<string>();
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    IEnumerator AsyncExec(WWW www, 
        Action<WWW> action)
    {
        yield return www;
        if (string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www.text)) 
        {
		}
        action(www);
    }

    public void Get(string req, 
        Action<WWW> action,
        params object[] reqParams)
    {
        String url = BuildRequestUrl(req, true, reqParams);
        Logger.Log(req);
        var headersTable = new Hashtable();
        var www = new WWW(url, null, headersTable);
        StartCoroutine(AsyncExec(www, action));
    }

    /// <summary>
    /// The caller waits on the returned WWW itself; no coroutine is started here.
    /// </summary>
    public WWW Get(string req,params object[] reqParams)
    {
        String url = BuildRequestUrl(req, true, reqParams);
        Logger.Log(req);
        var headersTable = new Hashtable();
        var www = new WWW(url, null, headersTable);
        return www;
    }

    public WWW Post(string req, 
        params object[] reqParams)
    {
        // authreq is false here because deviceuid and sessionid go in the form body instead of the
        // query.
        String url = BuildRequestUrl(req, false);
        Logger.Log(url);
        var wwwForm = new WWWForm();
        wwwForm.headers["Content-Type"] = "application/x-www-form-urlencoded";
        wwwForm.AddField("deviceuid", GetDeviceUid());
        wwwForm.AddField("sessionid", GameManager.instance.myInfo.sessionid);
        // Arguments are name, value pairs: ("id", 5, "cnt", 2) adds id=5 and cnt=2. An odd count
        // adds no fields, and a null value skips its pair.
        if (reqParams.Length > 0 && reqParams.Length % 2 == 0)
        {
            for (int i = 0; i < reqParams.Length / 2; i++)
            {
                if(null != reqParams[2*i+1])
                {
                    string param = reqParams[2 * i + 1].ToString();
                    wwwForm.AddField(reqParams[2 * i].ToString(), param);
                }
            }
        }
        
        var www = new WWW(url, wwwForm);
        return www;
    }

    string BuildRequestUrl(string req, bool authreq)
    {
        return BuildRequestUrl(req, authreq, null);
    }

    string BuildRequestUrl(string req, bool authreq, object[] reqParams)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}{1}", Url, req);
        sb.Append("?format=json");

        if (authreq)
        {
            // The device ID and session are appended without escaping.
            sb.Append("&deviceuid=" + GetDeviceUid());
            sb.Append("&sessionid=" + GameManager.instance.myInfo.sessionid);
        }

        // Uses the same pairing as Post, but values are URL-escaped as UTF-8 and names are not;
        // ("q", "a&b") appends &q=a%26b.
        if (reqParams != null && reqParams.Length > 0 && reqParams.Length % 2 == 0)
        {
            for (int i = 0; i < reqParams.Length / 2; i++)
            {
                sb.Append('&');
                string param = reqParams[2 * i + 1].ToString();
                sb.AppendFormat("{0}={1}", reqParams[2 * i], WWW.EscapeURL(param, Encoding.UTF8));
            }
        }
        
        return sb.ToString();
    }

    string GetDeviceUid()
    {
        // On the China platform, KR uses OMGUserIdx and CH uses ChinaUserIdx; every other case
        // uses KakaoUserIdx.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA
            && LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
        {
            return GameManager.instance.OMGUserIdx;
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA
             && LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            Debug.Log("china useridx :"+ GameManager.instance.ChinaUserIdx);
            return GameManager.instance.ChinaUserIdx;
        }
        return GameManager.instance.KakaoUserIdx;
    }

    void Log(string log)
    {
        // Kept in memory only; nothing here writes it out.
        logs.Add(log);
    }
    internal void LoadCustomMark(string url, Photo photo)
    {
        StartCoroutine(DoLoadCustomMark(url, photo));
    }

    IEnumerator DoLoadCustomMark(string url, Photo photo)
    {
        string filename = url;
        
        //URL에서 유효하지 않는 캐릭터를 '_'로 치환한다.
        char[] invalidFileChars = System.IO.Path.GetInvalidFileNameChars();
        // Every character not allowed in file names becomes '_', so the whole URL becomes one flat
        // file name.
        foreach (char ch in invalidFileChars)
        {
            filename = filename.Replace(ch, '_');
        }
        
        // The disk cache is tried first; the network is used only when reading the file returns
        // null.
        Texture2D tex = UnityHelperStatic.ReadTextureFromFile(filename);
        if (tex == null)
        {
            WWW www = new WWW(url);
            yield return www;
            // On failure nothing is written and tex stays null, so SetTexture receives null.
            if (string.IsNullOrEmpty(www.error))
            {
                tex = www.texture;
                UnityHelperStatic.WriteTextureToFile(tex, filename);
            }
        }

        if (photo != null)
        {
            photo.SetTexture(tex);
        }
    }
}

/*
 * Base MonoBehaviour for state-machine scripts, adding show, hide and destroy helpers, child
 * lookups that delegate to UnityHelperStatic or Link, and server calls. StartState records the
 * state, runs its coroutine and then informs listeners. Request runs DoRequest on
 * Network.instance. DoRequest shows a loading box and an optional splash, posts the request, and
 * picks a message box for a failure. On failure it lets CommonErrorHandler take common replies or
 * else calls err; on success it passes the raw body or a parsed Response to post.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// ScriptBase를 상속한 스크립트는 FSM 형태의 프로그래밍을 쉽게 할 수 있다.
/// </summary>
public class ScriptBase : MonoBehaviour
{
    public class StateEvent
    {
        public State state;
        public bool active;

        public StateEvent(State state, bool active)
        {
            this.state = state;
            this.active = active;
        }
    }

    /// <summary>
    /// Describes one server call: the URL plus the arguments handed unchanged to Network.Post; with
    /// only a URL given, the array is empty.
    /// </summary>
    public class Req
    {
        public string url;
        public object[] reqparams;

        public Req(string url, params object[] reqparams)
        {
            this.url = url;
            this.reqparams = reqparams;
        }
    }

    public class Err
    {
        public string err
        {
            get;
            set;
        }

        public string res
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Names the state most recently passed to StartState, set before that state's coroutine
    /// begins.
    /// </summary>
    public State curState;

    public delegate void StateStarted(State state);
    public StateStarted OnStateStarted;

	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// The base version destroys the whole GameObject rather than only this component; HideSelf and
    /// ShowSelf toggle it instead.
    /// </summary>
    public virtual void DestroySelf()
    {
        GameObject.Destroy(gameObject);
    }

    public virtual void HideSelf()
    {
        gameObject.SetActive(false);
    }

    public virtual void ShowSelf()
    {
        gameObject.SetActive(true);
    }

    public GameObject Get(string path)
    {
        GameObject go;
        UnityHelperStatic.Get(this, path, out go);
        return go;
    }

    /// <summary>
    /// Resolves the component through Link.Access and toggles its GameObject, so the link must
    /// resolve for this call to succeed.
    /// </summary>
    public void Show<T>(Link<T> link, bool val) where T : UnityEngine.Component
    {
        Get<T>(link).gameObject.SetActive(val);
    }

    public bool Check<T>(Link<T> link) where T : UnityEngine.Component
    {
        return link.Check(this);
    }

    public T Get<T>(Link<T> link) where T : UnityEngine.Component
    {
        return link.Access(this);
    }

    public T Get<T>(string path) where T : UnityEngine.Component
    {
        T rt;
        UnityHelperStatic.Get<T>(this, path, out rt, true);
        return rt;
    }

    public T Get<T>(string path, bool error) where T : UnityEngine.Component
    {
        T rt;
        UnityHelperStatic.Get<T>(this, path, out rt, error);
        return rt;
    }

    public void Get<T>(string path, out T rt, bool error) where T : UnityEngine.Component
    {
        UnityHelperStatic.Get<T>(this, path, out rt, error);
    }

    public void Get<T>(string path, out GameObject rt)
    {
        UnityHelperStatic.Get(this, path, out rt);
    }

    void NotifyStateEvent(State state)
    {
        if (OnStateStarted != null)
        {
            OnStateStarted(state);
        }
    }

	/// <summary>
	/// curState is set first because StartCoroutine runs the state's code up to its first yield
	/// right away, and that code may read curState. Listeners are told only after the coroutine has
	/// started, and the returned handle can be yielded on to wait for the state.
	/// </summary>
	protected Coroutine StartState(State state, Func<State, IEnumerator> func)
    {
		Logger.Log("StartState " + state.name);

        curState = state;

        Coroutine handle = StartCoroutine(func(state));

        NotifyStateEvent(state);

        return handle;
    }

    protected Coroutine StartState<T>(State state, Func<State, T, IEnumerator> func, T arg)
    {
        Logger.Log("StartState " + state.name);
        
        curState = state;
        
        Coroutine handle = StartCoroutine(func(state, arg));
        
        NotifyStateEvent(state);
        
        return handle;
    }

    /// <summary>
    /// The coroutine runs on Network.instance, not on this script, so it keeps running if this
    /// object is destroyed or disabled, and the callbacks must cope with that.
    /// </summary>
    public void Request(
        string splashmsg,
        Req req, 
        Action<string> post, 
        Action<Err> err)
    {
        // Without a Network instance, nothing is posted and neither callback runs; confirming the
        // '@nonetwork' box calls Device.instance.Quit.
        if (Network.instance == null)
        {
            MsgBox.ShowOk("@nonetwork", delegate ()
            {
                // 강제 재시작
                Device.instance.Quit();
            });
            return;
        }
        Network.instance.StartCoroutine(DoRequest(splashmsg, req, post, err));
    }

    /// <summary>
    /// The loading box opens before the optional splash popup; both exit paths close the loading
    /// box, and the splash when one was shown, before any callback runs.
    /// </summary>
    IEnumerator DoRequest(
        string splashmsg,
        Req req, 
        Action<string> post, 
        Action<Err> err)
    {
        LoadingBox.Show();

        if (!string.IsNullOrEmpty(splashmsg))
        {
            MsgBox.ShowPopUp(splashmsg);
        }

        WWW www = Network.instance.Post(req.url, req.reqparams);
        yield return www;

        // Failure means either a transport error or a body beginning with "ERROR"; the known
        // bodies below each choose their own message box key.
        if (!string.IsNullOrEmpty(www.error) || www.text.StartsWith("ERROR"))
        {
            LoadingBox.ClosePopUp();

            // When the box is confirmed, the MainMenuGUI on the object named MainMenu refreshes
            // its challenge list.
            if(www.text == "ERROR ALREADY CHALLANGE")
            {
                MsgBox.ShowOk("@aleardychallange", ()=>{
                    GameObject smaingame = GameObject.Find("MainMenu");
                    MainMenuGUI mainguiscript = smaingame.GetComponent<MainMenuGUI>();
                    if(null != mainguiscript)
                    {
                        mainguiscript.refreshChallList();
                    }
                }, "nice");
            }else if(www.text == "ERROR LogInIDorPss")
            {
                MsgBox.ShowOk("@idpasserror", null, "badgard");
            }
            else if (www.text == "ERROR NICKNAME DUPLICATION")
            {
                MsgBox.ShowOk("@nicknameduplication", null, "badgard");
            }
            else if (www.text == "ERROR FORBIDDEN NICKNAME")
            {
                MsgBox.ShowOk("@nicknameforbidden", null, "badgard");
            }
            else if (www.text == "ERROR FORBIDDEN GAP")
            {
                MsgBox.ShowOk("@nicknamegap", null, "badgard");
            }
            else if (www.text == "ERROR USERINFONOTFOUND")
            {
            }
            else if (www.text == "ERROR INSUFFICIENTCASH")
            {
            }
            else if (www.text.Contains("Exception"))
            {
            }
            else if (www.text == "ERROR CANNOTPLAYSTATE")
            {
                MsgBox.ShowOk("@cannotplaystatepet", null, "badgard");
            }
            else if (www.text == "ERROR NOMONEY")
            {
                MsgBox.ShowOk("@nomoney", null, "badgard");
            }
            else if (www.text == "ERROR NOTALLOW")
            {
                MsgBox.ShowOk("@notallow", null, "badgard");
            }
            else if (www.text == "ERROR ALREADYFRIEND")
            {
                MsgBox.ShowOk("@alreadyfriend", null, "badgard");
            }
            else
            {
                // Any other failure, including a transport error with an unmatched body, shows the
                // generic connection message.
                MsgBox.ShowOk("@failedtoconnecttoserver", null, "badgard");
            }

            if (!string.IsNullOrEmpty(splashmsg))
            {
                MsgBox.ClosePopUp();
            }

            // Runs after the specific box above; when it reports the reply as handled, the err
            // callback is skipped.
            if (CommonErrorHandler(www.text))
            {
                yield break;
            }

            if (err != null)
            {
                err(new Err()
                {
                    err = www.error,
                    res = www.text
                });
            }
        }
        else 
        {
			// Popups are closed before post runs, so the callback starts with none of this
			// request's boxes open.
			LoadingBox.ClosePopUp();

            Logger.Log(www.text);
    		
			if (!string.IsNullOrEmpty(splashmsg))
    		{
    			MsgBox.ClosePopUp();
    		}
			
            if (post != null)
            {
                post(www.text);
            }
        }
    }

    /// <summary>
    /// T needs a parameterless constructor because DoRequest&lt;T&gt; creates it with new T() and
    /// fills it from the JSON body.
    /// </summary>
    public void Request<T>(
        string splashmsg,
        Req req, 
        Action<T> post, 
        Action<Err> err) where T : DalleRix.Response, new()
    {
        if (Network.instance == null)
        {
            MsgBox.ShowOk("@nonetwork", delegate ()
            {
                // 강제 재시작
                Device.instance.Quit();
            });
            return;
        }

        Network.instance.StartCoroutine(DoRequest(splashmsg, req, post, err));
    }

    IEnumerator DoRequest<T>(
        string splashmsg,
        Req req, 
        Action<T> post, 
        Action<Err> err) where T : DalleRix.Response, new()
    {
        LoadingBox.Show();

        if (!string.IsNullOrEmpty(splashmsg))
        {
            MsgBox.ShowPopUp(splashmsg);
        }
        
        WWW www = Network.instance.Post(req.url, req.reqparams);
        yield return www;

        if (!string.IsNullOrEmpty(www.error) || www.text.StartsWith("ERROR"))
        {
            LoadingBox.ClosePopUp();

            if (www.text == "ERROR ALREADY CHALLANGE")
            {
                MsgBox.ShowOk("@aleardychallange", () =>
                {
                    GameObject smaingame = GameObject.Find("MainMenu");
                    MainMenuGUI mainguiscript = smaingame.GetComponent<MainMenuGUI>();
                    if (null != mainguiscript)
                    {
                        mainguiscript.refreshChallList();
                    }
                }, "nice");
            }
            else if (www.text == "ERROR LogInIDorPss")
            {
                MsgBox.ShowOk("@idpasserror", null, "badgard");
            }
            else if (www.text == "ERROR NICKNAME DUPLICATION")
            {
                MsgBox.ShowOk("@nicknameduplication", null, "badgard");
            }
            else if (www.text == "ERROR FORBIDDEN NICKNAME")
            {
                MsgBox.ShowOk("@nicknameforbidden", null, "badgard");
            }
            else if (www.text == "ERROR FORBIDDEN GAP")
            {
                MsgBox.ShowOk("@nicknamegap", null, "badgard");
            }
            else if (www.text == "ERROR USERINFONOTFOUND")
            {
            }
            else if (www.text == "ERROR INSUFFICIENTCASH")
            {
            }
            else if (www.text == "ERROR USERNOTFIND")
            {
                // Only the typed path recognises this body; in the untyped path it falls through
                // to the generic message.
                MsgBox.ShowOk("@notfinduser", null, "badgard");
            }
            else if (www.text.Contains("Exception"))
            {
            }
            else if (www.text == "ERROR CANNOTPLAYSTATE")
            {
                // Unlike the untyped path, confirming this box refreshes the pet info on
                // MainMenu's MainMenuGUI.
                MsgBox.ShowOk("@cannotplaystatepet", () => {
                    GameObject nowScene = GameObject.Find("MainMenu");
                    MainMenuGUI nowSceneScript = nowScene.GetComponent<MainMenuGUI>();
                    if (null != nowSceneScript)
                    {
                        nowSceneScript.RefreshPetinfo();
                    }
                }, "badgard");

            }
            else if (www.text == "ERROR NOMONEY")
            {
                MsgBox.ShowOk("@nomoney", null, "badgard");
            }
            else if (www.text == "ERROR NOTALLOW")
            {
                MsgBox.ShowOk("@notallow", null, "badgard");
            }
            else if (www.text == "ERROR ALREADYFRIEND")
            {
                MsgBox.ShowOk("@alreadyfriend", null, "badgard");
            }
            else 
            {
                MsgBox.ShowOk("@failedtoconnecttoserver", null, "badgard");
            }

            if (!string.IsNullOrEmpty(splashmsg))
            {
                MsgBox.ClosePopUp();
            }
            
            if (CommonErrorHandler(www.text))
            {
                yield break;
            }

            if (err != null)
            {
                err(new Err()
                {
                    err = www.error,
                    res = www.text
                });
            }
        }
        else 
        {
            LoadingBox.ClosePopUp();

            Logger.Log(www.text);

            // The cast yields a Hashtable only when the decoded JSON root is an object; otherwise
            // Parse receives null. For example, {"a":1} gives a Hashtable with key a.
            T response = new T();

            response.Parse(Unibill.Impl.MiniJSON.jsonDecode(www.text) as Hashtable);


            if (!string.IsNullOrEmpty(splashmsg))
    		{
    			MsgBox.ClosePopUp();
    		}

			if (post != null)
			{
				post(response);
			}

            // A non-empty servermsg set by Parse is shown in an OK box after post has run.
            if (!string.IsNullOrEmpty(response.servermsg))
            {
                MsgBox.ShowOk(response.servermsg);
            }
        }
    }
    
    /// <summary>
    /// Handles replies shared by all requests: it logs the body, then returns true for session loss
    /// and for server-supplied messages, so callers stop there. Null, empty or any other text
    /// returns false.
    /// </summary>
    bool CommonErrorHandler(string p)
    {
        Logger.Log("Server Returned Error: " + (p == null? "<null>" : p));
        if (string.IsNullOrEmpty(p))
        {
            return false;
        }

        if (p == "ERROR NOUSER")
        {
            MsgBox.ShowOk("@nouser", delegate ()
            {
                // 강제 재시작
                Device.instance.Quit();
            });
            return true;
        }

        if (p == "ERROR EXPIREDSESSION")
        {
            MsgBox.ShowOk("@expiredsession", delegate ()
            {
                // 강제 재시작
                Device.instance.Quit();
            });
            return true;
        }

        // The text after the prefix is shown as is, and Quit runs when the box is confirmed;
        // 'ERROR MSG Maintenance' shows 'Maintenance'.
        if (p.StartsWith("ERROR MSG "))
        {
            MsgBox.ShowOk(p.Substring("ERROR MSG ".Length), delegate ()
            {
                // 강제 재시작
                Device.instance.Quit();
            });
            return true;
        }

        // Same prefix handling, but confirming the box does nothing, so the app keeps running.
        if (p.StartsWith("ERROR WARN "))
        {
            MsgBox.ShowOk(p.Substring("ERROR WARN ".Length), delegate ()
            {
            });
            return true;
        }

        return false;
    }
}

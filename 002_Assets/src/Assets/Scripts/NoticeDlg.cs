/*
 * Lists the notices held by GameManager. On start it subscribes to player info changes and builds
 * the list once. Each later notification clears the listbox and adds one ListItemNotice row per
 * notice.
 */
using UnityEngine;

public class NoticeDlg : ScriptBase, IMyInfoChangeSubscriber
{
    public GameObject noticecontentDlg = null;
    public GameObject listitemPrefab;
    
    private Listbox listbox;
    
    void Awake() {
        listbox = transform.GetComponentInChildren<Listbox>();
    }

    void Start()
    {
        OnDialogShow();
    }
	
    private void OnDialogShow()
    {
        // Subscribing makes GameManager call OnMyInfoChanged again whenever the player info
        // changes.
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SubscribeMyInfoChanged(this);
        OnMyInfoChanged();
    }
    
    // Update is called once per frame
    void Update () {
	
	}
	
	private void BtnClose_Pressed()
	{
        Dialog.Close(gameObject);	
	}

    public void OnMyInfoChanged()
    {
        // The list is rebuilt from scratch each time, so notices that were removed disappear and
        // none are duplicated.
        listbox.Clear();
        foreach(DalleRix.BoardListItem item in SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.Notices)
        {
            AddMsgItem(item);
        }
        
        listbox.Commit();
    }

	internal void AddMsgItem(DalleRix.BoardListItem msg)
	{
		GameObject obj = Instantiate(listitemPrefab) as GameObject;
        var listitem = obj.GetComponent<ListItemNotice>();

		listitem.SetMessage(msg);
		listbox.AddItem(obj);
	}

}

/**
 * 메세지 대화상자
 * 쪽지 대화상자
 */

using UnityEngine;
using DalleRix;

/// <summary>
/// Rebuilds the message list from GameManager.instance.messages each time player info changes.
/// </summary>
public class MessageDlg : ScriptBase, IMyInfoChangeSubscriber
{
	public GameObject listitemPrefab;
	
	Listbox listbox;
	
	
	void Awake()
	{
		// Cached in Awake so OnDialogShow, which Start calls, can use it.
		listbox = transform.GetComponentInChildren<Listbox>();
	}

	// Use this for initialization
	void Start ()
	{
		OnDialogShow()	;
	}
	
	void OnDialogShow()
	{
		GameManager.instance.SubscribeMyInfoChanged(this);
		OnMyInfoChanged();
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void BtnClose_Pressed() {
		Dialog.Close(this.gameObject);
	}
	
	public void OnMyInfoChanged() {
		// Clears the list before rebuilding so it holds no duplicates. Accept-all is shown only
		// while messages exist.
		listbox.Clear();
		foreach(MessageInfo msg in GameManager.instance.messages){
			AddMsgItem(msg);
		}
		listbox.Commit();
		
		Get("BtnAllAccept").SetActive( GameManager.instance.messages.Count > 0);
	}
	
	internal void AddMsgItem(MessageInfo msg)
	{
		GameObject obj = Instantiate(listitemPrefab) as GameObject;
		ListItemMsg item = obj.GetComponent<ListItemMsg>();
		item.SetMessage(msg);
		listbox.AddItem(obj);
	}

	void BtnAllAccept_Pressed()
	{
		Singleton<Sounds>.instance.Play("Txt_Thx");
		// Sends msgid -1. The response handler copies life, coin, pets and cash into myInfo and
		// updates pets and pet home when present. It then notifies subscribers.
		Request<AcceptMessageResponse>(null, new Req("account/acceptmessage", "msgid", -1), (DalleRix.AcceptMessageResponse res) => { 
			DalleRix.UserInfo info = GameManager.instance.myInfo;
			info.life  = res.life  ;
			info.coin  = res.coin  ;
			info.ownedpets  = res.ownedpets  ;
			info.cash = res.cash;
			if(res.petinfos != null) {
				Singleton<MainMenuGUI>.instance.RecvPet(res.petinfos);
			}
			if(res.pethomeInfo != null){
				GameManager.instance.myPetHomeInfo = res.pethomeInfo;
				GameManager.instance.myPetHomeInfo.analysisData();
			}
			if(!string.IsNullOrEmpty(res.servermsg)) {
				MsgBox.ShowOk(res.servermsg, () => {}, null, null);
			}

			GameManager.instance.NotifyMyInfoChanged();
	        }, (ScriptBase.Err err) => {
	        }) ;
		
		// Runs right after the request is sent, before any response arrives, so the list empties
		// at once.
		GameManager.instance.messages.Clear();
		GameManager.instance.NotifyMyInfoChanged();
		listbox.Clear();
		listbox.Commit();
	}
}

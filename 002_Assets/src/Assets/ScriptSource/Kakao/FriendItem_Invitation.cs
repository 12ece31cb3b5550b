/*
 * Shows one friend in an invite list and sends that friend an invitation image message.
 * setFriendInfoKakao fills the row and shows the invite button only while KakaoADCheck.ableKakaoAD
 * allows this id, and Set fills it from a game user record instead. After a confirmed send, the
 * completion callback records the send, refreshes the button, reports one invite to the server and
 * copies the returned notices, web views, messages and invite count into GameManager before
 * updating the invite dialog's counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DalleRix;

public class FriendItem_Invitation : ScriptBase
{
    public string kakaoId;
	public long id;
	public string friendname;
	public Photo photo;
	public UITextMesh nameText;
	private UserInfo_Simple user;
	
	public string kakaomessageerror;
	
	public GameObject friendinvitekakaodlg;
	public GameObject friendinviteBtn;
	
	private string msg1 = string.Empty;

	// Use this for initialization	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}




	/// <summary>
	/// Uses the same check that gates BtnInvitation_Pressed, so calling it right after
	/// KakaoADCheck.sendKakaoAD hides the button once the id is no longer allowed.
	/// </summary>
	void refreshInviteBtn()
	{
		if(KakaoADCheck.ableKakaoAD(kakaoId))
		{
			friendinviteBtn.SetActive(true);
		}
		else
		{
			friendinviteBtn.SetActive(false);
		}		
	}
	
	public void setFriendInfoKakao(KakaoFriends.Friend friendInfo)
	{
		kakaoId = friendInfo.userid;
		friendname = friendInfo.nickname;
		
		refreshInviteBtn();
		StartCoroutine(photosetting(friendInfo.profileImageUrl));
		
		Commit();
	}
	
	/// <summary>
	/// The photo is set at once; the 0.1 second wait comes after it and delays nothing else.
	/// </summary>
	IEnumerator photosetting(string kakaoimage)
	{
		photo.SetTexture(kakaoimage);
		
		yield return new WaitForSeconds(0.1f);
	}
	
	internal void Set (UserInfo_Simple user)
	{	
		this.user = user;
		id = user.userid;
		friendname = user.nickname;
		photo.SetUser (user);
		Commit ();
	}

	void Commit ()
	{
		nameText.text = friendname;
		nameText.Commit();
	}


	
	void BtnInvitation_Pressed()
	{		
		Dictionary<string, string> metaInfo = new Dictionary<string, string>();
		metaInfo.Add(friendname, "A Good Friend");
		
		msg1 = string.Format(STable.GetString ("@kakaoinvite"), friendname);
		
		if(KakaoADCheck.ableKakaoAD(kakaoId))
		{
			MsgBox.ShowYesNo(msg1, () => {
				
				// Passes user to a parent's OnSelect handler before the send; it is whatever Set
				// last stored.
				SendMessageUpwards ("OnSelect", user);
				KakaoNativeExtension.Instance.SendInviteImageMessage("974", kakaoId,
				                                                     string.Empty, metaInfo,
				                                                     onSendInviteImageMessageComplete,															   
				                                                      onSendInviteImageMessageError);
			}, () => { }); 
		}		
	}
	
	
	private void onSendInviteGameMessageComplete()
	{
	}
	
	private void onSendInviteGameMessageError(string status, string message)
	{
	}
	
	private void onSendInviteImageMessageComplete()
	{		
		KakaoADCheck.sendKakaoAD(kakaoId);
		refreshInviteBtn();
		
		
		
		// A failed request is ignored, and the sent notice below appears at once without waiting
		// for the reply.
		Request<kakaoInviteResponse>
		(null, new Req("account/kakaoInvite", "userid",SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.userid, "invitecount", 1),
		(res) =>
		{
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.Notices = res.notices;
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.WebViews = res.webviews;
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.messages = res.messageList;
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.kakaoinvitecount = res.invitecount;
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.NotifyMyInfoChanged ();


			FriendInviteKakaoDlg kakaodlg = UnityHelperStatic.GetDialog<FriendInviteKakaoDlg>();
			kakaodlg.kakaoinvitationcount();
		},
		(err) =>
		{
			
		});
		
		MsgBox.ShowOk("@kakaomessagesent", () => {}, null,"nice");
	}

	/// <summary>
	/// Status "-31" also records the send and refreshes the button as a success does, "-16" and
	/// "-17" share one key, and any unlisted status shows the raw message text from the callback.
	/// </summary>
	private void onSendInviteImageMessageError(string status, string message)
	{
		if(status == "-32")
		{
			kakaomessageerror = "@kakaoinviteovertoday";
		}
		else if(status == "-31")
		{
			KakaoADCheck.sendKakaoAD(kakaoId);
			refreshInviteBtn();
			kakaomessageerror = "@kakaoinviteoverdayone";
		}
		else if(status == "-16")
		{
			kakaomessageerror = "@kakaorejectmessage";
		}
		else if(status == "-17")
		{
			kakaomessageerror = "@kakaorejectmessage";
		}
		else
		{			
			kakaomessageerror = message;
		}
		
		MsgBox.ShowOk(kakaomessageerror, () => {}, "Txt_Notice", null);
	}
}

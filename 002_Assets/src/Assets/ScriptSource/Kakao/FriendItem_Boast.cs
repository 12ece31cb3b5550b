/*
 * Shows one friend in a boast list and lets the player send that friend an image message about a
 * new high score or level. Start captures the player's name, score and next level, and
 * setFriendInfoKakao fills the row, prepares both confirmation texts and chooses between the send
 * button and the sent marker. A press reads GameManager.setkakaosms to pick the message kind, asks
 * for confirmation, then sends through KakaoNativeExtension; the callbacks either swap in the sent
 * marker or show an error notice.
 */
using UnityEngine;
using System.Collections.Generic;
using DalleRix;

public class FriendItem_Boast : ScriptBase
{
    public string kakaoId;
	public long id;
	public string friendname;
	private MsgType type;
	public UserInfo_Simple user;
	public Photo photo;
	public UITextMesh nameText;
	
	private string msg1 = string.Empty;
	private string msg2 = string.Empty;
	
	public string playername;
	public string playerscore;
	public string playerlevel;
	
	public string typekakaomsg;
	public bool kakaomessageblocked;

	public string kakaomessageerror = string.Empty;
	
	/// <summary>
	/// Child transforms found by name: sent is the marker shown after a message goes out, send is
	/// the boast button, and the code keeps only one of them visible.
	/// </summary>
	Link<Transform> sent = new Link<Transform>("Sent");
	Link<Transform> send = new Link<Transform>("BtnBoast");
	
	// Use this for initialization
	void Start () {
		UserInfo myinfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
		

		// Sends the level one above myInfo.level, e.g. stored level 4 becomes "5"; score and level
		// are kept as strings because they go straight into the message metadata.
		int mylevel = myinfo.level+1;
		int myscore = Board.instance.newscore;
		playerscore = myscore.ToString();
		playerlevel = mylevel.ToString();
		
		playername = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.kakaoNickname;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	


	public void setFriendInfoKakao(KakaoFriends.Friend friendInfo)
	{
		kakaoId = friendInfo.userid;
		friendname = friendInfo.nickname;
		photo.SetTexture(friendInfo.profileImageUrl);
		
		kakaomessageblocked = friendInfo.messageBlocked;
		
		// The game's own record for this friend decides which control shows, through its allowmsg
		// flag, not friendInfo.messageBlocked.
		UserInfo_Simple userinfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetFriendbykakaId(kakaoId);
		
		msg1 = string.Format(STable.GetString("@kakaoconfirmboasthighscore"), friendname);
		msg2 = string.Format(STable.GetString("@kakaoconfirmboastlevelup"), friendname);
		
		if(userinfo.allowmsg)
		{
			this.Show<Transform>(send, true);
			this.Show<Transform>(sent, false);
		}
		else
		{
			this.Show<Transform>(send, false);
			this.Show<Transform>(sent, true);
		}
		

		Commit();
	}
	void Commit ()
	{
		nameText.text = friendname;
		nameText.Commit();
	}

	
	void BtnBoast_Pressed()
	{
	Dictionary<string, string> metaInfo = new Dictionary<string, string>();
		
		// Any setkakaosms value other than "highscore" or "levelup" makes the press do nothing;
		// metaInfo is filled only inside the Yes callback, so choosing No sends nothing.
		if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.setkakaosms == "highscore")
		{
			MsgBox.ShowYesNo (msg1, () => {			
				
				metaInfo.Add("sender_nick",playername);
				metaInfo.Add("score",playerscore);

				KakaoNativeExtension.Instance.SendImageMessage("1004", kakaoId,
				                                               string.Empty, string.Empty, metaInfo,
															   onSendImageMessageComplete, onSendImageMessageError);			
			}, () => { }); 
		}				
		else if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.setkakaosms == "levelup")
		{
			MsgBox.ShowYesNo (msg2, () => {	
				
				metaInfo.Add("sender_nick",playername);
				metaInfo.Add("level",playerlevel);
				
				KakaoNativeExtension.Instance.SendImageMessage("1005", kakaoId,
				                                               string.Empty, string.Empty, metaInfo,
															   onSendImageMessageComplete, onSendImageMessageError);			
			}, () => { }); 
		}
	}
	
	private void onSendImageMessageComplete()
	{
		this.Show<Transform>(send, false);
		this.Show<Transform>(sent, true);
		MsgBox.ShowOk("@kakaomessagesent", () => {}, null, "nice");
	}

	/// <summary>
	/// Statuses "-16" and "-14" share one key, "-11" and "-10" each have their own, and any other
	/// status gets a general key; the message argument is not shown, and the button stays visible.
	/// </summary>
	private void onSendImageMessageError(string status, string message)
	{
		if(status == "-16")
		{
			kakaomessageerror = "@kakaorejectmessage";
		}
		else if(status == "-14")
		{
			kakaomessageerror = "@kakaorejectmessage";
		}
		else if(status == "-11")
		{
			kakaomessageerror = "@kakaosingout";
		}
		else if(status == "-10")
		{
			kakaomessageerror = "@kakaonofindkakaouser";
		}
		else
		{
			kakaomessageerror = "@kakaomessageerror";
		}
		
		MsgBox.ShowOk(kakaomessageerror, () => {}, "Txt_Notice", null);		
	}
}

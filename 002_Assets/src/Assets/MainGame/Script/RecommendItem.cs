/*
 * Shows one recommended user's photo, nickname and score. When the friend-add button is pressed,
 * it asks the server to add that user; on success it drops them from the local recommend list,
 * reloads friends from the reply and sends a change notice.
 */
using UnityEngine;
using DalleRix;

public class RecommendItem : ScriptBase
{
	public Photo photo;
	public UITextMesh nameText;
	public UITextMesh scoreNumber;

	UserInfo_Simple user;

	internal void Set(int rank, UserInfo_Simple user, MsgType msgtype, ListType listtype)
	{
		this.user = user;

		photo.SetUser(user);

		nameText.text = user.nickname;
		nameText.Commit();

		scoreNumber.text = user.GetScore(listtype).ToString();
		scoreNumber.Commit();
	}

	void BtnFriendAdd_Pressed()
	{
		Request<RecommendFriendAddResponse>(null,
			new Req("account/RecommendFriendAdd", "touserid", user.userid),
			res =>
			{
				GameManager.instance.recommend_friends.RemoveAll(u => u.userid == user.userid);
				GameManager.instance.InitFriends(res);
				GameManager.instance.NotifyMyInfoChanged();
			},
			err =>
			{
			});
	}
}

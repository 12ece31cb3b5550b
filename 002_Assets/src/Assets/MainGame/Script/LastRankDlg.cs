/*
 * Fills a three-row "last week" leaderboard from the friend ranking held by GameManager and
 * reports the player's own position to the server. Start runs initLastRank, which looks up each
 * row's name, score and photo widgets, sorts the friend list by last-week score, fills the rows
 * according to the platform and sends the weekRankingCheck request. Start then shows the Images
 * group only on the China platform. photo_ch_Setting turns a numeric picture id into a sprite for
 * China rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LastRankDlg : ScriptBase
{
	private UITextMesh[] name = new UITextMesh[3];
	private Photo[] photo = new Photo[3];
	private UITextMesh[] score = new UITextMesh[3];
	
	private tk2dSprite [] photo_ch = new tk2dSprite[3];
	
	Link<Transform> images = new Link<Transform>("Images");
	
	/// <summary>
	/// Row roots for ranks one to three. initLastRank reads indexes 0 to 2, so at least three
	/// entries must be assigned.
	/// </summary>
	public GameObject[] weekRanking;
	
	private void	Start()
	{
		initLastRank();
		
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(images, true);
		}
		else
		{
			Show(images, false);
		}
	}
	
	void initLastRank()
	{		
		name[0] = Get<UITextMesh>("LastRanking/ListItem01/Name");	
		photo[0] = weekRanking[0].transform.GetComponentInChildren<Photo>();
		score[0] = Get<UITextMesh>("LastRanking/ListItem01/Score");		
		photo_ch[0] = Get<tk2dSprite>("LastRanking/ListItem01/Photo_ch");
		
		name[1] = Get<UITextMesh>("LastRanking/ListItem02/Name");
		photo[1] = weekRanking[1].transform.GetComponentInChildren<Photo>();
		score[1] = Get<UITextMesh>("LastRanking/ListItem02/Score");
		photo_ch[1] = Get<tk2dSprite>("LastRanking/ListItem02/Photo_ch");
		
		name[2] = Get<UITextMesh>("LastRanking/ListItem03/Name");
		photo[2] = weekRanking[2].transform.GetComponentInChildren<Photo>();
		score[2] = Get<UITextMesh>("LastRanking/ListItem03/Score");
		photo_ch[2] = Get<tk2dSprite>("LastRanking/ListItem03/Photo_ch");

		DalleRix.UserInfo myInfo = GameManager.instance.myInfo;
		List<DalleRix.UserInfo_Simple> user = GameManager.instance.ranking_friends;
		// Sorts the shared GameManager list in place, highest last-week score first. For scores
		// 500 and 300 the comparer gives 300 - 500 = -200, so 500 comes first.
		user.Sort((DalleRix.UserInfo_Simple p1, DalleRix.UserInfo_Simple p2) => p2.lastweekScore - p1.lastweekScore); 

		int curMyInfoNumber = -1;
		
		// Records the player's zero-based index in the sorted list. It stays -1 if the player is
		// absent, and a later duplicate userid would overwrite an earlier match.
		for(int i=0; i<user.Count; i++)
		{
			if(myInfo.userid == user[i].userid)
			{
				curMyInfoNumber = i;
			}
		}
		
		GameManager.instance.myweekrank = curMyInfoNumber;
		
		for(int i=0; i<3; i++)
		{
			weekRanking[i].SetActive(true);
			
			// With fewer than three users, the first empty row is hidden and filling stops. At
			// index 1 the third row is hidden too, because the loop will not reach it.
			if(user.Count <= i)
			{
				if(i == 1)
				{
					weekRanking[i].SetActive(false);
					weekRanking[i+1].SetActive(false);
				}
				else
				{
					weekRanking[i].SetActive(false);
				}
				break;
			}
							
			if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
			{
				name[i].text = user[i].nickname;
				
				photo[i].SetTexture(user[i].pictureurl);
				photo_ch[i].transform.gameObject.SetActive(false);
			}
			else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
			{
				name[i].text = user[i].nickname;

				photo[i].transform.gameObject.SetActive(false);
				photo_ch_Setting(i, user[i]);
			}
			else
			{
				// Rows whose kakaoid is null keep their previous name and photo, but the score
				// below is still written.
				if(user[i].kakaoid != null)
				{
					name[i].text = GameManager.instance.GetNicknameByKakaoid(user[i].kakaoid);
					string url = GameManager.instance.GetImageUrlByKakaoid(user[i].kakaoid);
					photo[i].SetTexture(url);
					photo_ch[i].transform.gameObject.SetActive(false);
				}
			}
			
			score[i].text = user[i].lastweekScore.ToString();			
		}
				
		// Posts the player's zero-based weekly rank, or -1. On success the returned messages
		// replace GameManager's and subscribers are notified. Errors are ignored.
		Request<DalleRix.WeekRankingCheckResponse>(null, 
		                                      new Req("account/weekRankingCheck",
		                                              "userid",GameManager.instance.myInfo.userid,
		                                              "myranking",GameManager.instance.myweekrank
		                                              ),
				(DalleRix.WeekRankingCheckResponse res) =>
				{
					GameManager.instance.messages = res.messageList;
					GameManager.instance.NotifyMyInfoChanged();
				},
		                (Err err) =>
		                {
		                });
	}		
		
	private void Update()
	{
	}
	
	void	BtnClose_Pressed()
	{
		Dialog.Close(gameObject);
	}
	
	public void photo_ch_Setting(int rank, DalleRix.UserInfo_Simple user)
	{
		// Picture ids "1" to "15" select a sprite by name. Any other value, including null, falls
		// to "Blank".
		string SpriteId = string.Empty;
		
		switch(user.pictureurl)
		{
		case "1" : SpriteId = "Photo_China_01_01"; break;
		case "2" : SpriteId = "Photo_China_01_02"; break;
		case "3" : SpriteId = "Photo_China_01_03"; break;
		case "4" : SpriteId = "Photo_China_02_01"; break;
		case "5" : SpriteId = "Photo_China_02_02"; break;
		case "6" : SpriteId = "Photo_China_02_03"; break;
		case "7" : SpriteId = "Photo_China_03_01"; break;
		case "8" : SpriteId = "Photo_China_03_02"; break;
		case "9" : SpriteId = "Photo_China_03_03"; break;
		case "10" : SpriteId = "Photo_China_04_01"; break;
		case "11" : SpriteId = "Photo_China_04_02"; break;
		case "12" : SpriteId = "Photo_China_04_03"; break;
		case "13" : SpriteId = "Photo_China_05_01"; break;
		case "14" : SpriteId = "Photo_China_05_02"; break;
		case "15" : SpriteId = "Photo_China_05_03"; break;
		default : SpriteId = "Blank"; break;
		}
		
		photo_ch[rank].spriteId = photo_ch[rank].GetSpriteIdByName(SpriteId);
	}
}

/*
 * Builds the dialog's friend and ranking lists, switches between them, and rebuilds them whenever
 * the player's info changes. Start sets the Kakao-only notice, subscribes to GameManager and does
 * a first build. OnMyInfoChanged clears every Listbox, fills it by platform and list type through
 * the Add helpers, then commits it and resets its DragBox. OnDialogShow shows only the first list
 * at the centre anchor, and ListBoxSwiped cycles curidx left or right, animating the outgoing and
 * incoming lists between the three anchors. GetChilds must run before any anchor is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListDlg : ScriptBase, IMyInfoChangeSubscriber
{
	// Listbox로 생성할 UI
	public GameObject listitemPrefab;
	public GameObject rankingitemPrefab;
	public GameObject recommendPrefeb;
	public GameObject dailyMission;
	
	// 아이템들이 추가될 list
	public DalleRix.MsgType friendMsgType;
	public ListItem[] listItems;

	// 내부 변수
	GameObject anchorC, anchorL, anchorR;
	/// <summary>
	/// Index into listItems of the list currently shown at the centre anchor.
	/// </summary>
	int curidx;
	
	public GameObject kakaonouser;
			
	void Start()
	{
		// The no-Kakao notice applies only to platforms other than Dalnotia and China. It is shown
		// when the player is not a KakaoTalk user.
		if ((PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA) || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			
		}
		else
		{
			if (!GameManager.instance.kakaotalkuser)
			{	
				if(kakaonouser != null)
				{
					kakaonouser.SetActive(true);
				}
			}
			else
			{
				if(kakaonouser != null)
				{
					kakaonouser.SetActive(false);
				}
			}
		}
		
		
		GameManager.instance.SubscribeMyInfoChanged(this);
		
		// 랭킹 정보가 있을때 처음 리스트 뿌리기
		if (listitemPrefab != null || rankingitemPrefab != null || recommendPrefeb != null)
		{
			OnMyInfoChanged();
		}
	}
	
	void GetChilds()
	{
		// 리스트에 reference 자동 할당
		anchorC = UnityHelperStatic.GetChild(this, "Anchor/Center");
		anchorL = UnityHelperStatic.GetChild(this, "Anchor/Left");
		anchorR = UnityHelperStatic.GetChild(this, "Anchor/Right");
	}

	void OnDialogShow()
	{
		// 리스트에 listitem가 할당되어 있으면 생성
		if (listitemPrefab != null)
		{
			// The three blocks below are identical, so the same reset runs once for each assigned
			// prefab. Each one puts the first list at the centre and hides all other lists and
			// alarms.
			GetChilds();

			// 처음에는 조종 순위 리스트를 보여준다.
			curidx = 0;
			int i = 0;
			foreach (var listname in listItems)
			{
				if (i == curidx)
				{
					listname.list.transform.position = anchorC.transform.position;
				}
				
				listname.list.gameObject.SetActive(i == curidx);
				listname.alarm.gameObject.SetActive(i == curidx);
				++i;
			}
		}
		if (rankingitemPrefab != null)
		{
			GetChilds();

			// 처음에는 조종 순위 리스트를 보여준다.
			curidx = 0;
			int i = 0;
			foreach (var listname in listItems)
			{
				if (i == curidx)
				{
					listname.list.transform.position = anchorC.transform.position;
				}
				
				listname.list.gameObject.SetActive(i == curidx);
				listname.alarm.gameObject.SetActive(i == curidx);
				++i;
			}
		}
		
		if (recommendPrefeb != null)
		{
			GetChilds();

			// 처음에는 조종 순위 리스트를 보여준다.
			curidx = 0;
			int i = 0;
			foreach (var listname in listItems)
			{
				if (i == curidx)
				{
					listname.list.transform.position = anchorC.transform.position;
				}
				
				listname.list.gameObject.SetActive(i == curidx);
				listname.alarm.gameObject.SetActive(i == curidx);
				++i;
			}
		}
	}

	void Update()
	{
	}

	// 아이템 추가
	void AddFriend(Listbox list, DalleRix.UserInfo_Simple user, int rank, DalleRix.MsgType msgtype, DalleRix.ListType listtype)
	{
		// Each row is a fresh prefab instance handed to the Listbox. A prefab without FriendItem
		// is still added, just left unset.
		var go = Instantiate(listitemPrefab) as GameObject;
		
		var item = go.GetComponent<FriendItem>();
		if (item != null)
		{
			item.Set(rank, user, msgtype, listtype);
		}

		list.AddItem(go);
	}
	
	void AddRecommend(Listbox list, DalleRix.UserInfo_Simple user, int rank, DalleRix.MsgType msgtype, DalleRix.ListType listtype)
	{
		var go = Instantiate(recommendPrefeb) as GameObject;
		
		var item = go.GetComponent<RecommendItem>();
		if (item != null)
		{
			item.Set(rank, user, msgtype, listtype);
		}

		list.AddItem(go);
	}
	
	void AddTotal(Listbox list, DalleRix.UserInfo_Simple user, int rank, DalleRix.MsgType msgtype, DalleRix.ListType listtype)
	{
		var go = Instantiate(rankingitemPrefab) as GameObject;
		
		var item = go.GetComponent<FriendItem>();
		if (item != null)
		{
			item.Set(rank, user, msgtype, listtype);
		}

		list.AddItem(go);
	}
	
	void AddGoldRank(Listbox list, DalleRix.GoldRanking goldranking, int rank)
	{
		var go = Instantiate(rankingitemPrefab) as GameObject;
		
		// Unlike the other helpers, this one needs GoldRankingItem on the prefab, since the result
		// is used without a null check.
		GoldRankingItem item = go.GetComponent<GoldRankingItem>();
		item.Set(rank, goldranking);
		
		list.AddItem(go);
	}
	
	public void OnMyInfoChanged()
	{
		GetChilds();

		// Every list is emptied before refilling, so repeated change notifications do not
		// duplicate rows.
		foreach (var listItem in listItems)
		{
			// 리스트 클리어			
			listItem.list.Clear();
			
			// Platforms other than Dalnotia, China and Kakao match no branch, so their lists are
			// cleared and committed empty.
			if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
			{	
				if (listItem.listtype == DalleRix.ListType.oh)
				{
					// 대륙 최강자 리스트 추가
					int cur = 0;
					int cursocre = 0;
					int curranking = 0;
					
					List<DalleRix.GoldRanking> goldRankings = GameManager.instance.goldRankings;
					// Gold ranking rows take their zero-based position in GameManager's list as
					// their rank.
					foreach(var goldRanking in goldRankings)
					{
						cur = curranking;
						cursocre = goldRanking.point;
						AddGoldRank(listItem.list, goldRanking, cur);
						curranking++;
					}
				}
				else
				{
					// 내 정보
					DalleRix.UserInfo myInfo = GameManager.instance.myInfo;
					int rank = GameManager.instance.GetRank(myInfo.score, myInfo.userid);
					// The player's own row is added at the top only when GetRank returns 4 or
					// more.
					if (rank >= 4)
					{
						AddFriend(listItem.list, GameManager.instance.myInfo, rank, DalleRix.MsgType.Equipment, listItem.listtype);
					}
					
					// 친구 리스트
					int cursocre = 0;
					int curscoreinlist = 0;
					rank = 0;
					List<DalleRix.UserInfo_Simple> user = GameManager.instance.GetSortedPeople(listItem.listtype);
					foreach (var aUser in user)
					{
						// Equal scores share a rank, because rank only advances to the running
						// count when the score changes. Scores 900, 900 and 700 give ranks 0, 0
						// and 2.
						if (cursocre != aUser.GetScore(listItem.listtype))
						{
							rank = curscoreinlist;
						}
						cursocre = aUser.GetScore(listItem.listtype);
	
						AddFriend(listItem.list, aUser, rank, friendMsgType, listItem.listtype);

						curscoreinlist++;
					}
				}
			}
			else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
			{
				if (listItem.listtype == DalleRix.ListType.friend)
				{					
					// 내 정보
					DalleRix.UserInfo myInfo = GameManager.instance.myInfo;
					int rank = GameManager.instance.GetRank(myInfo.score, myInfo.userid);
					if (rank >= 4)
					{
						// China's friend list shows the player's own row with the ranking prefab,
						// while friends use the list prefab.
						AddTotal(listItem.list, GameManager.instance.myInfo, rank, DalleRix.MsgType.Equipment, listItem.listtype);
					}
					
					// 친구 리스트
					int curscoreinlist = 0;
					rank = 0;
					List<DalleRix.UserInfo_Simple> user = GameManager.instance.GetSortedPeople(listItem.listtype);
					foreach (var aUser in user)
					{
						// On China the rank is just the zero-based position, so tied scores get
						// different ranks.
						rank = curscoreinlist;
	
						AddFriend(listItem.list, aUser, rank, friendMsgType, listItem.listtype);

						curscoreinlist++;
					}
				}
				else if (listItem.listtype == DalleRix.ListType.total)
				{					
					// 친구 리스트
					int curscoreinlist = 0;
					int rank = 0;
					List<DalleRix.UserInfo_Simple> user = GameManager.instance.GetSortedPeople(listItem.listtype);
					foreach (var aUser in user)
					{
						rank = curscoreinlist;
	
						AddTotal(listItem.list, aUser, rank, friendMsgType, listItem.listtype);

						curscoreinlist++;
					}
				}
				else if (listItem.listtype == DalleRix.ListType.recommend)
				{
					// 친구 리스트
					int rank = 0;
					int curscoreinlist = 0;
					List<DalleRix.UserInfo_Simple> user = GameManager.instance.GetSortedPeople(listItem.listtype);
					foreach (var aUser in user)
					{
						rank = curscoreinlist;
						
						// The player is skipped here but the count still advances, so later rows
						// keep their position in the sorted list as their rank.
						if (aUser.userid != GameManager.instance.myInfo.userid)
						{
							AddRecommend(listItem.list, aUser, rank, friendMsgType, listItem.listtype);
						}
						curscoreinlist++;
					}
				}
			}
			else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
			{
				// 내 정보
				DalleRix.UserInfo myInfo = GameManager.instance.myInfo;
				int rank = GameManager.instance.GetRank(myInfo.score, myInfo.userid);
				if (rank >= 4)
				{
					AddFriend(listItem.list, GameManager.instance.myInfo, rank, DalleRix.MsgType.Equipment, listItem.listtype);
				}
				
				// 친구 리스트
				int cursocre = 0;
				int curscoreinlist = 0;
				rank = 0;
				List<DalleRix.UserInfo_Simple> user = GameManager.instance.GetSortedPeople(listItem.listtype);
				foreach (var aUser in user)
				{
					if (cursocre != aUser.GetScore(listItem.listtype))
					{
						rank = curscoreinlist;
					}
					cursocre = aUser.GetScore(listItem.listtype);

					AddFriend(listItem.list, aUser, rank, friendMsgType, listItem.listtype);

					curscoreinlist++;
				}
			}

			// 리스트 화면에 보이게 하기
			listItem.list.Commit();

			// 다 추가했으므로 다시 계산되도록
			listItem.list.GetComponent<DragBox>().Reset(false);
		}
		
		// Daily missions appear only when the object is assigned and GameManager holds mission
		// info. Otherwise the object's active state is left as it was.
		if(dailyMission != null && GameManager.instance.dailymissionInfo != null)
		{
			dailyMission.SetActive(true);
			dailyMission.GetComponent<DailyMissionItem>().InitList();
		}
	}
	
	void ListBoxSwiped(bool left)
	{
		// 리스트가 하나이면 에니메이션 할 필요 없이 return.
		if (listItems.Length <= 1)
		{
			return;
		}

		Logger.Log("ListBoxSwiped");

		float duration = 0.3f;

		GameObject curgo = listItems[curidx].list.gameObject;

		// The index wraps at both ends. With three lists, swiping left from 0 gives 2, and swiping
		// right from 2 gives 0.
		int nextidx = left ? curidx - 1 : curidx + 1;
		if (nextidx < 0) nextidx = listItems.Length - 1;
		if (nextidx >= listItems.Length) nextidx = 0;
		GameObject nextgo = listItems[nextidx].list.gameObject;
		curidx = nextidx;

		// Going left, the current list slides to the left anchor while the next one starts at the
		// right anchor and moves to the centre. Going right mirrors this.
		GameObject nextshow = left ? anchorL : anchorR;
		GameObject part = left ? anchorR : anchorL;

		nextgo.transform.position = part.transform.position;
		iTween.MoveTo(curgo,
		              iTween.Hash("position", nextshow.transform.position,
		              			  "easetype", iTween.EaseType.easeInOutBounce,
		              			   "time", duration));
		iTween.MoveTo(nextgo,
		              iTween.Hash("position", anchorC.transform.position,
		              			  "easetype", iTween.EaseType.easeInOutBounce,
		              			  "time", duration));

		// Only the incoming list accepts drags during and after the tween.
		curgo.GetComponent<DragBox>().enabled = false;
		nextgo.GetComponent<DragBox>().enabled = true;

		int i = 0;
		foreach (var listname in listItems)
		{
			if (i == curidx)
			{
				listname.list.gameObject.SetActive(true);
				listname.list.Commit();
				listname.list.GetComponent<DragBox>().Reset(false);
			}
			else
			{
				// Other lists switch off 0.1 s after the 0.3 s tween ends, so the outgoing list
				// stays visible while it slides away.
				UnityHelperStatic.SetActiveAfter(listname.list.gameObject, i == curidx, duration + 0.1f);
			}
			listname.alarm.gameObject.SetActive(i == curidx);
			// Every alarm's animation is started, though only the current list's alarm is active.
			listname.alarm.animation.Play();
			++i;
		}
	}

	void Left_Pressed()
	{
		ListBoxSwiped(true);
	}

	void Right_Pressed()
	{
		ListBoxSwiped(false);
	}
	
	/// <summary>
	/// Sets the message type given to friend rows. Rows already built keep their old type until the
	/// next rebuild.
	/// </summary>
	public void SetMessageType(DalleRix.MsgType type)
	{
		friendMsgType = type;
	}
	
	void OnAllowMsgChanged(DalleRix.UserInfo_Simple user)
	{
		foreach (var listItem in listItems)
		{
			foreach (var item in listItem.list.listItems)
			{
				FriendItem friitem = item.GetComponent<FriendItem>();
				// Rows are matched by userid, so every row for that user across all lists is
				// refreshed.
				if (friitem != null && friitem.user.userid == user.userid)
				{
					friitem.Commit();
				}
			}
		}
	}

	/// <summary>
	/// Pairs a list type with its Listbox and alarm object. [Serializable] lets Unity edit the
	/// listItems array in the inspector.
	/// </summary>
	[Serializable]
	public class ListItem
	{
		// 친구 순위, 대륙 순위
		public DalleRix.ListType listtype;
		public Listbox list;
		public GameObject alarm;

	}
}

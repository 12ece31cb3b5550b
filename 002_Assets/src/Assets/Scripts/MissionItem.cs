/*
 * Shows one mission row and claims its reward. setMission stores the index and state, loads the
 * mission's table data, sets the reward icon and amount, fills the text and progress gauge for the
 * mission type, then shows the check mark or reward button. onClickReward sends the claim request;
 * on success it replaces the player info held by GameManager and rebuilds the mission dialog.
 */
using UnityEngine;
using System;

public class MissionItem : ScriptBase
{				
	public UITextMesh		nameText;		//미션내용
	public UITextMesh		rewardPoint;	//보상포인트
								
	public int 				missionIndex;
	public DalleRix.eMissionState	curMissionState;
			
	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {	
	}
		
	/// <summary>
	/// Sends missionIndex to "account/getreward". On success the response's userinfo replaces
	/// GameManager.myInfo, and subscribers are notified. The mission dialog is refreshed only when
	/// the main menu's listDlg exists. A failed request does nothing.
	/// </summary>
	public void onClickReward() {
		Request<DalleRix.GetRewardResponse>(null, new ScriptBase.Req("account/getreward", "missionIndex", missionIndex), 
			//OnSuccess
			(DalleRix.GetRewardResponse res) => {
				SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo = res.userinfo;
				SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.NotifyMyInfoChanged();
				
				// Assumes an object named "MainMenu" with a MainMenuGUI component is in the scene.
				GameObject obj = GameObject.Find("MainMenu");
				MainMenuGUI main = obj.GetComponent<MainMenuGUI>();
				if( null != main.listDlg) {
					main.refreshMissionDlg();
				}
			}, 
			
			//OnFail
			(Err err) => { 
			});
	}
		
	public void setMission(int missionIndex, DalleRix.eMissionState curState) {
		this.missionIndex = missionIndex;
		this.curMissionState = curState;
		
		DalleRix.MissionData misison_data = MissionTable.getMissionData(missionIndex);
				
		resetRewardIcon(misison_data.RewardType);
		resetRewardValue(misison_data.RewardPoint);
				
		// A mission type not listed here leaves nameText and the gauge as they were.
		switch(misison_data.MissionType) {
		case DalleRix.eMissionType.gameScore:
			TypePoint(misison_data.MissionContent);
			break;
		case DalleRix.eMissionType.friendsCount:
			TypeFriends(misison_data.MissionContent);
			break;
		case DalleRix.eMissionType.hasPet:
			TypePet(misison_data.MissionContent);
			break;
		case DalleRix.eMissionType.hasAllPet:
			TypePets();
			break;
		case DalleRix.eMissionType.itemUse_Pet:
			TypeItemUse_Pet(misison_data.MissionContent);
			break;
		}
				
		resetStateIcon(curState);//맨뒤에서 할것.
	}
			
	//리워드 받았는지, 리워드 받을 수 있는 상태인지에 따라서 아이콘 변경		
	void resetStateIcon(DalleRix.eMissionState curState) {
		// Expects child objects named "Check" and "BtnReward". A state other than these three
		// leaves both as they were.
		GameObject obj1 = transform.FindChild("Check").gameObject;
		GameObject obj2 = transform.FindChild("BtnReward").gameObject;

		if(DalleRix.eMissionState.complete == curState) {
			//완료
			obj1.SetActive(true);
			obj2.SetActive(false);
		} else if(DalleRix.eMissionState.proceed == curState) {
			//진행 중
			obj1.SetActive(false);
			obj2.SetActive(false);
		} else if(DalleRix.eMissionState.rewardWait == curState) {
			//리워드 수령 가능
			obj1.SetActive(false);
			obj2.SetActive(true);
		}
	}
			
	void TypePets() {
		// Progress is the owned pet count over five. For example, 3 pets give a rate of 0.6, and
		// more than five pets give a rate above 1.
		nameText.text = STable.GetString("@missionpets");
		int pet_counter = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.pets.Count;
		setgauge(true, (float) pet_counter/5f);
	}
			
	void TypePet(int missionContent) {
		// MissionContent is the pet index here, used for the name lookup and for the level lookup
		// below.
		DalleRix.PetDB.PetData petData = DalleRix.PetDB.GetPetData(Convert.ToInt32(missionContent));
		nameText.text = string.Format(STable.GetString("@missionpet"), petData.Name);

		int iMissionPetIndex = Convert.ToInt32(missionContent);
		int iCurrentPetlevel = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(iMissionPetIndex); 
		// Progress is the pet's current level over three. For example, level 2 gives about 0.67.
		setgauge(true, (float) iCurrentPetlevel/3f);
	}
	void TypeFriends(int missionContent) {
		nameText.text = string.Format(STable.GetString("@missionfriends"), missionContent);
		int iNeedFriendsCount = Convert.ToInt32(missionContent);
		int iCurrentFriendsCount = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.ranking_friends.Count;
		// Progress is the ranked friend count over the required count, in float division. For
		// example, 4 of 10 friends gives 0.4.
		setgauge(true, (float) iCurrentFriendsCount/(float) iNeedFriendsCount);
	}
			
	void TypePoint(int missionContent) {
		nameText.text = string.Format(STable.GetString("@missionpoint"), missionContent);
		// Score and item-use missions hide the gauge, and the rate passed is ignored.
		setgauge(false, 0);
	}

	void TypeItemUse_Pet(int itemIndex) {
		DalleRix.ItemDB.ItemData itemData = ItemTable.GetItemData(itemIndex);
		nameText.text = string.Format(STable.GetString("@missionuseitem"), itemData.Name);
		setgauge(false, 0);
	}

	/// <summary>
	/// 게이지를 설정한다.
	/// </summary>
	/// <param name="show">보여줄것인가</param>
	/// <param name="fRate">보여줄 비율</param>
	void setgauge(bool show, float fRate) {
		// The gauge is found as a child "Gauge" that holds its own child "Gauge" with the fill
		// sprite. The rate is set only when the gauge is shown and that sprite component exists.
		GameObject objGauge = transform.FindChild("Gauge").gameObject;
		objGauge.SetActive(show);
		
		if(show) {
			tk2dFillUpSprite fillUpSprite = objGauge.transform.FindChild("Gauge").GetComponent<tk2dFillUpSprite>();
			if(null != fillUpSprite) {
				fillUpSprite.Rate = fRate;
			}
		}
	}

	void resetRewardValue(int rewardValue) {
		// Skips the amount text when no rewardPoint mesh is assigned.
		if(null != rewardPoint) {
			rewardPoint.text = string.Format("{0}", rewardValue);
		}
	}

	//캐쉬, 코인, 쿠폰 인거에 따라서 아이콘 표시
	void resetRewardIcon(DalleRix.eRewardType curType) {
		// All three icons are hidden first, so the icon from a previous mission never stays on. A
		// reward type other than cash, coin or coupon leaves all three hidden.
		GameObject objReward = transform.FindChild("RewardIcon").gameObject;
		tk2dSprite spriteCash = objReward.transform.FindChild("Cash").GetComponent<tk2dSprite>();
		spriteCash.gameObject.SetActive(false);
				
		tk2dSprite spriteCoin = objReward.transform.FindChild("Coin").GetComponent<tk2dSprite>();
		spriteCoin.gameObject.SetActive(false);
				
		tk2dSprite speiteCoup = objReward.transform.FindChild("Coupon").GetComponent<tk2dSprite>();
		speiteCoup.gameObject.SetActive(false);
				
		if(DalleRix.eRewardType.eCash == curType) {
			spriteCash.gameObject.SetActive(true);
		} else if(DalleRix.eRewardType.eCoin == curType) {
			spriteCoin.gameObject.SetActive(true);
		} else if(DalleRix.eRewardType.eCoupon == curType) {
			speiteCoup.gameObject.SetActive(true);
		}
	}
}

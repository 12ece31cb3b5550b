/*
 * A countdown dialog shown at time-over. It counts down time seconds, offers extra time bought
 * with cash through the mp/moretime request, and hides itself when the countdown ends, on a
 * refusal or when the request finishes. At Start it projects the final score with level and stage
 * bonuses. From the friend ranking it then shows the friend the player would pass, a high-score
 * character, or neither.
 */
using UnityEngine;
using System.Collections.Generic;
using DalleRix;

/* 
 *	이것은 타임오버 다이얼로그 스크립트
 */

public class MoreTime : ScriptBase
{
	public float time = 3.5f;
	public GameObject gameOverDlg;
	
	/// <summary>
	/// Seconds counted so far. The display shows Ceil(time - elapsed): with time 3.5 it shows 4 at
	/// elapsed 0 and 3 at elapsed 1.2.
	/// </summary>
	public float elapsed;
	Link<Numbers> timeCount = new Link<Numbers>( "TimeCount" );
	
	
	public GameObject chrHighScore;
	public GameObject chrRankUp;
	UserInfo_Simple upFriendInfo;
	
	/// <summary>
	/// Set while a purchase is in flight. It freezes the countdown in Update and blocks both
	/// buttons until the reply or error arrives.
	/// </summary>
	bool requesting;

	// Use this for initialization
	void Start()
	{	
		int val = (int)Mathf.Ceil(time - elapsed);
		Get<Numbers>( timeCount ).SetNumber( val );
		
		chrVeiw();
	}
	
	void chrVeiw()
	{
		UserInfo myui = GameManager.instance.myInfo;
		// Example: level 2 gives 50*4+2000 = 2200 and stage 4 gives 100*32+1000 = 4200, so a board
		// score of 1000 projects 7400.
		int user_bonuscount = (int)((50 * Mathf.Pow( myui.level, 2 )) + 2000);
		int stage_bonusScore = (int)((100 * Mathf.Pow( Board.instance.stage, 2.5f )) + 1000);
		int newScore = Board.instance.score + user_bonuscount + stage_bonusScore;
		
		bool isRankUp = findUpRankingFriend( newScore );
		
		if( isRankUp )
		{
			chrRankUp.SetActive(true);
			chrHighScore.SetActive(false);
			
			GameObject upRanker = GameObject.Find ("UpRanker");
			UITextMesh Name_Label = upRanker.transform.FindChild("Name").GetComponent<UITextMesh>();
			Photo Lank_Photo = upRanker.transform.FindChild("Photo").GetComponent<Photo>();
			UITextMesh Score_Label = upRanker.transform.FindChild("Score").GetComponent<UITextMesh>();
			
			if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
			{
				Name_Label.text = upFriendInfo.nickname;
				Lank_Photo.SetTexture( upFriendInfo.pictureurl );
				Score_Label.text = upFriendInfo.score.ToString();	
			}
			else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
			{
				Name_Label.text = upFriendInfo.nickname;
				Lank_Photo.SetTexture_china( upFriendInfo.pictureurl );
				Score_Label.text = upFriendInfo.score.ToString();	
			}
			else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO )
			{
				string nickname = GameManager.instance.GetNicknameByKakaoid( upFriendInfo.kakaoid );
				Name_Label.text = nickname;
				
				string pictureurl = GameManager.instance.GetImageUrlByKakaoid( upFriendInfo.kakaoid );
				Lank_Photo.SetTexture( pictureurl );
				Score_Label.text = upFriendInfo.score.ToString();
			}

			
		}
		else
		{
			// With no friend to pass, the high-score character appears only when the stored score
			// is above the projection. Otherwise both characters stay hidden.
			if( myui.score > newScore )
			{
				chrHighScore.SetActive(true);
				chrRankUp.SetActive(false);	
			}
			else
			{
				chrHighScore.SetActive(false);
				chrRankUp.SetActive(false);
			}
			
			
		}
		
	}
	

	// Update is called once per frame
	void Update()
	{	
		
		if (requesting == true)
			return;

		elapsed += Time.deltaTime;
		int val = (int)Mathf.Ceil(time - elapsed);
		Get<Numbers>( timeCount ).SetNumber( val );

		if (elapsed >= time)
		{
			gameObject.SetActive( false );
			
		}
	}
	
	void BtnBuy_Pressed()
	{
		if( requesting == true )
			return;

		requesting = true;
		
		
		// The cash check is local, and the flag is cleared again so the player can retry after the
		// message.
		if( GameManager.instance.myInfo.cash < 5 ){
			MsgBox.ShowOk( "@nocashmoretime", null, null, null );
			requesting = false;
			return;
		}
		
		Request<MoreTimeResponse>( null,
			new Req( "mp/moretime"),
			(res)=>{
				UserInfo myUI = GameManager.instance.myInfo;
				myUI.cash = res.cash;
				
				requesting = false;
				
				Board.instance.ExtendTime(15f);
				
				gameObject.SetActive( false );
			},
			(err)=>{
				requesting = false;
				
				gameObject.SetActive( false );
			}
		);
        
		
	}

	void BtnNo_Pressed()
	{
		if( requesting == true )
			return;


		gameObject.SetActive( false );
	}
	
	
	
	
	/// <summary>
	/// Writes newScore into the player's entry of the shared friend ranking and bubble-sorts that
	/// list in place by descending score. It then returns true with upFriendInfo set to the entry
	/// just above the player. A player at index 0, or missing from the list, gives false. The list
	/// stays reordered afterwards.
	/// </summary>
	bool findUpRankingFriend( int newScore )
	{
		UserInfo_Simple myInfo = GameManager.instance.myInfo;
		
		int befScore = myInfo.score;
		
		int my_rank_index = 0;
		
		List<UserInfo_Simple> rankings = GameManager.instance.ranking_friends;
		

		//newScore 를 얻기
		//Myinfo.score = 해당값 으로 일시타 변경 [ 한해서]
		foreach( UserInfo_Simple ranking in rankings )
		{
			if( ranking.userid == myInfo.userid )
				ranking.score = newScore;
		}

		for( int i=0; i < rankings.Count; i++ )
		{
			for( int j=0; j < rankings.Count -1; j++ )
			{
				if( rankings[ j ].score < rankings[ j+1 ].score )
				{
					UserInfo_Simple temp = rankings[ j+1 ];
					rankings[ j+1 ] = rankings[ j ];
					rankings[ j ] = temp;
				}
			}
		}
		
		myInfo.score = befScore;
		
		
		
		for( int i=0; i<rankings.Count; i++ )
		{
			if( rankings[i].userid == myInfo.userid )
				my_rank_index = i;
		}

		if( my_rank_index > 0 )
		{
			upFriendInfo = rankings[ my_rank_index-1 ];
			return true;
		}
		
		return false;
	}
}

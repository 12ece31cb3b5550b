/*
 * One ranking row on the time-over dialog. Awake caches the name, rank, score and photo children.
 * Set fills them in for the platform, then changes the rank from the old value to the new one.
 */
using UnityEngine;
using System.Collections;

using DalleRix;

/* 
 * 	이것은 돈타임오버 다이얼로그상에 랭커간의 점수차이를 표기하는 스크립트
 */

public class RankUpItem : MonoBehaviour
{
	UITextMesh namelabel;
	Numbers rank;
	UITextMesh score;
	Photo photo;

	// Use this for initialization
	void Awake()
	{
		namelabel = transform.FindChild( "Name" ).GetComponent<UITextMesh>();
		rank = transform.FindChild( "Ranking" ).GetComponent<Numbers>();
		score = transform.FindChild( "Score" ).GetComponent<UITextMesh>();
		photo = transform.GetComponentInChildren<Photo>();
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Ranks arrive as zero-based indices and are shown plus one: Set(user, 4, 2) shows 5, then 3
	/// after three seconds. Platforms other than DALNOTIA and CHINA take the name and picture from
	/// GameManager lookups by kakaoid.
	/// </summary>
	public void Set( UserInfo_Simple user, int rankval, int newrank )
	{
		if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
		{
			namelabel.text = user.nickname;
			photo.SetUser( user );
			score.text = user.score.ToString();			
		}
		else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
		{
			namelabel.text = user.nickname;
			photo.SetTexture_china( user.pictureurl );
			score.text = user.score.ToString();		
		}
		else
		{
			string nickname = GameManager.instance.GetNicknameByKakaoid( user.kakaoid );
			namelabel.text = nickname;
			

			string pictureurl = GameManager.instance.GetImageUrlByKakaoid( user.kakaoid );
			photo.SetTexture( pictureurl );
			score.text = user.score.ToString();
		}
		
		
		
		
		namelabel.Commit();
		score.Commit();
		
		rank.SetNumberImmediately(rankval + 1);

		StartCoroutine(ChangeRank(newrank));
	}

	IEnumerator ChangeRank(int newrank)
	{
		yield return new WaitForSeconds(3);

		rank.SetNumberImmediately(newrank+1);
	}
}

/*
 * Renders one achievement row: its name, its description with the target appended, a progress
 * gauge, a score text, a done check and an icon. resetItem reads one GameManager stat chosen by
 * type. It divides that stat by the target scorebgSt to fill the gauge and sets isCheck once the
 * target is reached. The caller sets the public fields first and then calls resetItem.
 */
using UnityEngine;
using DalleRix;

public class ListItem_Achive : ScriptBase
{

	/// <summary>
	/// idnum picks the icon sprite, scorebgSt is the target value, type (1 to 8) picks the stat,
	/// and isCheck drives the check mark.
	/// </summary>
	public int idnum;
	public int scoreSt;
    public int scorebgSt;
	public int type;
	public bool isCheck;
	
	Link<UITextMesh> name 			= new Link<UITextMesh>("Name");
	Link<UITextMesh> desc 			= new Link<UITextMesh>("desc");
	Link<tk2dSlicedSprite> listbg	= new Link<tk2dSlicedSprite>("ListBG");
	Link<tk2dSprite> photo_ch 		= new Link<tk2dSprite>("Photo_ch");
	Link<tk2dSprite> check 			= new Link<tk2dSprite>("Check");
	Link<tk2dFillUpSprite> gauge	= new Link<tk2dFillUpSprite>("Gauge/Gauge");    
	Link<UITextMesh> score			= new Link<UITextMesh>("Score");
	
	public string nameSt 			= string.Empty;
	public string descSt 			= string.Empty;

	void Start () {

	}
	
	void Update () {
	
	}

	/// <summary>
	/// The type method must run before the check is shown, because it can set isCheck to true.
	/// </summary>
	public void resetItem()
	{
		Get(name).text 		= nameSt;
		Get(name).Commit();
		
		Get(desc).text 		= descSt + " " + scorebgSt;
		Get(desc).Commit();

		// A type outside 1 to 8 leaves the gauge and score untouched.
		switch(type)
		{
		case 1:
			type1();
			break;
		case 2:
			tyep2();
			break;
		case 3:
			tyep3();
			break;
		case 4:
			tyep4();
			break;
		case 5:
			tyep5();
			break;
		case 6:
			tyep6();
			break;
		case 7:
			tyep7();
			break;
		case 8:
			tyep8();
			break;
		}

		Get(check).gameObject.SetActive(isCheck);

		photoset();
	}

	/// <summary>
	/// Example: stage 30 with target 50 gives a rate of 0.6 and the text "30/50", unchecked; stage
	/// 50 gives 1.0 and checked. Like every type method, this one only sets isCheck to true and
	/// never clears it.
	/// </summary>
	void type1() // 스테이지
	{
		int value = GameManager.instance.myInfo.stage; 

		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();

		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep2() // 포인트
	{
		int value = GameManager.instance.myInfo.highstage; 
		
		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
		Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep3() // 콤보
	{
		int value = GameManager.instance.myInfo.highcombo;
		
		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
		Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep4() // 보석
	{
		int value = GameManager.instance.myInfo.totalscore; 
		
		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep5() // 도전
	{
		int value = GameManager.instance.myInfo.totalChallenge; 

		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep6() // 경쟁자
	{
		// The value counted here is the number of entries in ranking_friends, not a myInfo field.
		int value = GameManager.instance.ranking_friends.Count;

		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep7() // 인기멍이
	{
        int value = GameManager.instance.myInfo.friendswithme;

		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	void tyep8() // 돈복멍
	{
		int value = GameManager.instance.myInfo.buycashamount;
		
		float rate = (float)value / (float)scorebgSt;
		Get(gauge).Rate = rate;
		
        Get(score).text = value.ToString() + "/" + scorebgSt;
		Get(score).Commit();
		if(value >= scorebgSt)
			isCheck = true;
	}

	/// <summary>
	/// Each listed idnum maps to the sprite name with the same digits; any other idnum passes an
	/// empty name to GetSpriteIdByName.
	/// </summary>
	void photoset()
	{
		string ch = "";
		switch(idnum)
		{
		case 1: ch = "1"; break;
		case 2: ch = "2"; break;
		case 3: ch = "3"; break;
		case 11: ch = "11"; break;
		case 12: ch = "12"; break;
		case 13: ch = "13"; break;
		case 21: ch = "21"; break;
		case 22: ch = "22"; break;
		case 23: ch = "23"; break;
		case 31: ch = "31"; break;
		case 32: ch = "32"; break;
		case 33: ch = "33"; break;
		case 41: ch = "41"; break;
		case 42: ch = "42"; break;
		case 43: ch = "43"; break;
		case 51: ch = "51"; break;
		case 52: ch = "52"; break;
		case 53: ch = "53"; break;
		case 61: ch = "61"; break;
		case 62: ch = "62"; break;
		case 63: ch = "63"; break;
		case 71: ch = "71"; break;
		case 72: ch = "72"; break;
		case 73: ch = "73"; break;
		}

		Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName(ch);
	}
}

/*
 * Shows one row of a gold ranking: a medal icon or a drawn rank number, the points, the nickname,
 * a photo and a pet icon. Set stores the rank and the ranking entry, loads the profile image on
 * every platform except CHINA, and calls Commit to fill the labels. Start picks the pet icon from
 * the user field, so user has to be assigned before the row starts. photo_ch_Setting is a separate
 * call that picks a built-in portrait for the same user.
 */
using UnityEngine;
using DalleRix;

public class GoldRankingItem : ScriptBase 
{
	int rank;
	
	private GoldRanking goldranking;
	Link<tk2dSprite> petimage 	= new Link<tk2dSprite>("pet");
	public	Photo	photo;
	public	Numbers	rankNum;
	
	Link<tk2dSprite> photo_ch 	= new Link<tk2dSprite>("Photo_ch");
	
	/// <summary>
	/// There is one icon per top rank, and the array's length sets how many ranks get an icon
	/// instead of a number.
	/// </summary>
	public	GameObject[]	rankingIcon;
	
	public	UITextMesh	scoreNumber;
	
	public UITextMesh nameText;
	
	public UserInfo_Simple user;

	// Use this for initialization	
	void Start () {
		
		petsetting();
		GetChilds ();
	}
	
	void GetChilds ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// rank is zero-based: 0 is first place, and Commit draws rank+1 when it shows a number.
	/// </summary>
	internal void Set (int rank, DalleRix.GoldRanking goldranking)
	{
		GetChilds ();
		
		this.rank = rank;
		this.goldranking = goldranking;
		
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
		}
		else
		{
			photo.SetTexture(goldranking.profileimg);
		}

		Commit ();
	}
	
	public void photo_ch_Setting()
	{
		// pictureurl holds a number from "1" to "15" rather than an address, in groups of three,
		// e.g. "5" selects Photo_China_02_02 and "13" selects Photo_China_05_01. Any other value,
		// null included, falls to the default and shows Blank.
		switch(user.pictureurl)
		{
		case "1":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_01_01");
			break;
		case "2":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_01_02");
			break;
		case "3":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_01_03");
			break;
		case "4":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_02_01");
			break;
		case "5":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_02_02");
			break;
		case "6":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_02_03");
			break;
		case "7":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_03_01");
			break;
		case "8":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_03_02");
			break;
		case "9":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_03_03");
			break;
		case "10":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_04_01");
			break;
		case "11":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_04_02");
			break;
		case "12":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_04_03");
			break;
		case "13":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_05_01");
			break;
		case "14":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_05_02");
			break;
		case "15":
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Photo_China_05_03");
			break;
		default:
			this.Get<tk2dSprite>(photo_ch).spriteId = this.Get<tk2dSprite>(photo_ch).GetSpriteIdByName("Blank");
			break;
		}
	}

	
	public void petsetting()
	{		
		// pet_highscore is a two-digit code: the first digit picks one of five pets (0 to 4) and
		// the second the size S, M or L, e.g. "31" gives Icon_Pet04_M. "-1", the single digit "0"
		// and any unknown code all show Blank.
		if(user.pet_highscore != "-1")
		{
			switch(user.pet_highscore)
			{
			case "0":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Blank");
				break;
			case "00":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet01_S");
				break;
			case "01":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet01_M");
				break;
			case "02":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet01_L");
				break;
			case "10":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet02_S");
				break;
			case "11":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet02_M");
				break;
			case "12":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet02_L");
				break;
			case "20":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet03_S");
				break;
			case "21":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet03_M");
				break;
			case "22":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet03_L");
				break;
			case "30":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet04_S");
				break;
			case "31":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet04_M");
				break;
			case "32":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet04_L");
				break;
			case "40":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet05_S");
				break;
			case "41":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet05_M");
				break;
			case "42":
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Icon_Pet05_L");
				break;
			default:
				this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Blank");
				break;
			}		
		}
		else
		{
			this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName("Blank");
		}
	}


	void Commit ()
	{
		// With three icons, say, ranks 0 to 2 light only their own icon and hide the number, while
		// rank 3 hides every icon and shows 4.
		if(rank < this.rankingIcon.Length)
		{
			for(int i = 0; i < this.rankingIcon.Length; i++)
			{
				this.rankingIcon[i].SetActive(i == rank);
			}
			
			rankNum.gameObject.SetActive(false);
		}
		else
		{
			foreach(GameObject goldicon in rankingIcon)
			{
				goldicon.SetActive(false);
			}
			
			rankNum.gameObject.SetActive(true);
			rankNum.SetNumberImmediately(rank+1);
		}

		// Reads goldranking, which Set stores, so Commit runs only after Set.
		scoreNumber.text = this.goldranking.point.ToString();
		scoreNumber.Commit();
		
		nameText.text = this.goldranking.nickname;
		nameText.Commit();
	}
}

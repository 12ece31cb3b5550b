/*
 * Shows one item choice with its price and a checked, unchecked or unavailable state. Start
 * adjusts the layout for the local language, and Init stores the item data and, for item 76, picks
 * the sprite by platform. SetSelected and SetAvailable set the two flags that Invalidate turns
 * into the check, uncheck and no-coin marks. When selected, the cost reads the item price, or "0"
 * when a matching free-event flag in GameManager is set, or, for cash items, while the player's
 * PeriodItem_02 date has not passed. SetSelected reads itemData, so it needs Init first.
 */
using UnityEngine;
using System;
using DalleRix;


public class GameItemBtn : ScriptBase {
	public ItemDB.ItemData itemData;
	Link<Transform> noCoin 	= new Link<Transform> ("NoCoin");
	Link<Transform> uncheck	= new Link<Transform> ("UnCheck");
	/// <summary>
	/// There are two check marks: Invalidate uses the _ch one under the CH language and the plain
	/// one under any other.
	/// </summary>
	Link<Transform> check_ch= new Link<Transform> ("Check/localsettings/Check_ch");
	Link<Transform> check 	= new Link<Transform> ("Check/localsettings/Check");
	Link<UITextMesh> CostCoin 	= new Link<UITextMesh>("Cost/TotalCoin");
	Link<UITextMesh> CostCash 	= new Link<UITextMesh>("Cost/TotalCash");
	Link<UITextMesh>title = new Link<UITextMesh> ("Title");
	Link<Transform> period = new Link<Transform> ("Cost/Period");
	
	Link<tk2dSprite> images = new Link<tk2dSprite>("Sprite");

	/// <summary>
	/// Both flags start true, so until a setter runs, Invalidate shows the check mark and hides the
	/// no-coin and uncheck marks.
	/// </summary>
	bool selected = true;
	bool available = true;
	
	// Use this for initialization
	void Start () {
		if(LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
		{
			this.Show<Transform>(check, true);
			this.Show<Transform>(check_ch, false);
			
			this.Show<UITextMesh>(title, false);
			// Under KR the title is hidden and the sprite is moved down 15 units and scaled to
			// 1.03, e.g. a sprite at y 100 ends at y 85.
			Vector3 cVector3 = this.Get<tk2dSprite>(images).transform.position;
			this.Get<tk2dSprite>(images).transform.position = new Vector3(cVector3.x, cVector3.y-15.0f, cVector3.z);
			this.Get<tk2dSprite>(images).transform.localScale = new Vector3(1.03f,1.03f,1.03f);
		}
		else if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			this.Show<Transform>(check, false);
			this.Show<Transform>(check_ch, true);
			this.Show<UITextMesh>(title, true);
		}
		else
		{
		}
	}
	
	public void Init(ItemDB.ItemData itemData)
	{
		this.itemData = itemData;
		string itemSprite = string.Empty;
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			itemSprite = "ItemS_05_Ch";
		}
		else
		{
			itemSprite = "cash_Item_05";
		}
		
		if(itemData.ItemId == 76)
		{
		    this.Get<tk2dSprite>(images).spriteId = this.Get<tk2dSprite>(images).GetSpriteIdByName(itemSprite);
		}

		Invalidate ();
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetSelected(bool selected)
	{
		this.selected = selected;

		if(selected)
		{
			this.Show<UITextMesh>(title, false);
			
			if(itemData.PriceType == ItemDB.ePriceType.Coin)
			{
				this.Show<UITextMesh>(CostCoin, true);
				this.Show<UITextMesh>(CostCash, false);


				// The first flag makes every coin item free; each other flag frees only its own id
				// from 22 to 31, e.g. item 25 shows "0" when eventitem_04_okC is 1. Since && binds
				// tighter than ||, each nested bracket still tests one id and flag pair.
				if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitemokC == 1
				   || (itemData.ItemId == 22 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_01_okC == 1
				       || (itemData.ItemId == 23 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_02_okC == 1
				           || (itemData.ItemId == 24 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_03_okC == 1
				               || (itemData.ItemId == 25 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_04_okC == 1
				                   || (itemData.ItemId == 26 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_05_okC == 1
				                       || (itemData.ItemId == 27 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_06_okC == 1
				                           || (itemData.ItemId == 28 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_07_okC == 1
				                               || (itemData.ItemId == 29 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_08_okC == 1
				                                   || (itemData.ItemId == 30 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_09_okC == 1
				                                       || (itemData.ItemId == 31 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_10_okC == 1)))))))))))
				{
					this.Get<UITextMesh>(CostCoin).text = "0";
				}
				else
				{
					this.Get<UITextMesh>(CostCoin).text = itemData.Price.ToString();
				}
				
				this.Get<UITextMesh>(CostCoin).Commit();

			}
			else if(itemData.PriceType == ItemDB.ePriceType.Cash)
			{
				this.Show<UITextMesh>(CostCoin, false);
				this.Show<UITextMesh>(CostCash, true);

				bool isPeriod = false;
				if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 != null)
				{
					if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02.Length != 0 )
					{
						// A null or empty PeriodItem_02 leaves isPeriod false. Otherwise the text
						// is parsed with the current culture and compared with UtcNow; a date on
						// or after now hides the cash price and shows the period mark instead.
						DateTime sPeriod = DateTime.Parse(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02);
						if( sPeriod >= DateTime.UtcNow )
						{
							isPeriod = true;
						}
					}
				}

				
				if(isPeriod)
				{
					this.Get<UITextMesh>(CostCash).text = "0";
					this.Show<UITextMesh>(CostCash, false);
					this.Show<Transform>(period, true);
				}
				else
				{
					this.Get<UITextMesh>(CostCash).text = itemData.Price.ToString();
					this.Show<UITextMesh>(CostCash, true);
					this.Show<Transform>(period, false);
				}

				this.Get<UITextMesh>(CostCash).Commit();
			}
		}
		else
		{
			// When unselected, all prices are hidden and the name becomes the title, with each
			// literal backslash-n turned into a line break. Only the CHINA platform forces the
			// title visible here; elsewhere it keeps whatever visibility Start or an earlier call
			// left.
			string singleTxt = itemData.Name.ToString();
			string doubleTxt = singleTxt.Replace("\\n","\n");
			if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
			{
				this.Show<UITextMesh>(title, true);
			}
			
			this.Get<UITextMesh>(title).text = doubleTxt;
			this.Get<UITextMesh>(title).Commit();
			
			this.Show<UITextMesh>(CostCoin, false);
			this.Show<UITextMesh>(CostCash, false);
			this.Show<Transform>(period, false);
		}



		Invalidate ();
	}	
	
	
	/// <summary>
	/// Turning availability off hides both costs, and turning it back on does not show them again
	/// until SetSelected runs.
	/// </summary>
	public	void	SetAvailable	(bool val) {
		available	= val;
		if (!val)
		{
			// 만약 이용 못하면,
			this.Show<UITextMesh>(CostCoin, false);
			this.Show<UITextMesh>(CostCash, false);
		}
		Invalidate ();
		
	}
	
	void	Invalidate	()	{
		
		this.Show	<Transform>	(noCoin,	!available);
		// uncheck shows whenever either flag is false, and the chosen check mark only when both
		// are true, so exactly one of the two is visible.
		this.Show	<Transform>	(uncheck,	!available || !selected);
		if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			this.Show	<Transform>	(check_ch,	available  && selected);
		}
		else
		{
			this.Show	<Transform>	(check,	available  && selected);
		}
	}
	

	
	public	bool	GetSelected	()
	{		
		return	selected;
	}	
	
	public	bool	GetAvailable	()
	{
		return	available;
	}
}

/*
 * One in-game special-item button. Init stores the item data and hides both icons. Enable shows
 * the platform's icon and a use count chosen by the item's FuncItemType. Each accepted press
 * spends one use and passes the item to Board.UseSpItems. When a count reaches zero, or Disable is
 * called, isClicked locks the button against later presses. Enable reads itemData, so Init has to
 * run first.
 */
using UnityEngine;

/* 
 *	Game init special item loading and button processing script
 */

class GameSpItemBtn : ScriptBase
{
	/// <summary>
	/// Lock flag: once true, Bubble_Pressed returns before doing anything. It is set when a use
	/// count hits zero or by Disable.
	/// </summary>
	bool isClicked = false;
	Link<Transform> Icon = new Link<Transform>( "Icon" );
	Link<Transform> Icon_Ch = new Link<Transform>( "Icon_Ch" );
	Link<UITextMesh> useCount = new Link<UITextMesh>("UseCount");
	public DalleRix.ItemDB.ItemData itemData;
	
	/// <summary>
	/// Starting uses per FuncItemType are Bomb 2, RemoveGhost 2, StopTime 1, Angel 1 and RemoveMob
	/// 2. Each counter belongs to this button instance.
	/// </summary>
	int spitem_01_count =2;
	int spitem_02_count =2;
	int spitem_03_count =1;
	int spitem_04_count =1;
	int spitem_05_count =2;

	public void Init( DalleRix.ItemDB.ItemData itemData )
	{
		this.itemData = itemData;
		Show<Transform>( Icon, false );
		Show<Transform>( Icon_Ch, false );
		
	}
	
	/// <summary>
	/// Enable writes the counter's current value, so calling it after some presses shows the uses
	/// left, not the starting number.
	/// </summary>
	public void Enable()
	{
		Show<UITextMesh>( useCount, true );
		if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
		{
			Show<Transform>( Icon_Ch, true );
		}
		else
			Show<Transform>( Icon, true );
		if( itemData.FuncItemType == DalleRix.FuncItemType.Bomb )
		{
			Get<UITextMesh>( useCount ).text = spitem_01_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveGhost )
		{
			Get<UITextMesh>( useCount ).text = spitem_02_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.StopTime )
		{
			Get<UITextMesh>( useCount ).text = spitem_03_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.Angel )
		{
			Get<UITextMesh>( useCount ).text = spitem_04_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveMob )
		{
			Get<UITextMesh>( useCount ).text = spitem_05_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
		}
		
	}
	public void Disable() 
	{
		isClicked = true;
		Show<UITextMesh>( useCount, false );
	}

	//아이템 버튼 누를때 처리 함수
	void Bubble_Pressed()
	{	
		// Presses are ignored while the board is not playing and after the button is locked.
		if( !Board.instance.IsPlaying() )
			return ;

		if( isClicked )
		{
			return;
		}
		

		// The use effect is spawned before the type check, so it appears for any FuncItemType,
		// including types with no counter below.
		GameObject prefab = Factory.Create( "Effect/Eff_Items_Use", gameObject.transform, Vector3.zero, Quaternion.identity, Vector3.one, true );
		
		//상자 소환
		if( itemData.FuncItemType == DalleRix.FuncItemType.Bomb )
		{
			//Sound  "꺄울"
			Sounds.instance.Play("Eff_Text_Attack");
			
			// Example: a Bomb button starts at 2. The first press shows 1. The second shows 0,
			// hides the label and both icons, and locks the button. A third press returns early.
			spitem_01_count--;
			Get<UITextMesh>( useCount ).text = spitem_01_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
			
			if( spitem_01_count == 0 )
			{
				Show<UITextMesh>( useCount, false );
				Show<Transform>( Icon, false );
				Show<Transform>( Icon_Ch, false );
				isClicked = true;
				
			}
			
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveGhost )
		{
			//Sound  "얍"
			Sounds.instance.Play("Eff_Text_Eyap");
			
			spitem_02_count--;
			Get<UITextMesh>( useCount ).text = spitem_02_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
			
			if( spitem_02_count == 0 )
			{
				Show<UITextMesh>( useCount, false );
				Show<Transform>( Icon, false );
				Show<Transform>( Icon_Ch, false );
				isClicked = true;
			}			
		
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.StopTime )
		{
			//Sound "얍"
			Sounds.instance.Play("Eff_Text_Eyap");
			
			spitem_03_count--;
			Get<UITextMesh>( useCount ).text = spitem_03_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
			
			if( spitem_03_count == 0 )
			{
				Show<UITextMesh>( useCount, false );
				Show<Transform>( Icon, false );
				Show<Transform>( Icon_Ch, false );
				isClicked = true;
			}
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.Angel )
		{
			//Sound  "어쿠"
			Sounds.instance.Play("Eff_Text_Attackrecieve");
			
			spitem_04_count--;
			Get<UITextMesh>( useCount ).text = spitem_04_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
			
			if( spitem_04_count == 0 )
			{
				Show<UITextMesh>( useCount, false );
				Show<Transform>( Icon, false );
				Show<Transform>( Icon_Ch, false );
				isClicked = true;
				
			}
			
			
			
		}
		else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveMob )
		{
			//Sound  "꺄울"
			Sounds.instance.Play("Eff_Text_Attack");
			
			spitem_05_count--;
			Get<UITextMesh>( useCount ).text = spitem_05_count.ToString();
			Get<UITextMesh>( useCount ).Commit();
			
			if( spitem_05_count == 0 )
			{
				Show<UITextMesh>( useCount, false );
				Show<Transform>( Icon, false );
				Show<Transform>( Icon_Ch, false );
				isClicked = true;
			}
			
			
		}
		
		// Reached on each accepted press, including the one that empties a counter. A type outside
		// the five branches reaches it every time, with no count limiting it.
		Board.instance.UseSpItems(itemData, gameObject.transform);
		
		
	}
	
}

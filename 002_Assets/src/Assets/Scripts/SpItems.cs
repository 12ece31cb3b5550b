/*
 * On Awake, binds the five special-item buttons under Btns to item ids 72 to 76 in order, so
 * ItemS_01 gets 72. A missing item or button is logged.
 */
using UnityEngine;

using DalleRix;

public class SpItems : ScriptBase
{
	Link<GameSpItemBtn>[] selectedSpItems = new Link<GameSpItemBtn>[]
	{
		new Link<GameSpItemBtn>( "Btns/ItemS_01" ),
		new Link<GameSpItemBtn>( "Btns/ItemS_02" ),
		new Link<GameSpItemBtn>( "Btns/ItemS_03" ),
		new Link<GameSpItemBtn>( "Btns/ItemS_04" ),
		new Link<GameSpItemBtn>( "Btns/ItemS_05" ),
	};


	void Awake()
	{
		InitGameSpItems();
	}
	
	private void InitGameSpItems()
	{
		for( int i = 0 ; i < selectedSpItems.Length ; ++i )
		{
			int itemId = 72 + i;
			DalleRix.ItemDB.ItemData itemData = ItemTable.GetItemData( itemId );
			if( itemData == null )
				Debug.Log( "What : " + itemId );

			GameSpItemBtn script = Get<GameSpItemBtn>( selectedSpItems[i] );

			if( script == null )
				Debug.Log( "btn : null" );
			script.Init( itemData );
		}
	}
	
}

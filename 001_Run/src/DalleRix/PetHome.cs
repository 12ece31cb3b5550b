/*
 * Keeps a player's pet home state in two forms: four comma-separated index strings read by Parse,
 * and integer lists that analysisData builds from them. Call analysisData after Parse or after
 * setting the string properties. The lookup methods read only the lists, and until then these are
 * empty and the current home is 0. getCurHomeEquipItems uses ItemDB to pick out the equipped items
 * that belong to the current home.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class PetHome : IJsonObject, IPetHomeInfo
	{
		private string _curhomeindex;
		public  string curhomeindex { get	{ return _curhomeindex;	}	set	{  _curhomeindex = value; }}

		private string _havehomeindexs;
		public  string havehomeindexs { get	{ return _havehomeindexs;	}	set	{  _havehomeindexs = value; }}

		private string _equiphomeitems;
		public  string equiphomeitems { get	{ return _equiphomeitems;	}	set	{  _equiphomeitems = value; }}

		private string _havehomeitems;
		public  string havehomeitems { get	{ return _havehomeitems;	}	set	{  _havehomeitems = value; }}

		private int curHomeIndex;
		private List<int> haveHomes = new List<int>();
		private List<int> equipItems = new List<int>();
		private List<int> haveItems = new List<int>();

		public virtual void Parse(Hashtable table)
		{
			curhomeindex = JsonHelper.ReadString(table, "curhomeindex");
			havehomeindexs = JsonHelper.ReadString(table, "havehomeindexs");
			equiphomeitems = JsonHelper.ReadString(table, "equiphomeitems");
			havehomeitems = JsonHelper.ReadString(table, "havehomeitems");
		}

		public void analysisData()
		{
			List<int> cur = ToIndexList(curhomeindex);
			// An empty or unparsable string gives home 0, and when the string holds several
			// indexes only the first one counts.
			curHomeIndex = cur.Count > 0 ? cur[0] : 0;
			haveHomes = ToIndexList(havehomeindexs);
			equipItems = ToIndexList(equiphomeitems);
			haveItems = ToIndexList(havehomeitems);
		}

		public int getCurHomeIndex()
		{
			return curHomeIndex;
		}

		public List<int> getCurHomeEquipItems()
		{
			ItemDB.ItemData home = ItemDB.GetItemData(curHomeIndex);
			// homeNumber is the current home's 1-based position among the pethome items, so the
			// second one gives 2 and the prefix "pethome02_". A home that GetItemData doesn't
			// find, or that is not in that list, gives 0.
			int homeNumber = home == null ? 0 : ItemDB.GetItemDatas(ItemDB.eItemType.pethome).IndexOf(home) + 1;
			string slotPrefix = string.Format("pethome{0:00}_", homeNumber);

			return equipItems.FindAll(itemId =>
			{
				ItemDB.ItemData item = ItemDB.GetItemData(itemId);
				return item != null && item.ItemType.ToString().StartsWith(slotPrefix);
			});
		}

		public List<int> getEquipHomeItemsTotal()
		{
			// Returns the internal list itself, so any change the caller makes to it changes this
			// object's state.
			return equipItems;
		}

		public bool hasPetHome(int itemId)
		{
			return haveHomes.Contains(itemId);
		}

		public bool hasHomeItem(int itemId)
		{
			return haveItems.Contains(itemId);
		}

		static List<int> ToIndexList(string text)
		{
			List<int> list = new List<int>();
			if (string.IsNullOrEmpty(text))
				return list;

			// Each token is trimmed and any token that doesn't parse is skipped, so "3, 5,x" gives
			// [3, 5].
			foreach (string token in text.Split(','))
			{
				int index;
				if (int.TryParse(token.Trim(), out index))
					list.Add(index);
			}
			return list;
		}
	}
}

/*
 * Holds a pet reply: the pet's PetInfo, a mission string and a coin count, filled by DoParse from
 * the matching keys.
 */
using System.Collections;

namespace DalleRix
{
	public class PetResponse : Response 
	{
		private PetInfo _petInfo;
		public PetInfo petInfo	
		{
			get { return _petInfo;	}
			set { _petInfo = value; }
		}
		
		private string _mission;
		public string mission	
		{
			get { return _mission;	}
			set { _mission = value; }
		}
		
		private int _coin;
		public int coin
		{
			get { return _coin; }
			set { _coin = value; }
		}

		public override void DoParse(Hashtable table)
		{
			// petInfo is read as a nested object, unlike the two scalars that follow.
			petInfo = JsonHelper.ReadObject<PetInfo>(table, "petInfo");
			mission = JsonHelper.ReadString(table, "mission");
			coin = JsonHelper.ReadInt(table, "coin");
		}
	}
}

/*
 * Holds the reply after a game: the player's UserInfo, rank, coupon, level-up flag, nam, a pet
 * experience value, PetInfo, and message and challenge lists. DoParse fills every field from the
 * parsed table through JsonHelper, one key per property.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class GameResultResponse : Response 
	{
		private UserInfo _myInfo;
		public UserInfo myInfo	
		{
			get { return _myInfo;	}
			set { _myInfo = value; }
		}
		
		private int _rank;
		public int rank	
		{
			get { return _rank;	}
			set { _rank = value; }
		}
		
		private int _coupon;
		public int coupon	
		{
			get { return _coupon;	}
			set { _coupon = value; }
		}
		
		private bool _levelup;
		public bool levelup	
		{
			get { return _levelup;	}
			set { _levelup = value; }
		}
		
		private int _nam;
		public int nam	
		{
			get { return _nam;	}
			set { _nam = value; }
		}
		
		/// <summary>
		/// The field is _petExpNum, but the property and its table key are both petexpnum in lower
		/// case.
		/// </summary>
		private float _petExpNum;
		public float petexpnum	
		{
			get { return _petExpNum;	}
			set { _petExpNum = value; }
		}
		
		private PetInfo _petInfo;
		public PetInfo petInfo	
		{
			get { return _petInfo;	}
			set { _petInfo = value; }
		}
		
		private List<MessageInfo> _messageList;
		public List<MessageInfo> messageList
		{
			get { return _messageList;	}
			set { _messageList = value; }
		}
		
		private List<ChallangeInfo> _challangeList;
		public List<ChallangeInfo> challangeList
		{
			get { return _challangeList;	}
			set { _challangeList = value; }
		}

		/// <summary>
		/// Reads nine keys in declaration order; myInfo and petInfo become nested objects, the two
		/// lists become typed lists, and the rest are scalars.
		/// </summary>
		public override void DoParse(Hashtable table)
		{
			myInfo = JsonHelper.ReadObject<UserInfo>(table, "myInfo");
			rank = JsonHelper.ReadInt(table, "rank");
			coupon = JsonHelper.ReadInt(table, "coupon");
			levelup = JsonHelper.ReadBool(table, "levelup");
			nam = JsonHelper.ReadInt(table, "nam");
			petexpnum = JsonHelper.ReadFloat(table, "petexpnum");
			petInfo = JsonHelper.ReadObject<PetInfo>(table, "petInfo");
			messageList = JsonHelper.ReadList<MessageInfo>(table, "messageList");
			challangeList = JsonHelper.ReadList<ChallangeInfo>(table, "challangeList");
		
		}
	}
}

/*
 * Holds a user list reply: the player's full UserInfo and a list of friends as UserInfo_Simple
 * entries, both filled by DoParse from the myInfo and friends keys.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class UserListResponse : Response 
	{
		private UserInfo _myInfo;
		public UserInfo myInfo	
		{
			get { return _myInfo;	}
			set { _myInfo = value; }
		}
		
		private List<UserInfo_Simple> _friends;
		public List<UserInfo_Simple> friends			
		{
			get { return _friends; }
			set { _friends = value; }
		}
		
		public override void DoParse(Hashtable table)
		{
			myInfo = JsonHelper.ReadObject<UserInfo>(table, "myInfo");
			friends = JsonHelper.ReadList<UserInfo_Simple>(table, "friends");
		}
	}
}

/*
 * Parses two lists of UserInfo_Simple, friendList and rankingList, out of one reply table.
 */
using System.Collections;
using System.Collections.Generic;


namespace DalleRix
{
    public class FriendList : Response
    {
        List<UserInfo_Simple> _friendList;
        List<UserInfo_Simple> _rankingList;

        public List<UserInfo_Simple> friendList
        {
            set { _friendList = value; }
            get { return _friendList; }
        }
        public List<UserInfo_Simple> rankingList
        {
            set { _rankingList = value; }
            get { return _rankingList; }
        }
        /// <summary>
        /// Both lists have the same element type and use the same reader, and only the key string
        /// tells them apart. Swapping the two strings would swap the lists with no error.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            friendList = JsonHelper.ReadList<UserInfo_Simple>(table, "friendList");
            rankingList = JsonHelper.ReadList<UserInfo_Simple>(table, "rankingList");
        }
    }
}

/*
 * Reads a single UserInfo object from the userinfo key of a reply table. userinfo stays null until
 * DoParse runs.
 */
using System.Collections;

namespace DalleRix
{
    public class GetRewardResponse : Response
    {
        UserInfo _userinfo;
        public UserInfo userinfo
        {
            set { _userinfo = value; }
            get { return _userinfo; }
        }
        public override void DoParse(Hashtable table)
        {
            userinfo = JsonHelper.ReadObject<UserInfo>(table, "userinfo");
        }
    }
}

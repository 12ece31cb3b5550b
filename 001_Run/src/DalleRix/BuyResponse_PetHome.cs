/*
 * Same shape as BuyResponse without the PetInfo part: DoParse reads only a UserInfo and a PetHome
 * from the parsed table.
 */
using System.Collections;

namespace DalleRix
{
    public class BuyResponse_PetHome : Response
    {
        UserInfo _userinfo;
        PetHome _pethomeinfo;
        public UserInfo userinfo
        {
            set { _userinfo = value; }
            get { return _userinfo; }
        }
        public PetHome pethomeinfo
        {
            set { _pethomeinfo = value; }
            get { return _pethomeinfo; }
        }

        /// <summary>
        /// The keys are lowercase userinfo and pethomeinfo and must match the JSON exactly.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            userinfo = JsonHelper.ReadObject<UserInfo>(table, "userinfo");
            pethomeinfo = JsonHelper.ReadObject<PetHome>(table, "pethomeinfo");
        }
    }
}

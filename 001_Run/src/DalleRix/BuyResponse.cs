/*
 * Holds a reply's UserInfo, PetInfo and PetHome objects. DoParse fills each one from its own key
 * of the parsed Hashtable through JsonHelper.ReadObject.
 */
using System.Collections;

namespace DalleRix
{
    public class BuyResponse : Response
    {
        UserInfo _userinfo;
        PetInfo _petinfo;
        PetHome _pethomeinfo;
        public UserInfo userinfo
        {
            set { _userinfo = value; }
            get { return _userinfo; }
        }
        public PetInfo petinfo
        {
            set { _petinfo = value; }
            get { return _petinfo; }
        }
        public PetHome pethomeinfo
        {
            set { _pethomeinfo = value; }
            get { return _pethomeinfo; }
        }


        /// <summary>
        /// The three reads do not depend on each other, so their order can change. Each property
        /// stays null until this method runs.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            userinfo = JsonHelper.ReadObject<UserInfo>(table, "userinfo");
            petinfo = JsonHelper.ReadObject<PetInfo>(table, "petinfo");
            pethomeinfo = JsonHelper.ReadObject<PetHome>(table, "pethomeinfo");
        }
    }
}

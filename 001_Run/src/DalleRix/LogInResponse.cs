/*
 * Collects one large reply into typed properties: a UserInfo under myInfo; lists of PetInfo,
 * MessageInfo, ChallangeInfo, PetHome, FamilySimpleInfo and BoardListItem entries; a FamilyInfo; a
 * DailyMissionInfo; a list of strings; and six ints. DoParse reads sixteen keys in one pass and
 * picks the JsonHelper reader by each property's type. The reads do not depend on one another, so
 * their order can change freely. Every key string must still match its JSON field exactly,
 * including case.
 */
using System.Collections;
using System.Collections.Generic;


namespace DalleRix
{
    public class LogInResponse : Response
    {
        /// <summary>
        /// A single object read with ReadObject, not a list. It is null until DoParse runs.
        /// </summary>
        UserInfo _myInfo;
        List<UserInfo_Simple> _friendList;
        List<PetInfo> _petList;
        List<MessageInfo> _messageList;
        List<ChallangeInfo> _challangeList;
        /// <summary>
        /// The field, the property and the key all start with a capital P, unlike the other lists
        /// here. The key must keep that case.
        /// </summary>
        List<PetHome> _PetHomeList;
        int _rank;
        FamilyInfo _familyInfo;
        List<FamilySimpleInfo> _familyList;

        /// <summary>
        /// notices and webviews use the same keys and readers as in CouponResponse.
        /// </summary>
        List<BoardListItem> _notices;
        List<string> _webviews;
        DailyMissionInfo _dailymissioninfo;

        /// <summary>
        /// Five int flags, each read from its own key. The code here only stores the values and
        /// gives them no meaning.
        /// </summary>
        int _viewphoneok;
        int _reportok;
        int _couponok;
        int _couponpageok;


        int _wechatopen;

        public UserInfo myInfo
        {
            set { _myInfo = value; }
            get { return _myInfo; }
        }

        public List<UserInfo_Simple> friendList
        {
            set { _friendList = value; }
            get { return _friendList; }
        }

        public List<PetInfo> petList
        {
            set { _petList = value; }
            get { return _petList; }
        }

        public List<MessageInfo> messageList
        {
            set { _messageList = value; }
            get { return _messageList; }
        }
        public List<ChallangeInfo> challangeList
        {
            set { _challangeList = value; }
            get { return _challangeList; }
        }

        public List<PetHome> PetHomeList
        {
            set { _PetHomeList = value; }
            get { return _PetHomeList; }
        }
        public int rank
        {
            set { _rank = value; }
            get { return _rank; }
        }
        public FamilyInfo familyInfo
        {
            set { _familyInfo = value; }
            get { return _familyInfo; }
        }
        public List<FamilySimpleInfo> familyList
        {
            set { _familyList = value; }
            get { return _familyList; }
        }

        public List<BoardListItem> notices
        {
            set { _notices = value; }
            get { return _notices; }
        }
        public List<string> webviews
        {
            set { _webviews = value; }
            get { return _webviews; }
        }
        public DailyMissionInfo dailymissioninfo
        {
            set { _dailymissioninfo = value; }
            get { return _dailymissioninfo; }
        }
        
        public int viewphoneok
        {
            set { _viewphoneok = value; }
            get { return _viewphoneok; }
        }
        public int reportok
        {
            set { _reportok = value; }
            get { return _reportok; }
        }

        public int couponok
        {
            set { _couponok = value; }
            get { return _couponok; }
        }

        public int couponpageok
        {
            set { _couponpageok = value; }
            get { return _couponpageok; }
        }

        public int wechatopen
        {
            set { _wechatopen = value; }
            get { return _wechatopen; }
        }
        
        /// <summary>
        /// Each line picks its reader by type. ReadObject handles the three single objects,
        /// ReadList handles the six typed lists, ReadStringList handles webviews, and ReadInt
        /// handles rank and the five flags.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            myInfo = JsonHelper.ReadObject<UserInfo>(table, "myInfo");
            petList = JsonHelper.ReadList<PetInfo>(table, "petList");
            messageList = JsonHelper.ReadList<MessageInfo>(table, "messageList");
            challangeList = JsonHelper.ReadList<ChallangeInfo>(table, "challangeList");
            PetHomeList = JsonHelper.ReadList<PetHome>(table, "PetHomeList");
            rank = JsonHelper.ReadInt(table, "rank");
            familyInfo = JsonHelper.ReadObject<FamilyInfo>(table, "familyInfo");
            familyList = JsonHelper.ReadList<FamilySimpleInfo>(table, "familyList");
            notices = JsonHelper.ReadList<BoardListItem>(table, "notices");
            // webviews holds strings, so it uses ReadStringList. In this method, ReadList<T> is
            // used only for lists of objects.
            webviews = JsonHelper.ReadStringList(table, "webviews");
            dailymissioninfo = JsonHelper.ReadObject<DailyMissionInfo>(table, "dailymissioninfo");
            viewphoneok = JsonHelper.ReadInt(table, "viewphoneok");
            reportok = JsonHelper.ReadInt(table, "reportok");
            couponok = JsonHelper.ReadInt(table, "couponok");
            couponpageok = JsonHelper.ReadInt(table, "couponpageok");
            wechatopen = JsonHelper.ReadInt(table, "wechatopen");
        }
    }
}

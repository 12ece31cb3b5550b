/*
 * Defines server responses parsed from a JSON Hashtable. Response.Parse reads the servermsg and
 * url keys that every response shares, then calls DoParse so each subclass reads its own keys
 * through JsonHelper. Missing list or object keys leave those properties null, and missing strings
 * leave them empty.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
    public abstract class Response : IJsonObject
    {
        public bool result { get; set; }
        public string servermsg { get; set; }
        public string url { get; set; }
        /// <summary>
        /// Template method: common fields are read first, then the subclass's DoParse adds its own.
        /// </summary>
        public void Parse(Hashtable table)
        {
            servermsg = JsonHelper.ReadString(table, "servermsg");
            url = JsonHelper.ReadString(table, "url");

            DoParse(table);
        }

        public abstract void DoParse(Hashtable table);
    }

    public class noticerefResponse : Response
    {
        public List<BoardListItem> notices { get; set; }
        public List<string> webviews { get; set; }
        public override void DoParse(Hashtable table)
        {
            // notices holds parsed board entries; webviews holds strings, with non-string elements
            // stored as null.
            notices = JsonHelper.ReadList<BoardListItem>(table, "notices");
            webviews = JsonHelper.ReadStringList(table, "webviews");
        }
    }

    public class reqeustRePetstateResponse : Response
    {
        public List<PetInfo> petList { get; set; }
        public override void DoParse(Hashtable table)
        {
            petList = JsonHelper.ReadList<PetInfo>(table, "petList");
        }
    }

    public class FriendAddResponse : Response
    {
        public List<UserInfo_Simple> friendList { get; set; }
        public string retmsg { get; set; }
        public override void DoParse(Hashtable table)
        {
            // friendList is null when its key is absent, while retmsg becomes an empty string
            // instead.
            friendList = JsonHelper.ReadList<UserInfo_Simple>(table, "friendList");
            retmsg = JsonHelper.ReadString(table, "retmsg");
        }
    }

    public class PhoneInsertResponse : Response
    {
        public string retmsg { get; set; }
        public override void DoParse(Hashtable table)
        {
            retmsg = JsonHelper.ReadString(table, "retmsg");
        }
    }

    public class WeekRankingCheckResponse : Response
    {
        public List<MessageInfo> messageList { get; set; }
        public override void DoParse(Hashtable table)
        {
            // Each element of messageList is built by MessageInfo's own Parse.
            messageList = JsonHelper.ReadList<MessageInfo>(table, "messageList");
        }
    }

    public class RecommendFriendResponse : Response
    {
        public List<UserInfo_Simple> recommendfriendsList { get; set; }
        public override void DoParse(Hashtable table)
        {
            recommendfriendsList = JsonHelper.ReadList<UserInfo_Simple>(table, "recommendfriendsList");
        }
    }
    public class RecommendFriendAddResponse : Response
    {
        public List<UserInfo_Simple> friendList { get; set; }
        public override void DoParse(Hashtable table)
        {
            friendList = JsonHelper.ReadList<UserInfo_Simple>(table, "friendList");
        }
    }

    public class CheckdailymissionResponse : Response
    {
        public DailyMissionInfo dailymissioninfo { get; set; }
        public override void DoParse(Hashtable table)
        {
            // Gets default(DailyMissionInfo) when the dailymissioninfo key is absent.
            dailymissioninfo = JsonHelper.ReadObject<DailyMissionInfo>(table, "dailymissioninfo");
        }
    }
}

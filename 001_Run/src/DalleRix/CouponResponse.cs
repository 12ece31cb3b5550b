/*
 * Carries a reply made of a retmsg string, lists of MessageInfo and BoardListItem entries, and a
 * list of plain strings named webviews. DoParse fills all four from the Hashtable. webviews goes
 * through ReadStringList because its elements are strings, while the two object lists use
 * ReadList<T>.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
    public class CouponResponse : Response
    {
        string _retmsg;
        List<MessageInfo> _messageList;

        List<BoardListItem> _notices;
        List<string> _webviews;

        public string retmsg
        {
            set { _retmsg = value; }
            get { return _retmsg; }
        }

        public List<MessageInfo> messageList
        {
            set { _messageList = value; }
            get { return _messageList; }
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

        /// <summary>
        /// LogInResponse reads notices and webviews with the same keys and readers, so both classes
        /// expect the same layout for those two fields.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            retmsg = JsonHelper.ReadString(table, "retmsg");
            messageList = JsonHelper.ReadList<MessageInfo>(table, "messageList");
            notices = JsonHelper.ReadList<BoardListItem>(table, "notices");
            webviews = JsonHelper.ReadStringList(table, "webviews");
        }

    }
}

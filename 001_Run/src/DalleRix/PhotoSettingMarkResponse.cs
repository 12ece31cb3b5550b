/*
 * Parses two strings, retmsg and photourl, from a reply table. Both stay null until DoParse copies
 * them in through JsonHelper.ReadString.
 */
using System.Collections;

namespace DalleRix
{
    public class PhotoSettingMarkResponse : Response
    {
        string _retmsg;
        string _photourl;

        public string retmsg
        {
            set { _retmsg = value; }
            get { return _retmsg; }
        }

        public string photourl
        {
            set { _photourl = value; }
            get { return _photourl; }
        }

        public override void DoParse(Hashtable table)
        {
            retmsg = JsonHelper.ReadString(table, "retmsg");
            // photourl is kept as raw text, and nothing here checks its form.
            photourl = JsonHelper.ReadString(table, "photourl");
        }
    }
}

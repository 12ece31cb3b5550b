/*
 * Reads only the retmsg string from a reply. PhotoSettingMarkResponse and CouponResponse read the
 * same key with the same reader.
 */
using System.Collections;

namespace DalleRix
{
    public class PhotoUrlResponse : Response
    {
        string _retmsg;

        public string retmsg
        {
            set { _retmsg = value; }
            get { return _retmsg; }
        }
                
        public override void DoParse(Hashtable table)
        {
            retmsg = JsonHelper.ReadString(table, "retmsg");
            
        }

    }
}

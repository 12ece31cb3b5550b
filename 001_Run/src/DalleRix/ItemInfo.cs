/*
 * Holds one owned-item record read from a JSON object: Parse pulls each property from its
 * same-named key through JsonHelper, so a missing key leaves that value 0.
 */
using System.Collections;

namespace DalleRix
{
    public class ItemInfo : IJsonObject
    {
        public long itemuid { get; set; } //아이템 고유번호,
        public long facebookid { get; set; } //유저 아이디,
        public int itemId { get; set; } //아이템 ID,
        public int num { get; set; } //아이템 갯수

        public void Parse(Hashtable table)
        {
            itemuid = JsonHelper.ReadLong(table, "itemuid");
            facebookid = JsonHelper.ReadLong(table, "facebookid");
            itemId = JsonHelper.ReadInt(table, "itemId");
            num = JsonHelper.ReadInt(table, "num");
        }
    }
}

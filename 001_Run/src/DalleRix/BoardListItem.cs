/*
 * Holds one board list entry taken from a JSON-decoded Hashtable. Parse copies the id, title,
 * content and datetime keys into the matching properties through JsonHelper.
 */
using System.Collections;

namespace DalleRix
{
    /// <summary>
    /// 게시판 리스트 요소
    /// </summary>
    public class BoardListItem : IJsonObject
    {
        private long _id;
        private string _title;
        private string _content;
        private long _datetime;

        public long id { get { return _id; } set { _id = value; } }
        public string title { get { return _title; } set { _title = value; } }
        public string content { get { return _content; } set { _content = value; } }
        public long datetime { get { return _datetime; } set { _datetime = value; } }


        public void Parse(Hashtable table)
        {
            id = JsonHelper.ReadLong(table, "id");
            title = JsonHelper.ReadString(table, "title");
            content = JsonHelper.ReadString(table, "content");
            // datetime is read with ReadLong rather than ReadDateTime, so callers get the raw
            // number with no conversion.
            datetime = JsonHelper.ReadLong(table, "datetime");
        }
    }
}

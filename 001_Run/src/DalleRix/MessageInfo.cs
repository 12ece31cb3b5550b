/*
 * Represents one message between users, decoded from a JSON Hashtable by Parse. Sender and
 * receiver are held as long ids, the sender's name and the text as strings, and the type and info
 * codes as ints.
 */
using System.Collections;

namespace DalleRix
{
    public class MessageInfo : IJsonObject
    {
        #region Fields

        private long _msgid;
        private string _fromname;
        private long _from;
        private long _to;
        private int _type;
        private int _info;
        private string _message;

        #endregion

        #region Properties

        public long msgid { get { return _msgid; } set { _msgid = value; } }
        public string fromname { get { return _fromname; } set { _fromname = value; } }
        public long from { get { return _from; } set { _from = value; } }
        public long to { get { return _to; } set { _to = value; } }
        public int type { get { return _type; } set { _type = value; } }
        public int info { get { return _info; } set { _info = value; } }
        public string message { get { return _message; } set { _message = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// The reads are independent of each other, so their order does not matter. Each key must
        /// match the sender's spelling exactly.
        /// </summary>
        public void Parse(Hashtable table)
        {
            msgid = JsonHelper.ReadLong(table, "msgid");
            from = JsonHelper.ReadLong(table, "from");
            fromname = JsonHelper.ReadString(table, "fromname");
            to = JsonHelper.ReadLong(table, "to");
            // type and info are stored as plain ints. Parse does no range check, so any meaning is
            // given by the code that reads them.
            type = JsonHelper.ReadInt(table, "type");
            info = JsonHelper.ReadInt(table, "info");
            message = JsonHelper.ReadString(table, "message");
        }

        #endregion
    }
}

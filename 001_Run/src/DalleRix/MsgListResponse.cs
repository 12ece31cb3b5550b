/*
 * Reads a MessageInfo list from the msgs key into an auto-property, unlike the field-backed
 * properties in the other replies.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
    public class MsgListResponse : Response
    {
        public List<MessageInfo> msgs
        {
            set;get;
        }

        public override void DoParse(Hashtable table)
        {
            msgs = JsonHelper.ReadList<MessageInfo>(table, "msgs");
        }
    }
}

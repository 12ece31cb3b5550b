/*
 * Holds the cash int from a reply. DoParse reads it from the cash key of the parsed Hashtable.
 */
using System.Collections;

namespace DalleRix
{
    public class MoreTimeResponse : Response
    {
        int _cash;
        public int cash
        {
            set { _cash = value; }
            get { return _cash; }
        }

        public override void DoParse(Hashtable table)
        {
            cash = JsonHelper.ReadInt(table, "cash");
        }
    }
}

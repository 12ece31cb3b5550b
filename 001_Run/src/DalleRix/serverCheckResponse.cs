/*
 * Reads the single int returnok from a reply table. It is 0 until DoParse runs, and no value range
 * is enforced here.
 */
using System.Collections;

namespace DalleRix
{
    public class serverCheckResponse : Response
    {
        int _returnok;

        public int returnok
        {
            set { _returnok = value; }
            get { return _returnok; }
        }

        public override void DoParse(Hashtable table)
        {
            returnok = JsonHelper.ReadInt(table, "returnok");
        }

    }
}

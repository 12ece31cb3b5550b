/*
 * Reads two int values, guestok and versionchk, from a reply table into plain field-backed
 * properties.
 */
using System.Collections;

namespace DalleRix
{
    public class ViewGuestResponse : Response
    {
        int _guestok;
        int _versionchk;

        public int guestok
        {
            get
            {
                return _guestok;
            }

            set
            {
                _guestok = value;
            }
        }

        public int versionchk
        {
            get
            {
                return _versionchk;
            }

            set
            {
                _versionchk = value;
            }
        }

        /// <summary>
        /// Both values are stored as sent, with no range check. Each stays 0 until this method
        /// runs.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            guestok = JsonHelper.ReadInt(table, "guestok");
            versionchk = JsonHelper.ReadInt(table, "versionchk");
        }
    }
}

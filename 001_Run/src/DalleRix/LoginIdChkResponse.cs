/*
 * Reads one int, loginchk, from the reply table. The value is stored as received and is 0 before
 * DoParse runs.
 */
using System.Collections;

namespace DalleRix
{
    public class LoginIdChkResponse : Response
    {
        int _loginchk;
        
        public int loginchk
        {
            set { _loginchk = value; }
            get { return _loginchk; }
        }

        public override void DoParse(Hashtable table)
        {
            loginchk = JsonHelper.ReadInt(table, "loginchk");
        }

    }
}

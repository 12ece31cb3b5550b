/*
 * A Response whose DoParse reads no keys, so this reply exposes no fields.
 */
using System.Collections;

namespace DalleRix
{
    public class Account_SendMessageResponse : Response
    {
        public override void DoParse(Hashtable table)
        {
        }
    }
}

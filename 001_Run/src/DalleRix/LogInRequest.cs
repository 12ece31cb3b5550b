/*
 * Plain data holder carrying an id, a password string and a list of friend ids.
 */
using System.Collections.Generic;

namespace DalleRix
{
    public class LogInRequest
    {
        public long id;
        public string pw;
        public List<long> friends;
    }
}

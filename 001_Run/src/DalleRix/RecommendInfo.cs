/*
 * Holds one recommended user, with the id, score and nickname that Parse reads from a JSON-decoded
 * Hashtable through JsonHelper.
 */
using System.Collections;

namespace DalleRix
{
    public class RecommendInfo : IJsonObject
    {
        #region Fields

        private long _userid;
        private int _score;
        private string _nickname;

        #endregion

        #region Properties

        public long userid { get { return _userid; } set { _userid = value; } }
        public int score { get { return _score; } set { _score = value; } }
        public string nickname { get { return _nickname; } set { _nickname = value; } }

        #endregion

        #region Methods

        public void Parse(Hashtable table)
        {
            userid = JsonHelper.ReadLong(table, "userid");
            score = JsonHelper.ReadInt(table, "score");
            nickname = JsonHelper.ReadString(table, "nickname");
        }

        #endregion
    }
}

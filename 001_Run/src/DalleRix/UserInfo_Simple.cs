/*
 * Holds the user profile fields shared with UserInfo, filled from a JSON Hashtable by the virtual
 * Parse, which UserInfo overrides and calls first. GetScore picks which counter a list ranks by,
 * and curWeekNum counts whole weeks since weekBasis.
 */
using System;
using System.Collections;

namespace DalleRix
{
    public class UserInfo_Simple : IJsonObject
    {
        /// <summary>
        /// Whole weeks since weekBasis, cut toward zero. Example: 20 days after the basis gives
        /// 20/7 = 2.857, so 2. Because the cut is toward zero, the seven days just before the basis
        /// also give 0.
        /// </summary>
        public static int curWeekNum { get { return (int)((DateTime.UtcNow - weekBasis).TotalDays / 7); } }
        /// <summary>
        /// A fixed UTC instant that week numbers start from. curWeekNum reads it on each call, so
        /// field order does not matter.
        /// </summary>
        public static readonly DateTime weekBasis = new DateTime(2013, 3, 17, 16, 0, 0, DateTimeKind.Utc);

        #region Fields

        private long _userid;
        private string _nickname;
        private string _phone;
        private string _facebookid;
        private string _pictureurl;
        private string _kakaoid;

        private int _oh;
        private int _coupon;
        private int _score;
        private int _lastweekScore = 0;

        private int _pet;
        private float _petexp;
        private string _pet_highscore;
        private bool _allowmsg;
        private int _photomark;

        #endregion

        #region Properties

        public long userid { get { return _userid; } set { _userid = value; } }
        public string nickname { get { return _nickname; } set { _nickname = value; } }
        public string phone { get { return _phone; } set { _phone = value; } }
        public string facebookid { get { return _facebookid; } set { _facebookid = value; } }
        public string pictureurl { get { return _pictureurl; } set { _pictureurl = value; } }
        public string kakaoid { get { return _kakaoid; } set { _kakaoid = value; } }

        public int oh { get { return _oh; } set { _oh = value; } }
        public int coupon { get { return _coupon; } set { _coupon = value; } }
        public int score { get { return _score; } set { _score = value; } }
        public int lastweekScore { get { return _lastweekScore; } set { _lastweekScore = value; } }

        public int pet { get { return _pet; } set { _pet = value; } }
        public float petexp { get { return _petexp; } set { _petexp = value; } }
        public string pet_highscore { get { return _pet_highscore; } set { _pet_highscore = value; } }
        public bool allowmsg { get { return _allowmsg; } set { _allowmsg = value; } }
        public int photomark { get { return _photomark; } set { _photomark = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// Virtual so that UserInfo can add its own fields after calling this first. The keys must
        /// match the sender's names exactly.
        /// </summary>
        public virtual void Parse(Hashtable table)
        {
            userid = JsonHelper.ReadLong(table, "userid");
            nickname = JsonHelper.ReadString(table, "nickname");
            facebookid = JsonHelper.ReadString(table, "facebookid");
            phone = JsonHelper.ReadString(table, "phone");
            pictureurl = JsonHelper.ReadString(table, "pictureurl");
            kakaoid = JsonHelper.ReadString(table, "kakaoid");

            oh = JsonHelper.ReadInt(table, "oh");
            coupon = JsonHelper.ReadInt(table, "coupon");
            score = JsonHelper.ReadInt(table, "score");
            lastweekScore = JsonHelper.ReadInt(table, "lastweekScore");

            pet = JsonHelper.ReadInt(table, "pet");
            petexp = JsonHelper.ReadFloat(table, "petexp");
            pet_highscore = JsonHelper.ReadString(table, "pet_highscore");
            allowmsg = JsonHelper.ReadBool(table, "allowmsg");
            photomark = JsonHelper.ReadInt(table, "photomark");
        }

        /// <summary>
        /// Returns oh for ListType.oh and coupon for ListType.coupon. Every other ListType falls
        /// through to score.
        /// </summary>
        public int GetScore(ListType listtype) 
        {
            if (listtype == ListType.oh) return oh;
            else if (listtype == ListType.coupon) return coupon;
            else return score;
        }

        #endregion
    }
}

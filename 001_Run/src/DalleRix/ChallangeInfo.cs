/*
 * Carries one challenge record between a challenger and an accepter. Parse fills it from a
 * JSON-decoded Hashtable, reading each key through JsonHelper into the matching property: user ids
 * as longs, scores and view flags as ints, and the creation time as a DateTime.
 */
using System;
using System.Collections;

namespace DalleRix
{
    public class ChallangeInfo : IJsonObject
    {
        #region Fields

        private long _id;
        private long _challangeruserid;
        private long _accepteruserid;
        /// <summary>
        /// Each side's score is kept separately, so the two can be compared or shown one by one.
        /// </summary>
        private int _challangerscore;
        private int _accepterscore;
        private int _challangerviewok;
        private int _accpterreviewok;
        private DateTime _createdatetime;

        #endregion

        #region Properties

        public long id { get { return _id; } set { _id = value; } }
        public long challangeruserid { get { return _challangeruserid; } set { _challangeruserid = value; } }
        public long accepteruserid { get { return _accepteruserid; } set { _accepteruserid = value; } }
        public int challangerscore { get { return _challangerscore; } set { _challangerscore = value; } }
        public int accepterscore { get { return _accepterscore; } set { _accepterscore = value; } }
        public int challangerviewok { get { return _challangerviewok; } set { _challangerviewok = value; } }
        public int accpterreviewok { get { return _accpterreviewok; } set { _accpterreviewok = value; } }
        public DateTime createdatetime { get { return _createdatetime; } set { _createdatetime = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// Keys are looked up by exact string, so every key here, spelling included, must match
        /// what the sender writes. Renaming a property does not change the key it is read from.
        /// </summary>
        public void Parse(Hashtable table)
        {
            id = JsonHelper.ReadLong(table, "id");
            challangeruserid = JsonHelper.ReadLong(table, "challangeruserid");
            accepteruserid = JsonHelper.ReadLong(table, "accepteruserid");
            challangerscore = JsonHelper.ReadInt(table, "challangerscore");
            accepterscore = JsonHelper.ReadInt(table, "accepterscore");
            challangerviewok = JsonHelper.ReadInt(table, "challangerviewok");
            accpterreviewok = JsonHelper.ReadInt(table, "accpterreviewok");
            // Unlike the long datetime in BoardListItem, this value is turned into a DateTime by
            // ReadDateTime.
            createdatetime = JsonHelper.ReadDateTime(table, "createdatetime");
        }

        #endregion
    }
}

/*
 * Extends the shared user profile with the player's full account state, which Parse fills from a
 * JSON Hashtable after the base fields are read. Lives come back over time: each life accessor
 * first runs Respawn, which adds one life for every LifeRespawnDelay minutes since lifetime and
 * moves lifetime forward by the time it used. ReduceLife restarts that clock when life first drops
 * below maxlife. Owned pets are a bitmask tested by HasPet, and the three upgrade fields are
 * reached by slot number through GetUpgrade and SetUpgrade.
 */
using System;
using System.Collections;

namespace DalleRix
{
    public class UserInfo : UserInfo_Simple, IPetOwner, IGamePointOwner
    {
        //user stat
        public static int LifeRespawnDelay = 15; // unit - minutes
        /// <summary>
        /// A fixed user id kept as a public static. No method in this class reads it.
        /// </summary>
        public static readonly long GuestId = 999999999999999;

        #region Fields

        private string _devicetoken;
        private int _sessionid;
        private int _coin;
        private int _cash;

        private int _life;
        /// <summary>
        /// Start of the current respawn interval, stored as DateTime.ToBinary of a UTC time.
        /// Respawn reads it back with FromBinary.
        /// </summary>
        private long _lifetime;
        private int _maxlife;

        private int _totalscore;
        private int _stage;
        /// <summary>
        /// Bitmask of owned pets: bit n set means pet n is owned, as tested by HasPet.
        /// </summary>
        private int _ownedpets;

        private int _level;
        private int _exp;

        /// <summary>
        /// Upgrade levels for slots 0, 1 and 2, also reachable by index through GetUpgrade and
        /// SetUpgrade.
        /// </summary>
        private int _upgrade0;
        private int _upgrade1;
        private int _upgrade2;

        private long _familyid;

        private int _weekScore;

        private DateTime _lastLoginTime;

        private int _weekrankingCheck;

        private int _dayCount;

        private int _blockuser;

        private int _invitecount;

        private string _PeriodItem_01;
        private string _PeriodItem_02;
        private string _PeriodItem_03;
        private string _PeriodItem_04;
        private string _PeriodItem_05;

        private int _highstage;
        private int _highcombo;
        private int _highstage1fail;
        private int _highscore1fail;

        private int _totalChallenge;
        private int _friendswithme;

        private int _buycashamount;

        private string _mission;

        #endregion

        #region Properties

        public string devicetoken { get { return _devicetoken; } set { _devicetoken = value; } }
        public int sessionid { get { return _sessionid; } set { _sessionid = value; } }
        public int coin { get { return _coin; } set { _coin = value; } }
        public int cash { get { return _cash; } set { _cash = value; } }

        public int life { get { return _life; } set { _life = value; } }
        public long lifetime { get { return _lifetime; } set { _lifetime = value; } }
        public int maxlife { get { return _maxlife; } set { _maxlife = value; } }

        public int totalscore { get { return _totalscore; } set { _totalscore = value; } }
        public int stage { get { return _stage; } set { _stage = value; } }
        public int ownedpets { get { return _ownedpets; } set { _ownedpets = value; } }

        public int level { get { return _level; } set { _level = value; } }
        public int exp { get { return _exp; } set { _exp = value; } }
        public int upgrade0 { get { return _upgrade0; } set { _upgrade0 = value; } }
        public int upgrade1 { get { return _upgrade1; } set { _upgrade1 = value; } }
        public int upgrade2 { get { return _upgrade2; } set { _upgrade2 = value; } }

        public long familyid { get { return _familyid; } set { _familyid = value; } }

        public int weekScore { get { return _weekScore; } set { _weekScore = value; } }

        public DateTime lastLoginTime { get { return _lastLoginTime; } set { _lastLoginTime = value; } }

        public int weekrankingCheck { get { return _weekrankingCheck; } set { _weekrankingCheck = value; } }

        public int dayCount { get { return _dayCount; } set { _dayCount = value; } }

        public int blockuser { get { return _blockuser; } set { _blockuser = value; } }

        public int invitecount { get { return _invitecount; } set { _invitecount = value; } }

        public string PeriodItem_01 { get { return _PeriodItem_01; } set { _PeriodItem_01 = value; } }
        public string PeriodItem_02 { get { return _PeriodItem_02; } set { _PeriodItem_02 = value; } }
        public string PeriodItem_03 { get { return _PeriodItem_03; } set { _PeriodItem_03 = value; } }
        public string PeriodItem_04 { get { return _PeriodItem_04; } set { _PeriodItem_04 = value; } }
        public string PeriodItem_05 { get { return _PeriodItem_05; } set { _PeriodItem_05 = value; } }

        public int highstage { get { return _highstage; } set { _highstage = value; } }
        public int highcombo { get { return _highcombo; } set { _highcombo = value; } }
        public int highstage1fail { get { return _highstage1fail; } set { _highstage1fail = value; } }
        public int highscore1fail { get { return _highscore1fail; } set { _highscore1fail = value; } }

        public int totalChallenge { get { return _totalChallenge; } set { _totalChallenge = value; } }
        public int friendswithme { get { return _friendswithme; } set { _friendswithme = value; } }

        public int buycashamount { get { return _buycashamount; } set { _buycashamount = value; } }
        /// <summary>
        /// Worked out from exp through LevelTable on every read. It is neither stored nor parsed.
        /// </summary>
        public float expRate
        {
            get { return LevelTable.GetExpRate(exp); }
        }

        public string mission { get { return _mission; } set { _mission = value; } }

        #endregion

        /// <summary>
        /// The base fields are read first, then the fields of this class. All keys must match
        /// exactly, for example lastlogintime is lowercase although the property is not.
        /// </summary>
        public override void Parse(Hashtable table)
        {
            base.Parse(table);

            devicetoken = JsonHelper.ReadString(table, "devicetoken");
            sessionid = JsonHelper.ReadInt(table, "sessionid");
            coin = JsonHelper.ReadInt(table, "coin");
            cash = JsonHelper.ReadInt(table, "cash");

            life = JsonHelper.ReadInt(table, "life");
            lifetime = JsonHelper.ReadLong(table, "lifetime");
            maxlife = JsonHelper.ReadInt(table, "maxlife");

            level = JsonHelper.ReadInt(table, "level");
            exp = JsonHelper.ReadInt(table, "exp");

            totalscore = JsonHelper.ReadInt(table, "totalscore");
            stage = JsonHelper.ReadInt(table, "stage");

            upgrade0 = JsonHelper.ReadInt(table, "upgrade0");
            upgrade1 = JsonHelper.ReadInt(table, "upgrade1");
            upgrade2 = JsonHelper.ReadInt(table, "upgrade2");

            ownedpets = JsonHelper.ReadInt(table, "ownedpets");
            // The base Parse also reads the pet key, so this sets the same inherited property
            // again from the same key.
            pet = JsonHelper.ReadInt(table, "pet");

            familyid = JsonHelper.ReadLong(table, "familyid");

            weekScore = JsonHelper.ReadInt(table, "weekScore");
            lastLoginTime = JsonHelper.ReadDateTime(table, "lastlogintime");

            weekrankingCheck = JsonHelper.ReadInt(table, "weekrankingCheck");

            dayCount = JsonHelper.ReadInt(table, "dayCount");

            blockuser = JsonHelper.ReadInt(table, "blockuser");

            invitecount = JsonHelper.ReadInt(table, "invitecount");

            PeriodItem_01 = JsonHelper.ReadString(table, "PeriodItem_01");
            PeriodItem_02 = JsonHelper.ReadString(table, "PeriodItem_02");
            PeriodItem_03 = JsonHelper.ReadString(table, "PeriodItem_03");
            PeriodItem_04 = JsonHelper.ReadString(table, "PeriodItem_04");
            PeriodItem_05 = JsonHelper.ReadString(table, "PeriodItem_05");

            highstage = JsonHelper.ReadInt(table, "highstage");
            highcombo = JsonHelper.ReadInt(table, "highcombo");
            highstage1fail = JsonHelper.ReadInt(table, "highstage1fail");
            highscore1fail = JsonHelper.ReadInt(table, "highscore1fail");

            totalChallenge = JsonHelper.ReadInt(table, "totalChallenge");
            friendswithme = JsonHelper.ReadInt(table, "friendswithme");

            buycashamount = JsonHelper.ReadInt(table, "buycashamount");

            mission = JsonHelper.ReadString(table, "mission");
        }

        #region Life

        /// <summary>
        /// Returns the stored count without running Respawn, so lives that came back since lifetime
        /// are not included yet.
        /// </summary>
        public int GetRawLife() { return life; }

        /// <summary>
        /// Respawn runs first, so the result includes every life that has come back up to now.
        /// </summary>
        public int GetLife() { Respawn(); return life; }

        /// <summary>
        /// After Respawn the value is added with no cap, so life can go above maxlife. While it is
        /// at or above maxlife, Respawn adds nothing.
        /// </summary>
        public void AddLife(int val) { Respawn(); life += val; }

        /// <summary>
        /// Respawn must run before the check, so the full-to-not-full test sees the current count.
        /// Nothing here stops life from going below zero.
        /// </summary>
        public void ReduceLife(int val)
        {
            Respawn();

            // Respawn ignores lifetime while life is full, so the old value is stale. It is reset
            // to now only when a full counter drops below max. Example: maxlife 5, life 5, val 1
            // gives lifetime = now and life 4, and a life returns 15 minutes later. At life 3 the
            // running clock is kept.
            if (life >= maxlife && life-val < maxlife)
            {
                lifetime = DateTime.UtcNow.ToBinary();
            }

            life -= val;
        }

        public void SetLife(int val) { Respawn(); life = val; }

        /// <summary>
        /// Example with maxlife 5, life 2, delay 15 and lifetime 40 minutes ago: count is
        /// (int)(40/15) = 2, life becomes 4, and lifetime moves 30 minutes forward, so the 10 extra
        /// minutes count toward the next life. At 100 minutes the count of 6 is capped to 3 and
        /// life becomes 5. A lifetime in the future gives a count of zero or less, so nothing
        /// changes.
        /// </summary>
        private void Respawn()
        {
            if (life >= maxlife) return;

            DateTime lifeDateTime = DateTime.FromBinary(lifetime);
            int respawnCount = (int)((DateTime.UtcNow - lifeDateTime).TotalMinutes / LifeRespawnDelay);

            if (respawnCount + life > maxlife) respawnCount = maxlife - life;

            if (respawnCount > 0)
            {
                life += respawnCount;
                // Moving lifetime forward by whole intervals, instead of setting it to now, keeps
                // the partial interval that has already passed.
                lifetime = lifeDateTime.AddMinutes(LifeRespawnDelay * respawnCount).ToBinary();
            }
        }
        #endregion

        /// <summary>
        /// Replaces the inherited score outright. No comparison with the current value is made
        /// here.
        /// </summary>
        internal void UpdateHighScore(int newscore) { score = newscore; }

        #region Pet

        public bool HasPet(int pet)
        {
            // The shift binds tighter than the and. Example: pet 3 gives mask 8, and ownedpets 10
            // (binary 1010) gives 10 & 8 = 8, which is more than 0, so the result is true.
            return (ownedpets & 1 << pet) > 0;
        }
        #endregion

        #region Upgrade
        /// <summary>
        /// Slots outside 0 to 2 return -1, which callers can tell apart from a real level.
        /// </summary>
        public int GetUpgrade(int slot)
        {
            switch (slot)
            {
                case 0: return upgrade0;
                case 1: return upgrade1;
                case 2: return upgrade2;
                default: return -1;
            }
        }

        /// <summary>
        /// A slot outside 0 to 2 matches no case and is ignored without error.
        /// </summary>
        public void SetUpgrade(int slot, int level)
        {
            switch (slot)
            {
                case 0: upgrade0 = level; break;
                case 1: upgrade1 = level; break;
                case 2: upgrade2 = level; break;
            }
        }
        #endregion
    }
}

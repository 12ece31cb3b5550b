/*
 * Turns a reply into three int counters, a long lifetime, a PetInfo and one bool. DoParse sets all
 * of them together from the parsed Hashtable.
 */
using System.Collections;

namespace DalleRix
{
    public class StartGameResponse : Response
    {
        int _coin;
        int _cash;
        int _life;
        /// <summary>
        /// lifetime is the only long here and is read with ReadLong, so values beyond the int range
        /// fit.
        /// </summary>
        long _lifetime;
        PetInfo _petinfo;

        bool _hasPeriodItem_05;

        public int coin
        {
            set { _coin = value; }
            get { return _coin; }
        }
        public int cash
        {
            set { _cash = value; }
            get { return _cash; }
        }
        public int life
        {
            set { _life = value; }
            get { return _life; }
        }
        public long lifetime
        {
            set { _lifetime = value; }
            get { return _lifetime; }
        }
        public PetInfo petInfo
        {
            set { _petinfo = value; }
            get { return _petinfo; }
        }

        public bool hasPeriodItem_05
        {
            set { _hasPeriodItem_05 = value; }
            get { return _hasPeriodItem_05; }
        }
        public override void DoParse(Hashtable table)
        {
            coin = JsonHelper.ReadInt(table, "coin");
            cash = JsonHelper.ReadInt(table, "cash");
            life = JsonHelper.ReadInt(table, "life");
            lifetime = JsonHelper.ReadLong(table, "lifetime");
            // This key is petInfo with a capital I, while BuyResponse reads petinfo in lowercase.
            // Each string must match the JSON of its own reply.
            petInfo = JsonHelper.ReadObject<PetInfo>(table, "petInfo");

            hasPeriodItem_05 = JsonHelper.ReadBool(table, "hasPeriodItem_05");
        }
    }
}

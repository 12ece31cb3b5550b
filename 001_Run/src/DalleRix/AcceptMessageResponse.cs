/*
 * Turns one server reply, given as a parsed Hashtable, into typed properties: four int counters, a
 * list of PetInfo entries, a bool and one PetHome. DoParse overrides the Response hook and copies
 * each key into its property through the JsonHelper reader that matches the property's type. Until
 * DoParse runs, every property keeps its C# default of 0, false or null.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
    public class AcceptMessageResponse : Response
    {
        int _life;
        int _cash;
        int _coin;
        int _ownedpets;
        List<PetInfo> _petinfos;
        bool _petoverlapped;
        PetHome _pethomeinfo;
        
        public int life
        {
            set { _life = value; }
            get { return _life; }
        }
        public int cash
        {
            set { _cash = value; }
            get { return _cash; }
        }
        public int coin
        {
            set { _coin = value; }
            get { return _coin; }
        }
        public int ownedpets
        {
            set { _ownedpets = value; }
            get { return _ownedpets; }
        }
        public List<PetInfo> petinfos
        {
            set { _petinfos = value; }
            get { return _petinfos; }
        }
        public bool petoverlapped
        {
            set { _petoverlapped = value; }
            get { return _petoverlapped; }
        }
        public PetHome pethomeInfo
        {
            set { _pethomeinfo = value; }
            get { return _pethomeinfo; }
        }
        /// <summary>
        /// Each key is read on its own with a literal string, so each string must match the JSON
        /// field exactly, including case; pethomeInfo here has a capital I, unlike the key in
        /// BuyResponse.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            life = JsonHelper.ReadInt(table, "life");
            cash = JsonHelper.ReadInt(table, "cash");
            coin = JsonHelper.ReadInt(table, "coin");
            ownedpets = JsonHelper.ReadInt(table, "ownedpets");
            petinfos = JsonHelper.ReadList<PetInfo>(table, "petinfos");
            petoverlapped = JsonHelper.ReadBool(table, "petoverlapped");
            pethomeInfo = JsonHelper.ReadObject<PetHome>(table, "pethomeInfo");
        }
    }
}

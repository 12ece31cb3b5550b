/*
 * Maps a reply made of eleven int flags and five strings onto properties with the same names.
 * eventitemok and eventitem_01_ok to eventitem_10_ok are read as ints, and perioditem_01 to
 * perioditem_05 are read as strings. DoParse is the only code here that sets these fields from
 * data, and callers read the properties after it runs. Adding a slot takes a field, a property and
 * a read line whose key text matches the JSON.
 */
using System.Collections;

namespace DalleRix
{
    public class ItemeventResponse : Response
    {
        /// <summary>
        /// A single int flag read from the eventitemok key, kept separate from the ten numbered
        /// ones.
        /// </summary>
        int _eventitemok;
        /// <summary>
        /// Ten numbered int slots follow. Each is read from a key equal to its property name, which
        /// is the field name without the leading underscore.
        /// </summary>
        int _eventitem_01_ok;
        int _eventitem_02_ok;
        int _eventitem_03_ok;
        int _eventitem_04_ok;
        int _eventitem_05_ok;
        int _eventitem_06_ok;
        int _eventitem_07_ok;
        int _eventitem_08_ok;
        int _eventitem_09_ok;
        int _eventitem_10_ok;

        /// <summary>
        /// Five numbered string slots, read with ReadString rather than ReadInt. Each holds
        /// whatever text the reply sends under its key.
        /// </summary>
        string _perioditem_01;
        string _perioditem_02;
        string _perioditem_03;
        string _perioditem_04;
        string _perioditem_05;

        public int eventitemok             { get { return _eventitemok; } set { _eventitemok = value; } }

        public int eventitem_01_ok         { get { return _eventitem_01_ok; } set { _eventitem_01_ok = value; } }
        public int eventitem_02_ok         { get { return _eventitem_02_ok; } set { _eventitem_02_ok = value; } }
        public int eventitem_03_ok         { get { return _eventitem_03_ok; } set { _eventitem_03_ok = value; } }
        public int eventitem_04_ok         { get { return _eventitem_04_ok; } set { _eventitem_04_ok = value; } }
        public int eventitem_05_ok         { get { return _eventitem_05_ok; } set { _eventitem_05_ok = value; } }
        public int eventitem_06_ok         { get { return _eventitem_06_ok; } set { _eventitem_06_ok = value; } }
        public int eventitem_07_ok         { get { return _eventitem_07_ok; } set { _eventitem_07_ok = value; } }
        public int eventitem_08_ok         { get { return _eventitem_08_ok; } set { _eventitem_08_ok = value; } }
        public int eventitem_09_ok         { get { return _eventitem_09_ok; } set { _eventitem_09_ok = value; } }
        public int eventitem_10_ok         { get { return _eventitem_10_ok; } set { _eventitem_10_ok = value; } }

        public string perioditem_01        { get { return _perioditem_01; } set { _perioditem_01 = value; } }
        public string perioditem_02        { get { return _perioditem_02; } set { _perioditem_02 = value; } }
        public string perioditem_03        { get { return _perioditem_03; } set { _perioditem_03 = value; } }
        public string perioditem_04        { get { return _perioditem_04; } set { _perioditem_04 = value; } }
        public string perioditem_05        { get { return _perioditem_05; } set { _perioditem_05 = value; } }

        /// <summary>
        /// The reads follow the order in which the fields are declared, and the blank lines only
        /// group them for layout. Each call uses its own literal key, so a typo in one string
        /// affects only that property.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            eventitemok = JsonHelper.ReadInt(table, "eventitemok");

            eventitem_01_ok = JsonHelper.ReadInt(table, "eventitem_01_ok");
            eventitem_02_ok = JsonHelper.ReadInt(table, "eventitem_02_ok");
            eventitem_03_ok = JsonHelper.ReadInt(table, "eventitem_03_ok");

            eventitem_04_ok = JsonHelper.ReadInt(table, "eventitem_04_ok");
            eventitem_05_ok = JsonHelper.ReadInt(table, "eventitem_05_ok");
            eventitem_06_ok = JsonHelper.ReadInt(table, "eventitem_06_ok");

            eventitem_07_ok = JsonHelper.ReadInt(table, "eventitem_07_ok");
            eventitem_08_ok = JsonHelper.ReadInt(table, "eventitem_08_ok");
            eventitem_09_ok = JsonHelper.ReadInt(table, "eventitem_09_ok");
            eventitem_10_ok = JsonHelper.ReadInt(table, "eventitem_10_ok");

            // There are five period slots against ten event slots, so the numbers in the two
            // groups do not pair up one to one.
            perioditem_01 = JsonHelper.ReadString(table, "perioditem_01");
            perioditem_02 = JsonHelper.ReadString(table, "perioditem_02");
            perioditem_03 = JsonHelper.ReadString(table, "perioditem_03");
            perioditem_04 = JsonHelper.ReadString(table, "perioditem_04");
            perioditem_05 = JsonHelper.ReadString(table, "perioditem_05");
        }
    }
}

/*
 * Reads typed values out of a Hashtable produced by a JSON parser. Each reader checks the key
 * first and returns a fallback when it is absent: null for lists, default(T) for objects, an empty
 * string, zero, false or the current time. The object and list readers build items with new T()
 * and hand each nested Hashtable to its Parse method, which is how Response and ItemInfo fill
 * themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace DalleRix
{
    public static class JsonHelper
    {
        public static List<T> ReadList<T>(Hashtable table, string key) where T : IJsonObject, new()
        {
            if (!table.ContainsKey(key)) return null;

            // A present key holding something other than an ArrayList gives null here, and the
            // Count access below then throws.
            var arrayList = table[key] as ArrayList;

            var list = new List<T>(arrayList.Count);

            for (var i = 0; i < arrayList.Count; i++)
            {
                // An element that is not a Hashtable reaches Parse as null.
                var t = arrayList[i] as Hashtable;

                var o = new T();

                o.Parse(t);

                list.Add(o);
            }

            return list;
        }

        public static List<string> ReadStringList(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return null;

            var arrayList = table[key] as ArrayList;

            var list = new List<string>(arrayList.Count);

            for (var i = 0; i < arrayList.Count; i++)
            {
                // Non-string elements are stored as null rather than converted.
                var t = arrayList[i] as string;
                list.Add(t);
            }

            return list;
        }

        public static T ReadObject<T>(Hashtable table, string key) where T : IJsonObject, new()
        {
            if (!table.ContainsKey(key)) return default(T);

            var t = table[key] as Hashtable;

            var to = new T();
            to.Parse(t);

            return to;
        }

        public static string ReadString(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return string.Empty;

            return table[key] as string;
        }

        public static int ReadInt(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return 0;

            // Convert accepts boxed numbers and numeric strings; a double such as 2.5 rounds to
            // even, giving 2.
            return Convert.ToInt32(table[key]);
        }

        public static long ReadLong(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return 0;

            return Convert.ToInt64(table[key]);
        }

        public static bool ReadBool(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return false;

            return Convert.ToBoolean(table[key]);
        }

        public static float ReadFloat(Hashtable table, string key)
        {
            if (!table.ContainsKey(key)) return 0;

            return (float) Convert.ToDouble(table[key]);
        }

        public static DateTime ReadDateTime(Hashtable table, string key)
        {
            // A missing date falls back to the current local time, not a fixed value.
            if (!table.ContainsKey(key)) return DateTime.Now;
            return Convert.ToDateTime(table[key]);
        }
    }
}

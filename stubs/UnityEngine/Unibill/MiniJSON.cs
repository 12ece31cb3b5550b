// Stand-in for Unibill's Unibill.Impl.MiniJSON: JSON text to Hashtable/ArrayList/double/string/bool/null and back, parsed by System.Text.Json.
using System.Collections;
using System.Globalization;
using System.Text.Json;

namespace Unibill.Impl
{
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string jsonEncode(object json)
        {
            return JsonSerializer.Serialize(ToPlain(json));
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        table[p.Name] = ToObject(p.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static object ToPlain(object o)
        {
            if (o is Hashtable)
            {
                var dict = new System.Collections.Generic.Dictionary<string, object>();
                foreach (DictionaryEntry entry in (Hashtable)o)
                {
                    dict[System.Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToPlain(entry.Value);
                }
                return dict;
            }
            if (o is IList)
            {
                var items = new System.Collections.Generic.List<object>();
                foreach (object item in (IList)o)
                {
                    items.Add(ToPlain(item));
                }
                return items;
            }
            return o;
        }
    }
}

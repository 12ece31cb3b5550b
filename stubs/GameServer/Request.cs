// Stand-in for the DalleRix game server: one posted request (path and form fields as Network.Post sends them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace GameServer
{
    public class Request
    {
        public string Path { get; }
        public Dictionary<string, string> Form { get; }

        public Request(string path, Dictionary<string, string> form)
        {
            Path = NormalizePath(path);
            Form = form;
        }

        public string this[string name]
        {
            get { return Form.TryGetValue(name, out string value) ? value : string.Empty; }
        }

        public string DeviceUid
        {
            get { return this["deviceuid"]; }
        }

        public int SessionId
        {
            get { return Int("sessionid"); }
        }

        public int Int(string name, int fallback = 0)
        {
            return int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : fallback;
        }

        public long Long(string name, long fallback = 0)
        {
            return long.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : fallback;
        }

        public bool Bool(string name)
        {
            string value = this[name];
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static string NormalizePath(string path)
        {
            path = path ?? string.Empty;
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            return path.Trim('/');
        }

        public static Request Parse(string path, string query, string body)
        {
            var form = new Dictionary<string, string>();
            AddFields(form, query);
            AddFields(form, body);
            return new Request(path, form);
        }

        static void AddFields(Dictionary<string, string> form, string encoded)
        {
            if (string.IsNullOrEmpty(encoded))
            {
                return;
            }
            foreach (string pair in encoded.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                form[name] = value;
            }
        }
    }
}

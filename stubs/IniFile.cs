// Stand-in for the Lanverex IniFile class (not available): reads a plain ini file and looks up entries by section and key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lanverex.PG5
{
    public class IniFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public void Read(string path)
        {
            sections.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        sections[name] = section;
                    }
                }
                else if (section != null && eq > 0 && !line.StartsWith(";"))
                {
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        public string GetEntryValue(string section, string key)
        {
            Dictionary<string, string> entries;
            string value;
            if (section != null && key != null && sections.TryGetValue(section, out entries) && entries.TryGetValue(key, out value))
            {
                return value;
            }
            return "";
        }
    }
}

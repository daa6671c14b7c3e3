using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CalabashIni
{
    /// <summary>
    /// INI 文件（[section] 下的 key=value 行），按调用方给出的编码读写；
    /// 文件、节或键不存在时读出默认值
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public void WriteString(string section, string key, string value, string encoding)
        {
            List<string> lines = this.ReadLines(encoding);
            int sectionEnd;
            int index = Locate(lines, section, key, out sectionEnd);
            string line = key + "=" + value;
            if (index >= 0)
            {
                lines[index] = line;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, line);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(this.path, lines, Encoding.GetEncoding(encoding));
        }

        public void WriteInteger(string section, string key, int value, string encoding)
        {
            this.WriteString(section, key, value.ToString(), encoding);
        }

        public void WriteBool(string section, string key, bool value, string encoding)
        {
            this.WriteString(section, key, value.ToString(), encoding);
        }

        public string ReadString(string section, string key, string defaultValue, string encoding)
        {
            List<string> lines = this.ReadLines(encoding);
            int sectionEnd;
            int index = Locate(lines, section, key, out sectionEnd);
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public int ReadInteger(string section, string key, int defaultValue, string encoding)
        {
            int value;
            return int.TryParse(this.ReadString(section, key, null, encoding), out value) ? value : defaultValue;
        }

        public bool ReadBool(string section, string key, bool defaultValue, string encoding)
        {
            bool value;
            return bool.TryParse(this.ReadString(section, key, null, encoding), out value) ? value : defaultValue;
        }

        private List<string> ReadLines(string encoding)
        {
            return File.Exists(this.path) ? File.ReadAllLines(this.path, Encoding.GetEncoding(encoding)).ToList() : new List<string>();
        }

        /// <summary>
        /// 返回键所在行，没有时返回 -1；sectionEnd 是节末尾之后的行号，节不存在时为 -1
        /// </summary>
        private static int Locate(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            int found = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    if (inSection)
                    {
                        break;
                    }
                    inSection = text.Substring(1, text.Length - 2).Trim() == section;
                }
                else if (inSection && found < 0 && text.IndexOf('=') > 0 && text.Substring(0, text.IndexOf('=')).Trim() == key)
                {
                    found = i;
                }
                if (inSection)
                {
                    sectionEnd = i + 1;
                }
            }
            return found;
        }
    }
}

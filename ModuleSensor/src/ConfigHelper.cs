/*
 * Looks up single values in an INI file. Init keeps the path in a static field shared by all
 * callers. Every ReadString call rereads the whole file with Encoding.Default, so edits on disk
 * are seen at once, and a missing file gives the caller's default.
 */
using System;
using System.IO;
using System.Text;

namespace ConfigHelper
{
    /// <summary>
    /// INI配置文件读取
    /// </summary>
    public static class ReadWriteInI
    {
        private static string iniFile = "";

        /// <summary>
        /// 指定配置文件
        /// </summary>
        public static void Init(string fileName)
        {
            iniFile = fileName;
        }

        /// <summary>
        /// 读取[section]下key的值，文件或键不存在时返回默认值
        /// </summary>
        public static string ReadString(string section, string key, string defaultValue)
        {
            if (!File.Exists(iniFile))
            {
                return defaultValue;
            }
            bool inSection = false;
            foreach (string line in File.ReadAllLines(iniFile, Encoding.Default))
            {
                string s = line.Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    inSection = string.Equals(s.Substring(1, s.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && !s.StartsWith(";"))
                {
                    int pos = s.IndexOf('=');
                    // pos > 0 skips lines without '=' or with an empty key, and the first match
                    // wins; e.g. " Baud = 9600 " under [Port] gives "9600" for ("port", "BAUD").
                    if (pos > 0 && string.Equals(s.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return s.Substring(pos + 1).Trim();
                    }
                }
            }
            return defaultValue;
        }
    }
}

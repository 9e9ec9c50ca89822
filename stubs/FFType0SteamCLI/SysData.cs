// Stand-in for the system data part of the native launcher library: the launcher's saved settings
// as a table of items (name -> int) with a timestamp and a checksum, kept in a text file of this
// stand-in's own format, locally or in the Steam Cloud folder (SteamClient.cs):
//   SYSDATA
//   time <UTC ticks>
//   sum <checksum>
//   <name>=<value>  (one line an item)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FFType0SteamCLI
{
    public enum EnLoadingResult
    {
        Wait_For_Load,
        Initial_Data,
        SystemData_Destruction,
    }

    public enum EnTimestampCompareResult
    {
        Equal,
        Nothing_Cloud,
        Nothing_Local,
        Approve_Cloud,
        Approve_Local,
    }

    // C の struct tm と同じ (UTC, 年は1900から, 月は0から)
    public struct TimeValue
    {
        public int tm_sec;
        public int tm_min;
        public int tm_hour;
        public int tm_mday;
        public int tm_mon;
        public int tm_year;
    }

    public partial class ApiMethod
    {
        private const string k_file_header = "SYSDATA";

        private Dictionary<string, int> m_items = new Dictionary<string, int>();
        private DateTime m_timestamp = DateTime.MinValue;
        private uint m_checksum = CalcChecksum(new Dictionary<string, int>());

        public bool SysDataInit()
        {
            SysDataResetDefault();
            return true;
        }

        public void SysDataShutdown()
        {
            SysDataResetDefault();
        }

        public void SysDataResetDefault()
        {
            m_items.Clear();
            m_timestamp = DateTime.MinValue;
            m_checksum = CalcChecksum(m_items);
        }

        public bool SysDataSetLauncherItem(string name, int value)
        {
            m_items[name] = value;
            return true;
        }

        public unsafe bool SysDataGetLauncherItem(string name, int* value)
        {
            int item_value;
            if (!m_items.TryGetValue(name, out item_value))
            {
                return false;
            }
            *value = item_value;
            return true;
        }

        public void UpdateChecksumAndTimestamp()
        {
            m_checksum = CalcChecksum(m_items);
            m_timestamp = DateTime.UtcNow;
        }

        public bool IsMatchingChecksum()
        {
            return m_checksum == CalcChecksum(m_items);
        }

        public bool SysDataSave(string path, bool cloud)
        {
            if (cloud && !SteamMethodCloudIsCloudEnabled())
            {
                return false;
            }
            string file = cloud ? GetCloudFilePath(path) : path;
            if (file == null)
            {
                return false;
            }

            StringBuilder text = new StringBuilder();
            text.Append(k_file_header + "\n");
            text.Append("time " + m_timestamp.Ticks + "\n");
            text.Append("sum " + m_checksum + "\n");
            foreach (KeyValuePair<string, int> item in m_items)
            {
                text.Append(item.Key + "=" + item.Value + "\n");
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.WriteAllText(file, text.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public EnLoadingResult SysDataLoad(string path, bool cloud)
        {
            string file = cloud ? GetCloudFilePath(path) : path;
            if (file == null || !File.Exists(file))
            {
                SysDataResetDefault();
                return EnLoadingResult.Initial_Data;
            }

            Dictionary<string, int> items;
            DateTime timestamp;
            uint checksum;
            if (!ReadFile(file, out items, out timestamp, out checksum))
            {
                return EnLoadingResult.SystemData_Destruction;
            }
            m_items = items;
            m_timestamp = timestamp;
            m_checksum = checksum;
            return EnLoadingResult.Wait_For_Load;
        }

        public bool SysDataCheckColudDestory(string path)
        {
            return IsDestroyed(GetCloudFilePath(path));
        }

        public bool SysDataCheckLocalDestory(string path)
        {
            return IsDestroyed(path);
        }

        public void SysDataDeleteCloud(string path)
        {
            if (SteamMethodCloudExistsFile(path))
            {
                File.Delete(GetCloudFilePath(path));
            }
        }

        public void SysDataDeleteLocal(string path)
        {
            File.Delete(path);
        }

        public bool SysDataExistsCloud(string path)
        {
            return SteamMethodCloudExistsFile(path);
        }

        public bool SysDataExistsLocal(string path)
        {
            return File.Exists(path);
        }

        public bool SysDataGetCloudTimestamp(string path, ref TimeValue time_value)
        {
            return GetTimestamp(GetCloudFilePath(path), ref time_value);
        }

        public bool SysDataGetLocalTimestamp(string path, ref TimeValue time_value)
        {
            return GetTimestamp(path, ref time_value);
        }

        public EnTimestampCompareResult SysDataCompareTimestamp(string cloud_path, string local_path)
        {
            bool cloud_exists = SysDataExistsCloud(cloud_path);
            bool local_exists = SysDataExistsLocal(local_path);

            if (!cloud_exists && !local_exists)
            {
                return EnTimestampCompareResult.Equal;
            }
            if (!SteamMethodCloudIsCloudEnabled())
            {
                return local_exists ? EnTimestampCompareResult.Nothing_Cloud : EnTimestampCompareResult.Nothing_Local;
            }
            if (!local_exists)
            {
                return EnTimestampCompareResult.Approve_Cloud;
            }
            if (!cloud_exists)
            {
                return EnTimestampCompareResult.Nothing_Cloud;
            }

            // 新しい方を使う (同じならクラウド)
            if (ReadTimestamp(local_path) > ReadTimestamp(GetCloudFilePath(cloud_path)))
            {
                return EnTimestampCompareResult.Approve_Local;
            }
            return EnTimestampCompareResult.Approve_Cloud;
        }

        private static bool IsDestroyed(string file)
        {
            Dictionary<string, int> items;
            DateTime timestamp;
            uint checksum;
            return file != null && File.Exists(file) && !ReadFile(file, out items, out timestamp, out checksum);
        }

        // 読めないファイルは DateTime.MinValue
        private static DateTime ReadTimestamp(string file)
        {
            Dictionary<string, int> items;
            DateTime timestamp;
            uint checksum;
            if (file == null || !File.Exists(file) || !ReadFile(file, out items, out timestamp, out checksum))
            {
                return DateTime.MinValue;
            }
            return timestamp;
        }

        private static bool GetTimestamp(string file, ref TimeValue time_value)
        {
            DateTime timestamp = ReadTimestamp(file);
            if (timestamp == DateTime.MinValue)
            {
                return false;
            }
            time_value.tm_sec = timestamp.Second;
            time_value.tm_min = timestamp.Minute;
            time_value.tm_hour = timestamp.Hour;
            time_value.tm_mday = timestamp.Day;
            time_value.tm_mon = timestamp.Month - 1;
            time_value.tm_year = timestamp.Year - 1900;
            return true;
        }

        // 読めなかったら false (壊れている)
        private static bool ReadFile(string file, out Dictionary<string, int> items, out DateTime timestamp, out uint checksum)
        {
            items = new Dictionary<string, int>();
            timestamp = DateTime.MinValue;
            checksum = 0;

            string[] lines;
            try
            {
                lines = File.ReadAllText(file).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception)
            {
                return false;
            }

            long ticks;
            if (lines.Length < 3 || lines[0] != k_file_header ||
                !lines[1].StartsWith("time ") || !long.TryParse(lines[1].Substring(5), out ticks) ||
                ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks ||
                !lines[2].StartsWith("sum ") || !uint.TryParse(lines[2].Substring(4), out checksum))
            {
                return false;
            }
            timestamp = new DateTime(ticks, DateTimeKind.Utc);

            for (int ii = 3; ii < lines.Length; ii++)
            {
                int separator = lines[ii].LastIndexOf('=');
                int value;
                if (separator <= 0 || !int.TryParse(lines[ii].Substring(separator + 1), out value))
                {
                    return false;
                }
                items[lines[ii].Substring(0, separator)] = value;
            }
            return true;
        }

        // 項目から作るチェックサム (FNV-1a)
        private static uint CalcChecksum(Dictionary<string, int> items)
        {
            uint hash = 2166136261;
            foreach (KeyValuePair<string, int> item in items.OrderBy(pair => pair.Key, StringComparer.Ordinal))
            {
                foreach (byte b in Encoding.UTF8.GetBytes(item.Key + "=" + item.Value + "\n"))
                {
                    hash = (hash ^ b) * 16777619;
                }
            }
            return hash;
        }
    }
}

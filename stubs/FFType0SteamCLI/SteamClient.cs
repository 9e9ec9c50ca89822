// Stand-in for the Steam client part of the native launcher library (the Steam client is a host
// program that can't be had here). It reads its settings from the environment at each call:
//   SteamAppId      the app id that the Steam client started this process for
//   STEAM_LANGUAGE  the game language chosen in Steam (japanese, english, french, ...)
//   STEAM_CLOUD_DIR the folder standing for the player's Steam Cloud files; cloud is enabled
//                   while a file named cloud_on lies in it
using System;
using System.IO;

namespace FFType0SteamCLI
{
    public partial class ApiMethod
    {
        // Steamの言語名 (LauncherCommonType.Language の順)
        private static readonly string[] s_steam_languages =
            { "japanese", "english", "french", "italian", "german", "spanish", "koreana", "tchinese", "schinese" };

        public bool SteamMethodRestartAppIfNecessary(uint app_id)
        {
            // Steam starts the app with SteamAppId set; anything else hands over to Steam
            return Environment.GetEnvironmentVariable("SteamAppId") == app_id.ToString();
        }

        public bool SteamMethodInit()
        {
            return true;
        }

        public void SteamMethodShutdown()
        {
        }

        public int SteamMethodGameLanguage()
        {
            int index = Array.IndexOf(s_steam_languages, Environment.GetEnvironmentVariable("STEAM_LANGUAGE"));
            return index >= 0 ? index : 1;
        }

        public bool SteamMethodCloudIsCloudEnabled()
        {
            string cloud_dir = GetCloudFolder();
            return cloud_dir != null && File.Exists(Path.Combine(cloud_dir, "cloud_on"));
        }

        public bool SteamMethodCloudExistsFile(string path)
        {
            string cloud_file = GetCloudFilePath(path);
            return cloud_file != null && File.Exists(cloud_file);
        }

        public long SteamMethodCloudGetFileSize(string path)
        {
            if (!SteamMethodCloudExistsFile(path))
            {
                return -1;
            }
            return new FileInfo(GetCloudFilePath(path)).Length;
        }

        private static string GetCloudFolder()
        {
            string cloud_dir = Environment.GetEnvironmentVariable("STEAM_CLOUD_DIR");
            return string.IsNullOrEmpty(cloud_dir) ? null : cloud_dir;
        }

        // クラウド上の相対パスをこのマシンのパスにする
        private static string GetCloudFilePath(string path)
        {
            string cloud_dir = GetCloudFolder();
            return cloud_dir == null ? null : Path.Combine(cloud_dir, path);
        }
    }
}

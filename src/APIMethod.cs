/*
 * Exposes a static facade that forwards every launcher call to one shared
 * FFType0SteamCLI.ApiMethod instance. The calls cover cipher setup, Steam startup and cloud
 * queries, loading and saving SysData with checksum and timestamp helpers, and XInput pad and
 * keyboard reads. The class keeps no state of its own beyond that instance, so every init,
 * shutdown, load and save acts on the same object. Only two kinds of wrapper add logic: those that
 * pin managed memory to pass native pointers, and those that turn calendar fields into local
 * DateTime values.
 */
using System;
using System.Windows.Forms;
using SteamLauncher;
using FFType0SteamCLI;
using FFType0Launcher.Properties;

namespace SteamLauncher
{
    public class APIMethod
    {
        /// <summary>
        /// Created once when the class is first used and shared by every wrapper below, so state
        /// set up by one call is what the later calls see.
        /// </summary>
        private static FFType0SteamCLI.ApiMethod method = new FFType0SteamCLI.ApiMethod();

        // 暗号化・復号用関数-----------------------

        // 暗号化・復号用関数を初期化する
        public static unsafe void CipherInit()
        {
            // The embedded resource bytes are handed over as a raw pointer plus length rather than
            // as an array.
            byte[] module = Resources.hx_system_common;
            // fixed pins the array so the garbage collector cannot move it while the native call
            // runs; the pin is released when the block exits.
            fixed (byte* ptr = module)
            {
                method.CipherInit(ptr, module.Length);
            }
        }

        // 暗号化・復号用関数の終了処理
        public static void CipherFinalize()
        {
            method.CipherFinalize();
        }

        // Steamアプリの再起動
        public static bool SteamMethodRestartAppIfNecessary(uint app_id)
        {
            return method.SteamMethodRestartAppIfNecessary(app_id);
        }

        //Steam関係のAPIの初期化
        public static bool SteamMethodInit()
        {
            return method.SteamMethodInit();
        }

        //Steam関係のAPIの終了
        public static void SteamMethodShutdown()
        {
            method.SteamMethodShutdown();
        }

        //Steamクラウドの言葉を取得
        public static int SteamMethodGameLanguage()
        {
            return method.SteamMethodGameLanguage();
        }

        //Steamクラウドが使えるかどうか
        public static bool SteamMethodCloudIsCloudEnabled()
        {
            return method.SteamMethodCloudIsCloudEnabled();
        }

        //クラウド上のファイルサイズを取得
        public static long SteamMethodCloudGetFileSize(string path)
        {
            return method.SteamMethodCloudGetFileSize(path);
        }

        //クラウド上にファイルが存在するか
        public static bool SteamMethodCloudExistsFile(string path)
        {
            return method.SteamMethodCloudExistsFile(path);
        }

        //-----SysDataクラスを動かすAPI

        //SysData関係を初期化
        public static bool SysDataInit()
        {
            return method.SysDataInit();
        }

        //SysData関係の終了処理
        public static void SysDataShutdown()
        {
            method.SysDataShutdown();
        }

        //SysDataの内容を初期化
        public static void SysDataResetDefault()
        {
            method.SysDataResetDefault();
        }

        //クラウド上からSysDataの内容をロードする
        public static EnLoadingResult SysDataLoadCloud(string path)
        {
            // Cloud and local loads share one callee, told apart only by the boolean: true for
            // cloud, false for local.
            return method.SysDataLoad(path, true);
        }

        //ローカルからSysDataの内容をロードする
        public static EnLoadingResult SysDataLoadLocal(string path)
        {
            return method.SysDataLoad(path, false);
        }

        //クラウド上にSysDataの内容をセーブする
        public static bool SysDataSaveCloud(string path)
        {
            // Saving follows the same pattern as loading, with true meaning cloud and false
            // meaning local.
            return method.SysDataSave(path, true);
        }
        
        //ローカルにSysDataの内容をセーブする
        public static bool SysDataSaveLocal(string path)
        {
            return method.SysDataSave(path, false);
        }

        //整合性が合っているかどうか
        public static bool IsMatchingChecksum()
        {
            return method.IsMatchingChecksum();
        }

        //情報を更新する
        public static void UpdateChecksumAndTimestamp()
        {
            method.UpdateChecksumAndTimestamp();
        }

        //アイテムを取得
        public static unsafe bool SysDataGetLauncherItem( string item_name , ref int value)
        {
            // Pins the caller's ref int so the callee can write the item value straight into the
            // caller's variable through the pointer; the bool result is returned unchanged.
            fixed (int* buf = &value)
            {
                return method.SysDataGetLauncherItem(item_name, buf);
            }
        }

        //アイテムを変更
        public static bool SysDataSetLauncherItem(string item_name, int value)
        {
            return method.SysDataSetLauncherItem(item_name, value);
        }

        //クラウドとローカルのタイムスタンプを比較する
        public static EnTimestampCompareResult SysDataCompareTimestamp(string cloud_path, string local_path)
        {
            return method.SysDataCompareTimestamp(cloud_path, local_path);
        }

        //クラウドのタイムスタンプを取得(ローカルタイムに変換済み)
        public static bool SysDataGetCloudTimestamp(string cloud_path, ref DateTime out_timestamp)
        {
            // Starts from a default TimeValue that the callee fills through the ref parameter.
            TimeValue time_value = new TimeValue();
            if (method.SysDataGetCloudTimestamp(cloud_path, ref time_value))
            {
                // The fields use tm conventions, with years counted from 1900 and months counted
                // from zero, so tm_mon 0 becomes month 1. Values outside DateTime's ranges make
                // this constructor throw ArgumentOutOfRangeException.
                DateTime dt = new DateTime(
                    time_value.tm_year + 1900,
                    time_value.tm_mon + 1,
                    time_value.tm_mday,
                    time_value.tm_hour,
                    time_value.tm_min,
                    time_value.tm_sec, DateTimeKind.Utc);
                // The fields are read as UTC and then converted to the machine's local time zone,
                // so callers get a local timestamp.
                out_timestamp = dt.ToLocalTime();
                return true;
            }
            else
            {
                // On failure the out value is still assigned, to DateTime.MinValue, and the caller
                // must check the returned false rather than the date.
                out_timestamp = DateTime.MinValue;
                return false;
            }
        }

        //ローカルのタイムスタンプを取得(ローカルタイムに変換済み)
        public static bool SysDataGetLocalTimestamp(string local_path, ref DateTime out_timestamp)
        {
            // Uses the same conversion as the cloud version: tm fields are read as UTC and
            // converted to local time, or MinValue and false are returned on failure.
            TimeValue time_value = new TimeValue();
            if (method.SysDataGetLocalTimestamp(local_path, ref time_value))
            {
                DateTime dt = new DateTime(
                    time_value.tm_year + 1900,
                    time_value.tm_mon + 1,
                    time_value.tm_mday,
                    time_value.tm_hour,
                    time_value.tm_min,
                    time_value.tm_sec, DateTimeKind.Utc);
                out_timestamp = dt.ToLocalTime();
                return true;
            }
            else
            {
                out_timestamp = DateTime.MinValue;
                return false;
            }
        }

        //クラウド上にあるバッファが壊れているか
        public static bool SysDataCheckCloudDestroy(string cloud_path)
        {
            return method.SysDataCheckColudDestory(cloud_path);
        }

        //ローカルにあるバッファが壊れているか
        public static bool SysDataCheckLocalDestroy(string local_path)
        {
            return method.SysDataCheckLocalDestory(local_path);
        }

        //クラウド上のバッファを削除する
        public static void SysDataDeleteCloud(string cloud_path)
        {
            // Returns nothing, so this wrapper does not report whether the delete succeeded.
            method.SysDataDeleteCloud(cloud_path);
        }

        //ローカルのバッファを削除する
        public static void SysDataDeleteLocal(string local_path)
        {
            method.SysDataDeleteLocal(local_path);
        }

        //クラウドのバッファが存在しているか
        public static bool SysDataExistsCloud(string cloud_path)
        {
            return method.SysDataExistsCloud(cloud_path);
        }

        //ローカルのバッファが存在しているか
        public static bool SysDataExistsLocal(string local_path)
        {
            return method.SysDataExistsLocal(local_path);
        }

        //XInput

        //初期化処理
        public static void XInput_Init()
        {
            // The XInput wrappers below also forward to the shared instance and keep no pad state
            // here.
            method.XInput_Init();
        }

        //該当IDのコントローラがつながれているか
        public static bool XInput_IsEnabled(int user_id)
        {
            return method.XInput_IsEnabled(user_id);
        }

        //XInputの最大数コントローラ番号を返す
        public static int XInput_GetPadMax()
        {
            return method.XInput_GetPadMax();
        }

        //パッドの情報を更新する
        public static void XInput_Update()
        {
            method.XInput_Update();
        }

        //パッドのキー情報を取得する
        public static KeyInfo XInput_GetPadKey(int user_id, EnAppPadKey app_key)
        {
            // The pad query takes a user id, like XInput_IsEnabled, while the keyboard query below
            // takes only the key.
            return method.XInput_GetPadKey(user_id, app_key);
        }

        //キーボードのキー情報を取得する
        public static KeyInfo XInput_GetKeyboardKey(EnAppKeyboardKey app_key)
        {
            return method.XInput_GetKeyboardKey(app_key);
        }

    }
}

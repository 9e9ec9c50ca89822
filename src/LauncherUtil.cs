/*
 * Static helpers for the launcher: save-data paths, mapping language values to cultures,
 * culture-formatted save timestamps, on-screen text width, and disabling a window's close command.
 * The timestamp helpers chain the path helpers, the culture mapping and the API timestamp calls.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;	// DllImport

// 汎用処理


namespace SteamLauncher
{
	// ランチャーユーティリティ
	public class LauncherUtil
	{
        // 閉じるボタンをなくす瞬間的なものに使用
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);
        /// <summary>
        /// With bRevert 0, GetSystemMenu returns the window's system menu so it can be changed;
        /// RemoveMenu, given MF_BYCOMMAND, finds the item by command id rather than by position.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);
        private const uint SC_CLOSE = 0xF060;    // 閉じるボタン
        private const uint MF_BYCOMMAND = 0x00000000;

		// 起動中のプログラムパス取得
		public static string GetApplyPath()
		{
			// Full path of the running executable, including the file name.
			return Application.ExecutablePath;		
		}

		// infoの取得
		public static string GetCloudSaveDataPath()
		{
			// A relative path shared by the cloud lookup and, as a suffix, the local path.
			return "SYSTEMDATA/TYPE0SYS.BIN";
		}
		
		// infoの取得
		public static string GetLocalSaveDataPath()
		{
			string info_path = GetCloudSaveDataPath();
			string app_data_path = Environment.GetEnvironmentVariable( "LOCALAPPDATA" );
			// Joins the local application data folder, a fixed subfolder and the relative save
			// path.
			return app_data_path + "/LanriTix/FinalFantasyType-0HD/save/" + info_path;
		}

		// 言語からカルチャー情報の取得
		public static System.Globalization.CultureInfo GetCultureInfoFromLanguage( LauncherCommonType.Language lang )
		{
			// Any enum value not listed keeps the "en" fallback.
			string culture="en";

			switch( lang )
			{
			case LauncherCommonType.Language.JP:
				culture = "ja";
				break;
			case LauncherCommonType.Language.EN:
				culture = "en";
				break;
			case LauncherCommonType.Language.FR:
				culture = "fr";
				break;
			case LauncherCommonType.Language.IT:
				culture = "it";
				break;
			case LauncherCommonType.Language.DE:
				culture = "de";
				break;
			case LauncherCommonType.Language.ES:
				culture = "es";
				break;
			case LauncherCommonType.Language.KO:
				culture = "ko";
				break;
			case LauncherCommonType.Language.CH:
				culture = "zh-Hant";
				break;
			case LauncherCommonType.Language.CK:
				culture = "zh-Hans";
				break;
			}

			return System.Globalization.CultureInfo.GetCultureInfo( culture );
		}

		// 言語から
		public static System.Globalization.CultureInfo GetCultureInfoFromLanguage(string lang)
		{
			string culture = "en";
			
			// Matching is exact and case-sensitive: "jp" maps to "ja", while "JP" or an unknown
			// code falls back to "en".
			switch( lang )
			{
			case "jp":
				culture = "ja";
				break;
			case "en":
				culture = "en";
				break;
			case "fr":
				culture = "fr";
				break;
			case "it":
				culture = "it";
				break;
			case "de":
				culture = "de";
				break;
			case "es":
				culture = "es";
				break;
			case "ko":
				culture = "ko";
				break;
			case "ch":
				culture = "zh-Hant";
				break;
			case "ck":
				culture = "zh-Hans";
				break;
			}

			return System.Globalization.CultureInfo.GetCultureInfo( culture );
		}

		// クラウドのセーブデータ時間取得
		public static string GetCloudSystemDataTimestamp( string lang  )
		{
			string path = GetCloudSaveDataPath();
			// This value is only formatted when the API call reports success; otherwise a fixed
			// error text is returned.
			DateTime time = new DateTime();
			if( APIMethod.SysDataGetCloudTimestamp( path, ref time ) )
			{
				// Formats with the culture's default date and time pattern, so the same time reads
				// differently for "jp" and "en".
				return time.ToString( LauncherUtil.GetCultureInfoFromLanguage( lang ) );
			}	
			else
			{
				return "error not found cloud timestamp";
			}
		}

		// ローカルのセーブデータ時間取得
		public static string GetLocalSystemDataTimestamp( string lang )
		{
			string path = GetLocalSaveDataPath();
			DateTime time = new DateTime();
			if( APIMethod.SysDataGetLocalTimestamp( path, ref time ) )
			{
				return time.ToString( LauncherUtil.GetCultureInfoFromLanguage( lang ) );
			}	
			else
			{
				return "error not found local timestamp";
			}
		}

		// 文字列の描画サイズを取得する
		public static System.Drawing.Size CalcStringDrawSize( Font font, string draw_string )
		{
			// すべての文字までいけるサイズのビットマップをつくる
			int width = font.Height * ( draw_string.Count() + 10 );	// +10で少し余裕をもたせる
			int height =  font.Height;
			Bitmap image = new Bitmap(width,height);

			// 文字の大きさを選択
			Graphics g = Graphics.FromImage( image );
			StringFormat sf = new StringFormat();
			// The drawing is discarded; only the MeasureString result, wrapped at the canvas
			// width, is used.
			g.DrawString( draw_string, font, Brushes.Black, 0, 0, sf );
			SizeF drawSize = g.MeasureString(draw_string, font,width,sf );
			g.Dispose();
			sf.Dispose();
			image.Dispose();

			Size str_size=new Size(0,0);
			// Rounds the width up, then adds 20% margin and truncates. For example, 100.3 becomes
			// 101, then 121.2, then 121. The height is always the font height.
			str_size.Width = (int)( Math.Ceiling(drawSize.Width) * 1.2f );
			str_size.Height = font.Height;

			return str_size;
		}

        // フォームの閉じるボタンを使えなくする
        public static void InvalidateClosedIconOfForm( IntPtr handle )
        {
            IntPtr hmenu = GetSystemMenu( handle, 0 );
            // Removing SC_CLOSE from the system menu disables the window's close command and its
            // title-bar close button.
            RemoveMenu( hmenu, SC_CLOSE, MF_BYCOMMAND );
        }
    }
}

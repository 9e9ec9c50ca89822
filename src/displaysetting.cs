/*
 * Checks whether a display supports a given colour depth and resolution by walking its modes
 * through the Win32 EnumDisplaySettings call. DEVMODE copies the native layout with explicit
 * offsets, so the marshaller fills the bit-depth, width and height fields the loop compares. A
 * null device name selects the display the calling thread runs on. The walk stops at the first
 * mode that matches or when the API reports no more modes.
 */
using System;									// [System]
using System.Collections.Generic;				// [List]
using System.Text;								// [Encoding]
using System.Runtime.InteropServices;			// [DllImport][MarshalAs][UnamanagedType]

namespace SteamLauncher
{
	class DisplaySetting
	{
		/// <summary>
		/// No CharSet is given, so strings marshal as ANSI and the ANSI version of the function is
		/// called. The ByValTStr name fields in DEVMODE are therefore 32 single bytes each, which
		/// is what the fixed offsets below assume.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "EnumDisplaySettings")]
		private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

		/// <summary>
		/// 指定したディスプレイ情報の視聴が可能か検証
		/// </summary>
		/// <param name="BitsPerPel">ビット深度</param>
		/// <param name="PelsWidth">横幅サイズ</param>
		/// <param name="PelsHeight">縦幅サイズ</param>
		/// <returns></returns>
		public static bool CheckUsableDisplaySetting(int BitsPerPel, int PelsWidth, int PelsHeight)
		{
			bool IsSucceed = false;
			DEVMODE vDevMode = new DEVMODE();
			// dmSize has to be filled in before each call so the API knows how large a structure
			// it was handed.
			vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
			int i = 0;
			// apiを叩く
			while (DisplaySetting.EnumDisplaySettings(null, i, ref vDevMode))
			{
				// Depth, width and height must all match exactly. The refresh rate is not
				// compared, so any mode with that depth and size counts as usable.
				if (vDevMode.dmBitsPerPel == BitsPerPel && vDevMode.dmPelsWidth == PelsWidth && vDevMode.dmPelsHeight == PelsHeight)
				{
					IsSucceed = true;
					break;
				}
				i++;
				// Each call receives a freshly zeroed structure with its size set.
				vDevMode = new DEVMODE();
				vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
			}
			return IsSucceed;
		}

		/// <summary>
		/// The explicit offsets rebuild the native unions. The printer fields at 44–58 share bytes
		/// with dmPosition, dmDisplayOrientation and dmDisplayFixedOutput, and dmDisplayFlags
		/// shares offset 116 with dmNup.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct DEVMODE
		{
			public const int CCHDEVICENAME = 32;
			public const int CCHFORMNAME = 32;

			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
			string dmDeviceName;

			[FieldOffset(32)]
			short dmSpecVersion;

			[FieldOffset(34)]
			short dmDriverVersion;

			[FieldOffset(36)]
			public short dmSize;

			[FieldOffset(38)]
			short dmDriverExtra;

			[FieldOffset(40)]
			DevmodeFields dmFields;

			[FieldOffset(44)]
			short dmOrientation;

			[FieldOffset(46)]
			short dmPaperSize;

			[FieldOffset(48)]
			short dmPaperLength;

			[FieldOffset(50)]
			short dmPaperWidth;

			[FieldOffset(52)]
			short dmScale;

			[FieldOffset(54)]
			short dmCopies;

			[FieldOffset(56)]
			short dmDefaultSource;

			[FieldOffset(58)]
			short dmPrintQuality;

			[FieldOffset(44)]
			POINTL dmPosition;

			[FieldOffset(52)]
			int dmDisplayOrientation;

			[FieldOffset(56)]
			int dmDisplayFixedOutput;

			[FieldOffset(60)]
			short dmColor;

			[FieldOffset(62)]
			short dmDuplex;

			[FieldOffset(64)]
			short dmYResolution;

			[FieldOffset(66)]
			short dmTTOption;

			[FieldOffset(68)]
			short dmCollate;

			[FieldOffset(72)]
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
			public string dmFormName;

			[FieldOffset(102)]
			short dmLogPixels;

			/// <summary>
			/// 色深度
			/// </summary>
			[FieldOffset(104)]
			public int dmBitsPerPel;

			/// <summary>
			/// 横幅
			/// </summary>
			[FieldOffset(108)]
			public int dmPelsWidth;

			/// <summary>
			/// 縦幅
			/// </summary>
			[FieldOffset(112)]
			public int dmPelsHeight;

			[FieldOffset(116)]
			public int dmDisplayFlags;

			[FieldOffset(116)]
			int dmNup;

			/// <summary>
			/// ディスプレイの周波数
			/// </summary>
			[FieldOffset(120)]
			int dmDisplayFrequency;
		}

		/// <summary>
		/// Bit flags for the dmFields member, which the API fills in to show which DEVMODE members
		/// hold valid data.
		/// </summary>
		[Flags]
		enum DevmodeFields
		{
			Orientation = 0x00000001,	//평면도
			PaperSize = 0x00000002,

			PaperLength = 0x00000004,
			PaperWidth = 0x00000008,
			Scale = 0x00000010,
			Position = 0x00000020,	//위치


			NUP = 0x00000040,
			DisplayOrientation = 0x00000080,
			Copies = 0x00000100, //복사본
			DefaultSource = 0x00000200,

			PrintQuality = 0x00000400,
			Color = 0x00000800,	//색상
			Duplex = 0x00001000,	//이중
			YResolution = 0x00002000,
			TTOption = 0x00004000,
			Collate = 0x00008000,
			FormName = 0x00010000,	//형성
			LogPixels = 0x00020000,
			BitsPerPixel = 0x00040000,	//픽셀당비트
			PelsWidth = 0x00080000,
			PelsHeight = 0x00100000,
			DisplayFlags = 0x00200000,
			DisplayFrequency = 0x00400000,	//주파수
			ICMMethod = 0x00800000,	//방법
			ICMIntent = 0x01000000,	//의향
			MediaType = 0x02000000,	//미디어유형
			DitherType = 0x04000000,	//디더유형
			PanningWidth = 0x08000000,	//패닝너비
			PanningHeight = 0x10000000,	//패닝높이
			DisplayFixedOutput = 0x20000000,	//디스플레이고정출력
		}

		/// <summary>
		/// Two 32-bit ints, so dmPosition covers 8 bytes from offset 44, the same bytes as the four
		/// printer shorts at 44, 46, 48 and 50.
		/// </summary>
		struct POINTL
		{
			public int x;
			public int y;
		}
	}
}

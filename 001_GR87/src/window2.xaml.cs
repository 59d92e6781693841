/*
 * Shows a legend that pairs each input file with a plot colour. On load it fills a 16-colour
 * palette and reads the shared data file for the axis text and the list of paths. It then adds one
 * row per file with a three-digit number, a colour name and the bare file name. Colours repeat in
 * palette order when more than 16 files are listed. The window's system menu is removed as soon as
 * its native handle exists.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.IO;


namespace GR87
{
	/// <summary>
	/// Window2.xaml の相互作用ロジック
	/// </summary>
	public partial class Window2 : Window
	{
		// 定数宣言
		private const int ERROR_VAL = -1;

		private const int MAX_LIST_FILE_NUM = ( 1024 );
		private const string FILE_NAME_DATA = "GR87_DATA_FILE.GR87";

		private const int MAX_COLLOR_NUM = ( 16 );

        // メンバー変数
		public string Str_Full_Path_Data_FileName;
		/// <summary>
		/// Number of paths read from the data file; rows are added only for that many entries of
		/// Array_Calc_FileName.
		/// </summary>
		public int CountListNum;

	    // Windows API メソッドの定義
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		// Windows の定数
		private const int GWL_STYLE = (-16);
		/// <summary>
		/// Clearing this one bit removes the system menu, and with it the title-bar buttons.
		/// OnSourceInitialized is the first point where the native handle exists.
		/// </summary>
		private const int WS_SYSMENU = (0x00080000);

        protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			// ウインドウハンドル取得
			IntPtr handle = new WindowInteropHelper(this).Handle;

			// ウインドウスタイル変更
			int style = GetWindowLong(handle, GWL_STYLE);
			style = style & (~WS_SYSMENU);
			SetWindowLong(handle, GWL_STYLE, style);
		}


        // ユーザー定義変数
        public string Str_MinFreq =		"1";
		/// <summary>
		/// These defaults hold only until Read_Data_File replaces them with the first six lines of
		/// the file.
		/// </summary>
		public string Str_MaxFreq =		"10E3";
		public string Str_MinDB =		"-20";
		public string Str_MaxDB =		"80";
		public string Str_MinPhase =	"-300";
		public string Str_MaxPhase =	"0";

		/// <summary>
		/// Filled in the load handler; the index cycles through it, so the 17th file reuses Blue.
		/// </summary>
		public Brush[] Array_Color = new Brush[MAX_COLLOR_NUM];
		public string[] Array_Calc_FileName = new string[MAX_LIST_FILE_NUM];
		/// <summary>
		/// Scratch row of number, colour name and file name, copied into a fresh array for each
		/// ListView item so the rows do not share it.
		/// </summary>
		public string[] Array_ListView_Str = new string[3];

		// 本クラスに関する通常ルーチン

		public Window2()
		{
			InitializeComponent();
		}


		/// <summary>
		/// 本ウィンドウのロードイベント
		/// </summary>
		private void LoadEvent_Window_Line_Description( object sender, RoutedEventArgs e)
		{
			int n1, n2;

			Array_Color[0]  = Brushes.Blue;
			Array_Color[1]  = Brushes.Red;
			Array_Color[2]  = Brushes.Green;
			Array_Color[3]  = Brushes.Magenta;
			Array_Color[4]  = Brushes.CornflowerBlue;
			Array_Color[5]  = Brushes.MediumVioletRed;
			Array_Color[6]  = Brushes.Olive;
			Array_Color[7]  = Brushes.Orange;
         	Array_Color[8]  = Brushes.DarkSlateGray;
			Array_Color[9]  = Brushes.Peru;
			Array_Color[10]  = Brushes.DeepPink;
			Array_Color[11]  = Brushes.DodgerBlue;
         	Array_Color[12]  = Brushes.LightCoral;
         	Array_Color[13]  = Brushes.Gold;
			Array_Color[14]  = Brushes.Navy;
			Array_Color[15]  = Brushes.HotPink;

			// Without the data file or a count line nothing is listed. A file written while the
			// input list was empty has no count line, so TryParse gets null and this returns here.
			if ( ERROR_VAL == Read_Data_File( sender, e ) ) {
				return;
			}
			n1 = 0;
			n2 = 0;
        	while ( n2 < CountListNum ) {
				// Row numbers are 1-based and zero-padded, e.g. n2 = 0 gives "001".
				Array_ListView_Str[0] = ( n2 + 1 ).ToString( "000" );
				try {
					// An empty colour name stops the listing, so a palette entry missing from
					// Str_Get_Color's table would end the legend at that row.
					if ( "" == ( Array_ListView_Str[1] = Str_Get_Color( Array_Color[n1], sender, e ) ) ) {
						break;
                    }
				}
				catch {
					break;
				}
				n1++;
				if ( MAX_COLLOR_NUM <= n1 ) {
					n1 = 0;
                }
				// Only the file name is shown; the full path stays in Array_Calc_FileName.
				Array_ListView_Str[2] = System.IO.Path.GetFileName(Array_Calc_FileName[n2]);
				ListView_Description.Items.Add(new string[3] { Array_ListView_Str[0], Array_ListView_Str[1], Array_ListView_Str[2] });
				n2++;
			}
		}


		/// <summary>
		/// データ出力 + パス名用ファイルの読み込み
		/// </summary>
		public int Read_Data_File( object sender, RoutedEventArgs e)
		{
			int n;
			string Str_Path = Directory.GetCurrentDirectory();
			Str_Full_Path_Data_FileName = Str_Path + "\\" + FILE_NAME_DATA;

			if ( false == File.Exists( Str_Full_Path_Data_FileName ) ) {
				return ERROR_VAL;
			}
			using ( StreamReader sr = new System.IO.StreamReader(Str_Full_Path_Data_FileName) )
			{
				Str_MinFreq =		sr.ReadLine();
				Str_MaxFreq =		sr.ReadLine();
				Str_MinDB =			sr.ReadLine();
				Str_MaxDB =			sr.ReadLine();
				Str_MinPhase =		sr.ReadLine();
				Str_MaxPhase =		sr.ReadLine();
				// The phase flag line is skipped because this window does not use it.
				sr.ReadLine();
				// The eighth line of the file is the path count, which MainWindow writes only when
				// its list is non-empty.
				if ( false == Int32.TryParse(sr.ReadLine(), out CountListNum) ) {
					return ERROR_VAL;
				}
				for ( n=0; n < CountListNum; n++ ) {
					Array_Calc_FileName[n] = sr.ReadLine();
				}
				sr.Close();
			}
			return (0);
		}

		/// <summary>
		/// 指定色（Brush）から色の文字列を生成して返す
		/// </summary>
		/// <param name="BrushColor">指定色</param>
		/// <returns>
		/// 対応する色の文字列	
		/// "" ･･･ 対応する色無しのため
		/// </returns>
		public string Str_Get_Color( Brush BrushColor, object sender, RoutedEventArgs e )
		{
            string str = "";

         	// == on Brush is a reference comparison, so a match relies on Array_Color holding the
         	// objects returned by these same Brushes properties. Any other brush gets the empty
         	// string.
         	if ( Brushes.Blue == BrushColor ) {
				str = "blue";
                return str;
			}
			if ( Brushes.Red == BrushColor ) {
				str = "red";
                return str;
			}
			if ( Brushes.Green == BrushColor ) {
				str = "green";
                return str;
			}
			if ( Brushes.Magenta == BrushColor ) {
				str = "magenta";
                return str;
			}
			if ( Brushes.CornflowerBlue == BrushColor ) {
				str = "CornflowerBlue";
                return str;
			}
			if ( Brushes.MediumVioletRed == BrushColor ) {
				str = "MediumVioletRed";
                return str;
			}
			if ( Brushes.Olive == BrushColor ) {
				str = "Olive ";
                return str;
			}
			if ( Brushes.Orange == BrushColor ) {
				str = "Orange";
                return str;
			}
			if ( Brushes.DarkSlateGray == BrushColor ) {
				str = "DarkSlateGray";
                return str;
			}
			if ( Brushes.Peru == BrushColor ) {
				str = "Peru";
                return str;
			}
			if ( Brushes.DeepPink == BrushColor ) {
				str = "DeepPink";
                return str;
			}
			if ( Brushes.DodgerBlue == BrushColor ) {
				str = "DodgerBlue";
                return str;
			}
			if ( Brushes.LightCoral == BrushColor ) {
				str = "LightCoral";
                return str;
			}
			if ( Brushes.Gold == BrushColor ) {
				str = "Gold";
                return str;
			}
			if ( Brushes.Navy == BrushColor ) {
				str = "Navy";
                return str;
			}
			if ( Brushes.HotPink == BrushColor ) {
				str = "HotPink";
                return str;
			}
			return ( str );
		}
	}
}

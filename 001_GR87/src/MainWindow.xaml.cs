/*
 * Keeps the plot axis settings and an ordered list of .cal input files, and stores both in a text
 * data file in the working directory. On load, the seven header lines of that file fill the fields
 * and text boxes. If the file is missing or empty, defaults are written instead. Drag-and-drop,
 * remove, clear and up/down buttons edit the file list, and errors are shown in ListBox_Content.
 * Execute validates every box, rewrites the file with the header, a count and each path, and opens
 * Window1 as a modal child only after that write succeeds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;


namespace GR87
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		// 定数宣言
		private const int ERROR_VAL = -1;

		/// <summary>
		/// Window2 builds the same path from the current directory, so both windows see one file
		/// only when they run with the same working directory.
		/// </summary>
		private const string FILE_NAME_DATA = "GR87_DATA_FILE.GR87";
		private const int MAX_LIST_FILE_NUM = ( 1024 );
		/// <summary>
		/// One of these two strings is written as the seventh line of the data file to record
		/// whether the phase fields are shown.
		/// </summary>
		private const string STR_FLAG_PHASE_ON =	"STR_FLAG_PHASE_TRUE";
		private const string STR_FLAG_PHASE_OFF=	"STR_FLAG_PHASE_FALSE";

		// ユーザー定義変数
		public string Str_MinFreq;
		public string Str_MaxFreq;
		public string Str_MinDB;
		public string Str_MaxDB;
		public string Str_MinPhase;
		public string Str_MaxPhase;
		/// <summary>
		/// Set once in the load handler, and reused by every later write.
		/// </summary>
		public string Str_Full_Path_Data_FileName;


		/// <summary>
		/// Set when a drop contains a file not ending in .cal, and cleared after a drop that
		/// completes. An exception during a drop leaves it unchanged.
		/// </summary>
		public bool Flag_Err_MOD_File = false;
		/// <summary>
		/// Starts true to match Str_FlagPhase; Operation_Phase_Display flips the two together.
		/// </summary>
		public bool Flag_ON_DisplayPhase = true;
		public string Str_FlagPhase = STR_FLAG_PHASE_ON;

		public MainWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// メインウインドウのロードイベント
		/// </summary>
		private void Loaded_GR87_Flame( object sender, RoutedEventArgs e)
		{
			Str_FlagPhase = STR_FLAG_PHASE_ON;

			string Str_Path = Directory.GetCurrentDirectory();
			// Built from the process working directory, not the executable folder.
			Str_Full_Path_Data_FileName = Str_Path + "\\" + FILE_NAME_DATA;

			// A missing file and a zero-byte file take different default ranges (maximum frequency
			// 1e3 vs 100e3, for instance), and both write the defaults straight back.
			if ( false == File.Exists( Str_Full_Path_Data_FileName ) ) {
				// ファイルがなければ初期値で生成する
				Str_MinFreq =	"0.1";	
				Str_MaxFreq =	"1e3";		
				Str_MinDB =		"-90";		
				Str_MaxDB =		"10";		
				Str_MinPhase =	"-120";		
				Str_MaxPhase =	"1080";	
				Str_FlagPhase = STR_FLAG_PHASE_ON;
				
				MinimumFreq_TextBox.Text =		Str_MinFreq;
				MaximumFreq_TextBox.Text =		Str_MaxFreq;
				MinimumAmpAxis_TextBox.Text =	Str_MinDB;
				MaximumAmpAxis_TextBox.Text =	Str_MaxDB;
				MinimumPhaseAxis_TextBox.Text =	Str_MinPhase;
				MaximumPhaseAxis_TextBox.Text =	Str_MaxPhase;

				// The input list is still empty at load, so this writes only the seven header
				// lines and returns ERROR_VAL. The result is ignored, and the file then has no
				// count line.
				Write_Axis_Dtat_To_File( Str_Full_Path_Data_FileName, sender, e );
				return;
			}
			FileStream fs = File.OpenRead( Str_Full_Path_Data_FileName );
			fs.Seek(0, SeekOrigin.Begin);

			System.IO.FileInfo fi = new System.IO.FileInfo( Str_Full_Path_Data_FileName );

			//ファイルサイズ(bytes)取得
			long bteByteSize;		//バイト数(bytes)
			// A zero-byte file goes to the else branch below instead of being read line by line.
			bteByteSize = fi.Length;
			fs.Close();

			if ( 0 != bteByteSize ) {
				using ( StreamReader sr = new System.IO.StreamReader( Str_Full_Path_Data_FileName ) )
				{
					// Reads the header in the order Write_Axis_Dtat_To_File writes it. ReadLine
					// gives null past the end, so a short file leaves null fields. The count and
					// paths are not read back here.
					Str_MinFreq = sr.ReadLine();
					MinimumFreq_TextBox.Text =		Str_MinFreq;
					Str_MaxFreq = sr.ReadLine();
					MaximumFreq_TextBox.Text =		Str_MaxFreq;
					Str_MinDB =	sr.ReadLine();
					MinimumAmpAxis_TextBox.Text =	Str_MinDB;
					Str_MaxDB = sr.ReadLine();
					MaximumAmpAxis_TextBox.Text =	Str_MaxDB;
					Str_MinPhase = sr.ReadLine();
					MinimumPhaseAxis_TextBox.Text = Str_MinPhase;
					Str_MaxPhase = sr.ReadLine();
					MaximumPhaseAxis_TextBox.Text =	Str_MaxPhase;
					Str_FlagPhase = sr.ReadLine();
					// Any text but STR_FLAG_PHASE_ON hides phase, as in Window1, so the box and
					// the phase fields start off.
					if ( STR_FLAG_PHASE_ON != Str_FlagPhase ) {
						// Flag_ON_DisplayPhase is true at load, so this single toggle switches to
						// the hidden state and also sets Str_FlagPhase to the OFF text.
						Operation_Phase_Display();
					}

					sr.Close();
				}
			}
			else {
				Str_MinFreq =	"0.1";	
				Str_MaxFreq =	"100e3";		
				Str_MinDB =		"-20";		
				Str_MaxDB =		"120";		
				Str_MinPhase =	"-270";		
				Str_MaxPhase =	"30";	
				MinimumFreq_TextBox.Text =	Str_MinFreq;
				MaximumFreq_TextBox.Text =	Str_MaxFreq;
				MinimumAmpAxis_TextBox.Text =	Str_MinDB;
				MaximumAmpAxis_TextBox.Text =	Str_MaxDB;
				MinimumPhaseAxis_TextBox.Text =	Str_MinPhase;
				MaximumPhaseAxis_TextBox.Text =	Str_MaxPhase;
				Str_FlagPhase = STR_FLAG_PHASE_ON;

				Write_Axis_Dtat_To_File( Str_Full_Path_Data_FileName, sender, e );
				return;
			}
		}



		/// <summary>
		/// 描画用の軸データをファイルに書き出す
		/// </summary>
		private int Write_Axis_Dtat_To_File( string File_Full_Path, object sender, RoutedEventArgs e )
		{
			// This first writer only truncates the file to zero length; the second writer puts in
			// the content.
			using( StreamWriter sw = new System.IO.StreamWriter( File_Full_Path, false) ) {
				sw.Close();
			}
			using( StreamWriter sw2 = new System.IO.StreamWriter( File_Full_Path, false) )
			{
				sw2.WriteLine( Str_MinFreq );
				sw2.WriteLine( Str_MaxFreq );
				sw2.WriteLine( Str_MinDB );
				sw2.WriteLine( Str_MaxDB );
				sw2.WriteLine( Str_MinPhase );
				sw2.WriteLine( Str_MaxPhase );
				sw2.WriteLine( Str_FlagPhase );
				// With an empty list nothing follows the header, and the method falls through to
				// return ERROR_VAL even though the header was written.
				if ( 0 != ListBox_InputFile.Items.Count ) {
					// The count comes before the paths so a reader knows how many lines to take,
					// e.g. 2 followed by two full paths.
					sw2.WriteLine( ListBox_InputFile.Items.Count );
					foreach ( string line in ListBox_InputFile.Items ) {
						// A path that has vanished since it was dropped stops the write partway
						// through the path list. ClickExecuteButton then returns without opening
						// Window1.
						if ( false == File.Exists( line ) ) {
							ListBox_Content.Items.Clear();
							ListBox_Content.Items.Add( "Error: Can not find the file." );
							ListBox_Content.Items.Add( line );
							sw2.Close();
							return ERROR_VAL;
						}
						sw2.WriteLine( line );
					}
					sw2.Close();
					return 0;
				}
			}
			return ERROR_VAL;
		}


		/// <summary>
		/// フォーマチェック
		///		GR87が動作できない値があるので、ケア
		///			minFreq maxFreq・・・10のべき乗値でなければならない
		///			minGain maxGain・・・浮動小数点値
		///			minPhase maxPhase・・（実際の動作はさせていないので入力要求はしていない）
		///								255度振れているものを計算しようとすると落ちるので、
		///								事前チェックが必要
		/// </summary>
		private bool Check_Frequency_Value( string StrVal)
		{
			int nPosi_E, nPosi_1, nLength, n;
			string strTemp, StrTemp2;

			// Accepts a mantissa made of a single 1 with only 0s and dots around it, such as 0.1,
			// 10 or 1e3. Text after the E is not examined, so any exponent that Double.TryParse
			// accepted passes.
			strTemp = StrVal.ToUpper();
			nPosi_E = strTemp.IndexOf("E");
			if ( 0 <= nPosi_E ) {
				// 数値をEの手前まで読み出し
				strTemp = strTemp.Substring(0, nPosi_E);
				// Only the first 1 is exempt: "11" fails because its second 1 is neither 0 nor a
				// dot, and "-1" fails on the minus sign.
				nPosi_1 = strTemp.IndexOf("1");
				nLength = strTemp.Length;
				if ( 0 <= nPosi_1 ) {
					// "1"が存在するので、他の文字もチェック
					for ( n = 0; n < nLength; n++ ) {
						if ( nPosi_1 == n ) {
							continue;
                        }
						StrTemp2 = strTemp.Substring( n, 1);
						if( "0" != StrTemp2 && "." != StrTemp2) {
							return false;
                        }
					}
				}
				else {
					return false;
                }
			}
			else {
				// E記号なし
				nPosi_1 = strTemp.IndexOf("1");
				nLength = strTemp.Length;
				if ( 0 <= nPosi_1 ) {
					for ( n = 0; n < nLength; n++ ) {
						if ( nPosi_1 == n ) {
							continue;
						}
						StrTemp2 = strTemp.Substring( n, 1);
						if( "0" != StrTemp2 && "." != StrTemp2) {
							return false;
                        }
					}
				}
				else {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 計算実行ボタンイベント
		/// </summary>
		private void ClickExecuteButton(object sender, RoutedEventArgs e)
		{
			double dVal;
			string str;

			ListBox_Content.Items.Clear();

			if ( 0 >= ListBox_InputFile.Items.Count ) {
				ListBox_Content.Items.Add( "Error: None file in the input list." );
				return;
			}

			// Each box is parsed and committed to its field only if it passes, and the first
			// failure returns. Fields from boxes checked earlier keep their new values even when a
			// later box fails.
			str = MinimumFreq_TextBox.Text;
			if ( false == Double.TryParse(str, out dVal) ) {
				ListBox_Content.Items.Add( "Error : Minimum frequency input value is abnormal." );
				return;
			}
			if ( false == Check_Frequency_Value(str) ) {
				ListBox_Content.Items.Add( "Error : Minimum frequency value is not a power of 10." );
				return;
			}
			Str_MinFreq = str;

			str = MaximumFreq_TextBox.Text;
			if ( false == Double.TryParse( str, out dVal) ) {
				ListBox_Content.Items.Add( "Error :  Maximum frequency input value is abnormal." );
				return;
			}
			if ( false == Check_Frequency_Value(str) ) {
				ListBox_Content.Items.Add( "Error : Maximum frequency value is not a power of 10." );
				return;
			}
			Str_MaxFreq = str;

			str = MinimumAmpAxis_TextBox.Text;
			if ( false == Double.TryParse( str, out dVal ) ) {
				ListBox_Content.Items.Add( "Error : Minimum gain input value is abnormal." );
				return;
			}
			Str_MinDB = str;

			str = MaximumAmpAxis_TextBox.Text;
			if ( false == Double.TryParse( str, out dVal ) ) {
				ListBox_Content.Items.Add( "Error : Maximum gain input value is abnormal." );
				return;
			}
			Str_MaxDB = str;

			// The phase boxes are validated even while the toggle hides them.
			str = MinimumPhaseAxis_TextBox.Text;
			if ( false == Double.TryParse(str, out dVal) ) {
				ListBox_Content.Items.Add( "Error : Minimum phase input value is abnormal." );
				return;
			}
			Str_MinPhase = str;

			str = MaximumPhaseAxis_TextBox.Text;
			if ( false == Double.TryParse(str, out dVal) ) {
				ListBox_Content.Items.Add( "Error : Maximum phase input value is abnormal." );
				return;
			}
			Str_MaxPhase = str;

			// 描画用の軸データをファイルに書き出す
			if ( ERROR_VAL == Write_Axis_Dtat_To_File( Str_Full_Path_Data_FileName, sender, e ) ) {
				return;
			}

			// パス名用ウインドウの起動
			var win = new Window1();
			win.Owner = this;
			// ShowDialog blocks until Window1 closes.
			win.ShowDialog();
		}

		/// <summary>
		/// ファイルリストを入れるリストボックスのドロップイベント
		/// </summary>
		private void DropEvent_Input_ListBox(object sender, DragEventArgs e)
		{
			// GetData returns null when the drop carries no file list, and the check below reports
			// that.
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			ListBox_Content.Items.Clear();

			if ( false == ( sender is ListBox ) ) {
				return;
			}
			if ( null == files || 0 >= files.Length || 0 >= files[0].Length ) {
				ListBox_Content.Items.Add( "Error : Cannot get the list of file." );
				return;
			}
			int n;
			bool Flag_MatchFound;
			try {
				// The loop also stops at a null entry. Files before a bad suffix are added first,
				// but the rejection clears them together with the whole earlier list.
				for ( n = 0; n < files.Length && files[n] != null; n++ ) {
					if (false == files[n].EndsWith(".cal", StringComparison.CurrentCultureIgnoreCase)) {
						Flag_Err_MOD_File = true;
						ListBox_Content.Items.Clear();
						ListBox_Content.Items.Add("Error:　Unmatich file. Suffix is \".cal\".");
						ListBox_Content.Items.Add(files[n]);
						ListBox_InputFile.Items.Clear();
						return;
					}
					Flag_MatchFound = false;
					// Duplicates are found by exact, case-sensitive string equality.
					foreach ( string line in ListBox_InputFile.Items ) {
						if (files[n] == line ) {
							Flag_MatchFound = true;
						}
					}
					if ( false == Flag_MatchFound ) {
						ListBox_InputFile.Items.Add ( files[n] );
					}
				}
			}
			catch {
				// Any exception ends the drop silently, keeping entries already added and leaving
				// Flag_Err_MOD_File as it was.
				return;
			}
			Flag_Err_MOD_File = false;
		}


		/// <summary>
		/// ファイルリストを入れるリストボックスにドラッグ＆ドロップ処理に入った
		/// </summary>
		private void DragEnterEvent_ListBox_InputFile(object sender, DragEventArgs e)
		{
			// No type check happens here; suffixes are checked only in the drop handler.
			e.Effects = DragDropEffects.Copy;
		}


		/// <summary>
		/// ファイルリストの特定行削除ボタンイベント
		/// </summary>
		private void ClickEvent_RemoveButton(object sender, RoutedEventArgs e)
		{
			ListBox_Content.Items.Clear();
			// SelectedIndex gives the first selected row and is -1 once none is left, so the loop
			// removes every selected row one at a time.
			while ( 0 <= ListBox_InputFile.SelectedIndex ) {
				ListBox_InputFile.Items.RemoveAt(ListBox_InputFile.SelectedIndex);
			}
		}

		/// <summary>
		/// 位相描画のON/OFFボタンイベント
		/// </summary>
		private void MouseDown_Event(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			Operation_Phase_Display();
		}


		/// <summary>
		/// 位相描画をON/OFFする
		/// </summary>
		private void Operation_Phase_Display()
		{
			// Each call flips between two states. The check-box canvases, four labels and both
			// phase boxes change together, and Str_FlagPhase follows so the next file write
			// records the state.
			if ( true == Flag_ON_DisplayPhase )	{
				Canvas_CheckButton_OFF.Visibility = Visibility.Visible;
				Canvas_CheckButton_ON.Visibility = Visibility.Hidden;

				MinimumPhaseAxis_TextBox.Visibility = Visibility.Hidden;
				MaximumPhaseAxis_TextBox.Visibility = Visibility.Hidden;
				MinPhase_Lable.Visibility = Visibility.Hidden;
				MaxPhase_Lable.Visibility = Visibility.Hidden;
				MinDeg_Lable.Visibility = Visibility.Hidden;
				MaxDeg_Lable.Visibility = Visibility.Hidden;
				Flag_ON_DisplayPhase = false;
				Str_FlagPhase = STR_FLAG_PHASE_OFF;
				return;
            }
			Canvas_CheckButton_OFF.Visibility = Visibility.Hidden;
			Canvas_CheckButton_ON.Visibility = Visibility.Visible;

			MinimumPhaseAxis_TextBox.Visibility = Visibility.Visible;
			MaximumPhaseAxis_TextBox.Visibility = Visibility.Visible;
			MinPhase_Lable.Visibility = Visibility.Visible;
			MaxPhase_Lable.Visibility = Visibility.Visible;
			MinDeg_Lable.Visibility = Visibility.Visible;
			MaxDeg_Lable.Visibility = Visibility.Visible;
			Flag_ON_DisplayPhase = true;
			Str_FlagPhase = STR_FLAG_PHASE_ON;
		}


		/// <summary>
		/// ファイルリストのすべて削除ボタン
		/// </summary>
		private void ClickEvent_AllClearButton(object sender, RoutedEventArgs e)
		{
			ListBox_Content.Items.Clear();
			ListBox_InputFile.Items.Clear();
		}


		/// <summary>
		/// 指定行を１つ上に移動
		/// </summary>
		private void ClickEvent_Up_ListBox_Button(object sender, RoutedEventArgs e)
		{
			ListBox_Content.Items.Clear();
			if ( 0 > ListBox_InputFile.SelectedIndex ) {
				ListBox_Content.Items.Add("Error : Not selected the index.");
				return;
            }
			// Swaps the selected item with the one above and moves the selection with it; row 0 is
			// left as is.
			int n = ListBox_InputFile.SelectedIndex;
			if (n != 0) {
				var a = ListBox_InputFile.Items[n];
				var b = ListBox_InputFile.Items[n-1];
				ListBox_InputFile.Items[n] = b;
				ListBox_InputFile.Items[n-1] = a;
				ListBox_InputFile.SelectedIndex = n-1;
			}
		}


		/// <summary>
		/// 指定行を１つ下に移動
		/// </summary>
		private void ClickEvent_Down_ListBox_Button(object sender, RoutedEventArgs e)
		{
			ListBox_Content.Items.Clear();
			if ( 0 > ListBox_InputFile.SelectedIndex ) {
				ListBox_Content.Items.Add("Error : Not selected the index.");
				return;
            }
			int n = ListBox_InputFile.SelectedIndex;
			// Only rows before the last can move down, e.g. with 3 items n must be 0 or 1.
			if ( (ListBox_InputFile.Items.Count - 1) > n )
			{
				var a = ListBox_InputFile.Items[n];
				var b = ListBox_InputFile.Items[n+1];
				ListBox_InputFile.Items[n] = b;
				ListBox_InputFile.Items[n+1] = a;
				ListBox_InputFile.SelectedIndex = n+1;
			}
		}
	}
}

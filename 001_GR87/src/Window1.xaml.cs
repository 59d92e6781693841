/*
 * Draws gain and phase curves against a logarithmic frequency axis on a WPF canvas, and shows the
 * frequency, gain and phase under the mouse pointer. On load, Read_Data_File takes the axis
 * ranges, a phase on/off flag and a list of data file names from a settings file in the current
 * directory. DrawAxis_And_PlotData then clears the canvas and lets Draw_Axis parse the ranges and
 * draw the grid and labels. It then feeds every listed file, line by line, through
 * Analyze_Data_And_Plot into Plot_Data, which joins consecutive points with coloured segments. The
 * same redraw runs on every size change, with axis sizes scaled by the ratio of the current window
 * size to the size recorded at load. Plot_Data leaves Axis_Width, Axis_Height and the previous
 * point in fields that the mouse readouts and the next Plot_Data call rely on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GR87
{
    /// <summary>
    /// Window1.xaml  
    /// </summary>
    public partial class Window1 : Window
    {
 
        /// <summary>
        /// Returned by Read_Data_File on failure; the load handler compares against it to stop
        /// before any drawing.
        /// </summary>
        const int ERROR_VAL = -1;  
        /// <summary>
        /// Capacity of Array_Calc_FileName, so the file count read from the settings file has to
        /// stay at or below this value.
        /// </summary>
        const int MAX_LIST_FILE_NUM = 1024;   
        /// <summary>
        /// Looked up in the process's current directory, not beside the executable, by
        /// Read_Data_File.
        /// </summary>
        const string FILE_NAME_DATA = "GR87_DATA_FILE.GR87";

        // width and height of the axis
        const int WIDTH_AXIS = 560;               
        /// <summary>
        /// Both sizes are base values for the window size at load; Draw_Axis and Plot_Data multiply
        /// them by Ratio_Width and Ratio_Height and round, so at ratio 1.25 the axis becomes 700 by
        /// 338 pixels.
        /// </summary>
        const int HEIGHT_AXIS = 270;         

        // Coordinate origin of the Axis
        const int ORIGINAL_X = 104;  
        /// <summary>
        /// This point is the top-left corner of the plot area, because canvas y grows downward: the
        /// maximum gain or phase maps to ORIGINAL_Y and the minimum to ORIGINAL_Y plus the axis
        /// height.
        /// </summary>
        const int ORIGINAL_Y = 180;    

        // The first window's width and height in the initial condition
         const double COEFF_WIDTH = 1;  
        const double COEFF_HEIGHT = 1;   

        // Coordinate snd character adjustment between graphecal window  and full path size.
        const int ADJUST_LEFT_NUM = 5;
        const int ADJUST_RIGHT_NUM = 5;
        const int ADJUST_UP_NUM = 8;
        const int ADJUST_BOTTOM_NUM = 8;

        // Size of characters
        const int SIZE_CHAR_NUM = 16;
        // Adjustment of center between axis  and characters
        const int ADJUST_CENTER_NUM = 12;

        // Number of color list   
        const int MAX_COLLOR_NUM = 16;
        /// <summary>
        /// These defaults are overwritten line by line by Read_Data_File and parsed into the
        /// Double_ range fields by Draw_Axis; "10E3" parses as 10000.
        /// </summary>
        public string Str_MinFreq = "1";
        public string Str_MaxFreq = "10E3";
        public string Str_MinDB = "-20";
        public string Str_MaxDB = "80";
        public string Str_MinPhase = "-300";       
        public string Str_MaxPhase = "0";
         public string Str_Full_Path_Data_FileName;
        /// <summary>
        /// The eighth line of the settings file is compared with the ON text; any other content,
        /// including a missing line, turns the phase display off.
        /// </summary>
        const string STR_FLAG_PHASE_ON = "STR_FLAG_PHASE_TRUE";
        const string STR_FLAG_PHASE_OFF = "STR_FLAG_PHASE_FALSE";
        /// <summary>
        /// Raw flag text from the settings file, turned into Flag_ON_DisplayPhase in the load
        /// handler.
        /// </summary>
        public string Str_FlagPhase = STR_FLAG_PHASE_ON;
        public bool Flag_ON_DisplayPhase = true;

        // Expanded ratio on X-axis
        public double Ratio_Width = 0;
        // Expanded ratio on Y-axis
        public double Ratio_Height = 0;
        // Width of the first window
        public int Orginal_GraphWindow_Width = 0;
        // Height of the first window
        public int Orginal_GraphWindow_Height = 0;
        // Current width
        public int Current_GraphWindow_Width = 0;
        // Current Height
        public int Current_GraphWindow_Height = 0;
        /// <summary>
        /// Longest gain and phase tick label lengths, in characters, found while Draw_Axis runs;
        /// they set how far the rotated axis titles sit from the axis. Draw_Axis resets both to 0
        /// on each call.
        /// </summary>
        public int LengthDB_Str = 0;
        public int LengthPhase_Str = 0;
        /// <summary>
        /// Initial values only; Draw_Axis replaces them with the parsed settings strings on every
        /// redraw. A failed parse leaves 0 in the field.
        /// </summary>
        public double Double_MinFreq = 0.01;
        public double Double_MaxFreq = 100000;
        public double Double_MinDB = -20;
        public double Double_MaxDB = 80;
        public double Double_MinPhase = -240;
        public double Double_MaxPhase = 60;
         /// <summary>
         /// Alignment selectors for Draw_Text and Draw_Render_Text: TEXT_POS_LEFT aligns left,
         /// TEXT_POS_RIGHT aligns right.
         /// </summary>
         const int TEXT_POS_LEFT = 0;
        const int TEXT_POS_RIGHT = 1;
        /// <summary>
        /// Used as out targets while Analyze_Data_And_Plot parses each data line, so they hold the
        /// last point read.
        /// </summary>
        public double Double_CurrentFreq = 0;
        public double Double_CurrentDB = 0;
        public double Double_CurrentPhase = 0;
        /// <summary>
        /// Last point handed to Plot_Data; the next call draws its segments from here, so these
        /// fields carry state from one call to the next.
        /// </summary>
        public double Double_PrevFreq = 0;
        public double Double_PrevDB = 0;
        public double Double_PrevPhase = 0;
        /// <summary>
        /// Rounded axis size in pixels, set by Plot_Data on each point and read by the mouse
        /// handlers to map the pointer back to values.
        /// </summary>
        public int Axis_Width = 0;
        public int Axis_Height = 0;
        /// <summary>
        /// Number of data file names read by Read_Data_File; it bounds the loop in
        /// Catch_Calc_Data_And_Plot.
        /// </summary>
        public int CountListNum = 0;
        // File Name List for arcquired data
        public string[] Array_Calc_FileName = new string[MAX_LIST_FILE_NUM];
        /// <summary>
        /// True while the readout follows the pointer; MouseDown_Event flips it, and
        /// MouseMoveEvent_CanvasGraphic does nothing while it is false.
        /// </summary>
        public bool Flag_Follow_Mouse = true;
        /// <summary>
        /// Colour per data file, indexed by its position in the list modulo MAX_COLLOR_NUM.
        /// </summary>
        public Brush[] Array_Color = new Brush[MAX_COLLOR_NUM];
        
        // Window for the descripton of Line. 
         Window2 Window_Line_Descripston;
        // Constructor 
        public Window1()
        {
            InitializeComponent();
        }

        // Loading event of Graph window
        private void LoadEvent_GraphicWindow(object sender, RoutedEventArgs e)
        {
            // Setting of Color
            Array_Color[0] = Brushes.Blue;
            // All sixteen slots are filled here, before any plotting, because Plot_Data indexes
            // this array with the colour number chosen in Catch_Calc_Data_And_Plot.
            Array_Color[1] = Brushes.Red;
            Array_Color[2] = Brushes.Green;
            Array_Color[3] = Brushes.Magenta;
            Array_Color[4] = Brushes.CornflowerBlue;

            Array_Color[5] = Brushes.MediumVioletRed;
            Array_Color[6] = Brushes.Olive;
            Array_Color[7] = Brushes.Orange;
            Array_Color[8] = Brushes.DarkSlateGray;
            Array_Color[9] = Brushes.Peru;

            Array_Color[10] = Brushes.DeepPink;
            Array_Color[11] = Brushes.DodgerBlue;
            Array_Color[12] = Brushes.LightCoral;
            Array_Color[13] = Brushes.Gold;
            Array_Color[14] = Brushes.Navy;

            Array_Color[15] = Brushes.HotPink;
             
            // Width of the initial window
            Orginal_GraphWindow_Width = (int)Math.Round(GraphWindow.Width, MidpointRounding.AwayFromZero);
            // Height of the initial window
            Orginal_GraphWindow_Height = (int)Math.Round(GraphWindow.Height, MidpointRounding.AwayFromZero);


            // The size recorded just above is the reference for all later scaling. If the settings
            // file cannot be read, the handler returns here, so nothing is drawn and Window2 is
            // never shown.
            if( ERROR_VAL  == Read_Data_File( sender, e ))
            {
                ListBox_POI.Items.Add("Error : Cannot read the data file.");
                return;
            }

            // Only an exact match with the ON text enables phase curves, phase tick labels, phase
            // title and phase readout.
            if (STR_FLAG_PHASE_ON == Str_FlagPhase)
            {
                Flag_ON_DisplayPhase = true;
            }
            else
            {
                Flag_ON_DisplayPhase = false;
            }


            // Draw axis,  characters and data.
            DrawAxis_And_PlotData(sender, e);
            // Must follow the drawing call, because Draw_Axis sets Ratio_Width, which positions
            // the readout blocks.
            Display_TextBlock_Freq_Gain_Phase(sender, e);

            // Indicate Window2, Line description.
            Window_Line_Descripston = new Window2();
            // The second window is owned by nothing in this code; ClosedEbent_GraphWindow closes
            // it when this window closes.
            Window_Line_Descripston.Topmost = false;
            Window_Line_Descripston.Show();
            // Success is reported only when loading and plotting added no error.
            if (0 == ListBox_POI.Items.Count)
            {
                ListBox_POI.Items.Add("Completely successful.");
            }
        }

        // Changed size event
        private void SizeChangedEvent_GraphicWindow(object sender, SizeChangedEventArgs e)
        {
            // Current window's size
            Current_GraphWindow_Width = (int)Math.Round(GraphWindow.Width, MidpointRounding.AwayFromZero);
            // Every size change clears the canvas and rebuilds axes and curves, using the new
            // GraphWindow size to recompute the scale ratios.
            Current_GraphWindow_Height = (int)Math.Round(GraphWindow.Height, MidpointRounding.AwayFromZero);

            // Draw axis, characters and data..
            DrawAxis_And_PlotData(sender, e);
        }

        // Mouse Left-down event on canvas 
        private void MouseLeftDownEvent_CanvasGraphic(object sender, MouseButtonEventArgs e)
        {

        }

        // If the mouse move on the canvas.
        private void MouseMoveEvent_CanvasGraphic(object sender, MouseEventArgs e)
        {
            // Converts the pointer position back into frequency, gain and phase with the inverse
            // mappings and writes them into the three readout blocks.
            string strCandidate, strFreq, strDB, strPhase;
            double DoubleCandidate;
            double tmpDoubleVal = 0;

            // In fixed mode the readout keeps the values from the last click.
            if (false == Flag_Follow_Mouse)
            {
                return;
            }

             // Mouse dlcursor on the Canvas.
            Point pos = Mouse.GetPosition(this);
 
            // Obtain X-axis of the interested point on the canvas
            strCandidate = pos.X.ToString();

            // Converte from string to double
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain frequecny [Hz]
            Get_Freq_From_Log_Axis(ORIGINAL_X, (int)DoubleCandidate, Double_MinFreq, Double_MaxFreq, Axis_Width, ref tmpDoubleVal);

            // Example with 1 to 10000 Hz and width 560: x = 384 gives 10^(4 * 280 / 560) = 100 Hz,
            // shown as "100". The pixel value was truncated to int before the mapping.
            strFreq = Trans_EngineeringExponent(tmpDoubleVal, sender, e);
            strCandidate = "Frequency = " + strFreq + " [Hz]";

            // Setting the Textblock which show Frequency.
            this.TextBlock_CursorAxis_Freq.Text = strCandidate;


            // Obtain Y-axis of the interested point on the canvas
            strCandidate = pos.Y.ToString();

            // Converte from string to double
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain gain of Gain [dB]
            Get_DB_Phase_Val_From_Axis_Of_DB_Phase(ORIGINAL_Y, (int)DoubleCandidate, Double_MinDB, Double_MaxDB, Axis_Height, ref tmpDoubleVal);

            // Example with gain -20 to 80 dB and height 270: y = 315 gives 100 * (180 + 270 - 315)
            // / 270 - 20 = 30 dB.
            strDB = Trans_EngineeringExponent(tmpDoubleVal, sender, e);
            strCandidate = "Gain = " + strDB + " [dB]";
            
            // Setting the Textblock which show Gain.
            this.TextBlock_CursorAxis_Gain.Text = strCandidate;

        
             // Obtain Y-axis of the interested point on the canvas
            strCandidate = pos.Y.ToString();

            // Converte from string to double
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain Phase [degres]
            Get_DB_Phase_Val_From_Axis_Of_DB_Phase(ORIGINAL_Y, (int)DoubleCandidate, Double_MinPhase, Double_MaxPhase, Axis_Height, ref tmpDoubleVal);

            // The same y is mapped again with the phase range; with -300 to 0 degrees, y = 315
            // gives 300 * 135 / 270 - 300 = -150.
            strPhase = Trans_EngineeringExponent(tmpDoubleVal, sender, e);
 
            strCandidate = "Phase = " + strPhase  +   " [deg]";

            // Setting the Textblock which show Phase.
            if (true == Flag_ON_DisplayPhase)
            {
                // The phase value is computed either way, but shown only when phase display is on.
                this.TextBlock_CursorAxis_Phase.Text = strCandidate;
            }
        }

        // If the left-button of mouse down.
        private void MouseDown_Event(object sender, MouseButtonEventArgs e)
        {
            // Shows the values at the clicked point in the same way as the mouse-move handler,
            // then toggles between fixed and following mode. The click position therefore stays on
            // screen after freezing.
            string strCandidate, strFreq, strDB, strPhase;
            double DoubleCandidate;
            double tmpDoubleVal = 0;

             // Mouse dlcursor on the canvas.
            Point pos = Mouse.GetPosition(this);

            // X - axis of the point indicate on the canvas.
            strCandidate = pos.X.ToString();

            // Tramsform the string to double 
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain frequecny [Hz]
            Get_Freq_From_Log_Axis(ORIGINAL_X, (int)DoubleCandidate, Double_MinFreq, Double_MaxFreq, Axis_Width, ref tmpDoubleVal);

            strFreq = Trans_EngineeringExponent(tmpDoubleVal, sender, e); 
            
            // Text of Frequency.
            strCandidate = "Frequency = " + strFreq + " [Hz]";

            // Set the Textblock,which show Freaquency.
            this.TextBlock_CursorAxis_Freq.Text = strCandidate;

            // Y - axis of the point indicate on the canvas.
            strCandidate = pos.Y.ToString();

            // Show the point indicate on the canvas by the string.
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain  Gain [dB]
            Get_DB_Phase_Val_From_Axis_Of_DB_Phase(ORIGINAL_Y, (int)DoubleCandidate, Double_MinDB, Double_MaxDB, Axis_Height, ref tmpDoubleVal);

            strDB = Trans_EngineeringExponent(tmpDoubleVal, sender, e);

            // Text of Gain.
            strCandidate = "Gain = " + strDB + " [dB]";

            // Set the Textblock ,which shows Gain.
            this.TextBlock_CursorAxis_Gain.Text = strCandidate;

            // Y-axis of the point on the canvas.
            strCandidate = pos.Y.ToString();

            // Show the point on the canvas as the string.
            if (!double.TryParse(strCandidate, out DoubleCandidate))
            {
                ListBox_POI.Items.Add("Error : Cannot transform to double number.");
                return;
            }

            // Obtain  Phase [degree]
            Get_DB_Phase_Val_From_Axis_Of_DB_Phase(ORIGINAL_Y, (int)DoubleCandidate, Double_MinPhase, Double_MaxPhase, Axis_Height, ref tmpDoubleVal);

            strPhase = Trans_EngineeringExponent(tmpDoubleVal, sender, e);
 
            // Text of Phase.
            strCandidate = "Phase = " + strPhase +   " [deg]";

            // Set the Textblock ,which shows Phase.
            if (true == Flag_ON_DisplayPhase)
            {
                this.TextBlock_CursorAxis_Phase.Text = strCandidate;
            }
 
            // The first click freezes the readout at the clicked point, and the next one releases
            // it.
            if (Flag_Follow_Mouse == true)
            {
                Flag_Follow_Mouse = false;
 

                // Clearing removes any earlier error or success messages, leaving only the mode
                // message.
                ListBox_POI.Items.Clear();
                ListBox_POI.Items.Add("Cursor coordinates are Fixed mode");
            }
            else
            {
                Flag_Follow_Mouse = true;

                ListBox_POI.Items.Clear();
                ListBox_POI.Items.Add("Cursor coordinates are Not Fixed mode");

            }
 
        }

        // End window of Graph
        private void ClosedEbent_GraphWindow(object sender, EventArgs e)
        {
            // The null check covers a close after the load handler returned early, when Window2
            // was never created.
            if (Window_Line_Descripston != null)
            {
                Window_Line_Descripston.Close();
            }
        }
        // Display textblock in More correct size
        public void Display_TextBlock_Freq_Gain_Phase(object sender, RoutedEventArgs e)
        {
            // Stacks the three readouts 22 px apart, ending at y = 132, above the top edge at
            // ORIGINAL_Y. Only the x position scales with Ratio_Width.
            int SizeInterval = SIZE_CHAR_NUM + 6;
            int OriginalY = ORIGINAL_Y - 48;

            // At Ratio_Width 1 the blocks start at x = 204 with tops at 88, 110 and 132 for
            // frequency, gain and phase.
            TextBlock_CursorAxis_Freq.Margin = (new Thickness(ORIGINAL_X + 100.0 * Ratio_Width, OriginalY - SizeInterval * 2, 0, 0));

            TextBlock_CursorAxis_Gain.Margin = (new Thickness(ORIGINAL_X + 100.0 * Ratio_Width, OriginalY - SizeInterval, 0, 0));

            TextBlock_CursorAxis_Phase.Margin = (new Thickness(ORIGINAL_X + 100.0 * Ratio_Width, OriginalY, 0, 0));
        }
        public void DrawAxis_And_PlotData(object sender, RoutedEventArgs e)
        {
            // Clearing first is what lets each redraw start from an empty canvas; without it,
            // shapes from every resize would pile up.
            Canvas_Graphic.Children.Clear();

            // Draw axis, characters and data.
            Draw_Axis(sender, e);

            // Plotting must follow Draw_Axis, which parses the axis ranges that the coordinate
            // mappings in Plot_Data use.
            Catch_Calc_Data_And_Plot(CountListNum, sender, e);
            
        }   
        public void Catch_Calc_Data_And_Plot(int IntMaxFileNum, object sender, RoutedEventArgs e )
        {
            int i;
            int filecount = 0;

            // Files are visited in settings-file order; a file that is missing or malformed adds a
            // message and the loop moves on to the next one.
            for (i = 0; i < IntMaxFileNum; i++)
            {
                string strVal = Array_Calc_FileName[i];
                Analyze_Data_And_Plot(strVal, filecount, sender, e);
                ++filecount;

                // The colour index wraps after 16 files, so the 17th file reuses Blue, the colour
                // of the first.
                if (filecount >= MAX_COLLOR_NUM)
                {
                    filecount = 0;
                }
            }
        }
        // Analysis data and plot the data
        public void Analyze_Data_And_Plot(string FileName, int ColorNum, object sender, RoutedEventArgs e)
        {
            // Reads one data file of "frequency gain phase" lines and passes each point to
            // Plot_Data, so consecutive lines become connected segments in one colour.
            string strTemp;
            string[] strArray = new string[3] { "", "", "" };

            // A missing file only adds a message; the other files are still plotted.
            if (!File.Exists(FileName))
            {
                ListBox_POI.Items.Add("Error :  Cannot find " + FileName);
                return;
            }

            // True only for the first line, so Plot_Data starts a new curve here instead of
            // joining it to the last point of the previous file.
            bool StartFlag = true;
            using (StreamReader sr = new StreamReader(FileName))
            {
                 // Read the datas of files after all line of the file. 
                while ((strTemp = sr.ReadLine()) != null)
                {
                    strTemp = strTemp.Trim();
                    // Repeats the replacement until no double space is left, so any run of spaces
                    // becomes a single separator; tabs are not touched.
                    for (; - 1 != strTemp.IndexOf("  ") ; strTemp = strTemp.Replace("  ", " "));
                    // After trimming and collapsing, columns are split on single spaces, so only
                    // the first three fields are used and extra fields are ignored.
                    strArray = strTemp.Split(' ');

                    // An empty line becomes a single empty field and fails here, ending the file
                    // with a frequency error; segments already drawn stay on the canvas.
                    if (!double.TryParse(strArray[0],  out Double_CurrentFreq ))
                    {
                        sr.Close();
                        ListBox_POI.Items.Add("Error :  Cannot get the data of  the frequency.");
                        return;
                    }
                    if (strArray.Length < 2 || !double.TryParse(strArray[1],  out Double_CurrentDB ))
                    {
                        sr.Close();
                        ListBox_POI.Items.Add("Error :  Cannot get the data of  the gain.");
                        return;
                    }
                    if (strArray.Length < 3 || !double.TryParse(strArray[2],  out Double_CurrentPhase))
                    {
                        sr.Close();
                        ListBox_POI.Items.Add("Error :  Cannot get the data of  the phase.");
                        return;
                    }
                    // The first point is paired with itself, so its segment has zero length.
                    Plot_Data(Double_CurrentFreq, Double_CurrentDB, Double_CurrentPhase, ColorNum,  StartFlag , sender, e);
                    StartFlag = false;
                }
                sr.Close();
            }
        }
        // Plot the data
        public void Plot_Data(double Double_Freq, double Double_DB, double Double_Phase, int ColorNum, bool StartFlag, object sender, RoutedEventArgs e)
        {
            // Maps the previous and the current point to canvas pixels and draws the gain segment,
            // plus the phase segment when phase display is on. It then makes the current point the
            // previous one.
            int int_val_x1, int_val_y1, int_val_y2;

             // X-axis of log-scale
            int_val_x1 = 0;

           // Y-axis -scale
            int_val_y1 = 0;

            // Phase-scale
            int_val_y2 = 0;

            int int_prev_val_x1, int_prev_val_y1, int_prev_val_y2;

           // Prev-X-axis-of log-scale
            int_prev_val_x1 = 0;

            // Prev-Y-scale
            int_prev_val_y1 = 0;

          // Prev-Phase-scale
            int_prev_val_y2 = 0;

            bool FlagWithIn = false;
            int i = 0;

            // Magnification rate
            int IntSizeCanvas_Width = (int)Math.Round(GraphWindow.Width, MidpointRounding.AwayFromZero);
            int IntSizeCanvas_Height = (int)Math.Round(GraphWindow.Height, MidpointRounding.AwayFromZero);
            // Extended ratio of width
            Ratio_Width = 1.0 * IntSizeCanvas_Width / Orginal_GraphWindow_Width;
            // Extended ratio of height
            Ratio_Height = 1.0 * IntSizeCanvas_Height / Orginal_GraphWindow_Height;

            // Width of Axis
            double Candidate_Axis_Width = WIDTH_AXIS * Ratio_Width;

            // Height of Axis           
            double Candidate_Axis_Height = HEIGHT_AXIS * Ratio_Height;

            // The ratios and axis size are recomputed for every point from the current GraphWindow
            // size. For example, a window grown from 800 to 1000 px wide gives a ratio of 1.25 and
            // an axis width of 700. The results are left in fields for the mouse handlers.
            Axis_Width = (int)(Math.Round(Candidate_Axis_Width, MidpointRounding.AwayFromZero));
            Axis_Height = (int)(Math.Round(Candidate_Axis_Height, MidpointRounding.AwayFromZero));

            // Seeding the previous point with the current one starts a new curve without linking
            // it to whatever point came before.
            if (true == StartFlag)
            {
                Double_PrevFreq = Double_Freq;
                Double_PrevDB = Double_DB;
                Double_PrevPhase = Double_Phase;
            }
            // Convert frequency into log-scale of X-axis.
            Get_Log_Axis_Of_Freq(ORIGINAL_X, Double_PrevFreq, Double_MinFreq, Double_MaxFreq, Axis_Width, ref int_prev_val_x1);
            Get_Log_Axis_Of_Freq(ORIGINAL_X, Double_Freq, Double_MinFreq, Double_MaxFreq, Axis_Width, ref int_val_x1);

            // Convert gian into linear scale of Y-axis. 
            Get_Vertical_Axis_Of_DB_Phase(ORIGINAL_Y, Double_PrevDB, Double_MinDB, Double_MaxDB, Axis_Height, ref int_prev_val_y1);
            // Example with -20 to 80 dB and height 270: 30 dB maps to 180 + 270 - 270 * 50 / 100 =
            // 315.
            Get_Vertical_Axis_Of_DB_Phase(ORIGINAL_Y, Double_DB, Double_MinDB, Double_MaxDB, Axis_Height, ref int_val_y1);

            //Convert Phase into linear scale of Y-axis. 
            Get_Vertical_Axis_Of_DB_Phase(ORIGINAL_Y, Double_PrevPhase, Double_MinPhase, Double_MaxPhase, Axis_Height, ref int_prev_val_y2);
            Get_Vertical_Axis_Of_DB_Phase(ORIGINAL_Y, Double_Phase, Double_MinPhase, Double_MaxPhase, Axis_Height, ref int_val_y2);

            // If freqecy is within the range.
            if (Double_MinFreq <= Double_Freq && Double_MaxFreq >= Double_Freq && Double_MinFreq <= Double_PrevFreq && Double_MaxFreq >= Double_PrevFreq)
            {
                // Both ends must lie inside the frequency range; a segment with either end outside
                // is not drawn at all, for gain or phase.
                FlagWithIn = true;

                i = int_prev_val_x1;
                int prev_y1, y1;
                int val_x1;

                // Starting point of X-axis and along the X-axis.
                val_x1 = int_val_x1;

                prev_y1 = int_prev_val_y1;
                y1 = int_val_y1;

                // The coordinates come back unchanged; only FlagWithIn is set, and it says whether
                // both y values lie between the top and bottom edges.
                Modified_value_in_axis(
                 ref i,
                 ref prev_y1,
                 ref val_x1,
                 ref y1,
                 ORIGINAL_Y,
                 ORIGINAL_Y + Axis_Height,
                 ref FlagWithIn);

                if (true == FlagWithIn)
                {
                    // Gain segments are drawn 3 px thick, and phase segments in the same colour 2
                    // px thick, so the two curves can be told apart.
                    Draw_Line(i,
                              prev_y1,
                              val_x1,
                              y1,
                              3,
                              Array_Color[ColorNum]);
                }

                // The x values are reset from the originals before the phase check, so the phase
                // segment uses the same x span as the gain segment.
                i = int_prev_val_x1;
                val_x1 = int_val_x1;

      
                if (true == Flag_ON_DisplayPhase)
                {

                    // The phase check sets FlagWithIn again, so the result of the gain check has
                    // no effect here.
                    prev_y1 = int_prev_val_y2;
                    y1 = int_val_y2;
                    Modified_value_in_axis(
                        ref i,
                        ref prev_y1,
                        ref val_x1,
                        ref y1,
                        ORIGINAL_Y,
                        ORIGINAL_Y + Axis_Height,
                        ref FlagWithIn);


                    if (true == FlagWithIn)
                    {

                        Draw_Line(i,
                                  prev_y1,
                                  val_x1,
                                  y1,
                                  2,
                                  Array_Color[ColorNum]);
                    }
 

                }
               

             }

            // Assign Previous value to before value. 
            Double_PrevFreq = Double_Freq;
            // The previous point advances even when nothing was drawn, so the next segment always
            // starts at the last point read.
            Double_PrevDB = Double_DB;
            Double_PrevPhase = Double_Phase;
        }
        // Modify in the axis.
        public void Modified_value_in_axis(
            ref int x0, 
            ref int y0,
            ref int x1,
            ref int y1,
            int MinY,
            int MaxY,
            ref bool FlagWithin)
        {
              // Sets FlagWithin to true only when both y values lie within [MinY, MaxY], and to
              // false otherwise. For example, with MinY 180 and MaxY 450, y0 300 and y1 460 give
              // false, so the segment is skipped rather than shortened.
              double Highlimit, Lowerlimit, Val_y0, Val_y1;

            Highlimit = MaxY;
            Lowerlimit = MinY;

            Val_y0 = y0;
            Val_y1 = y1;   

            FlagWithin = false;

           // If the all value of Y-axix are with in .
            if( Val_y0 <= Highlimit && Val_y0 >= Lowerlimit && Val_y1 <= Highlimit && Val_y1 >= Lowerlimit )
            {
                // Both ends are inside, including values exactly on an edge.
                FlagWithin  = true;
                return;
            }
             
           // If the all value of Y-axix are  out of range of axis.
             if(Val_y0 > Highlimit || Val_y1 > Highlimit  ||Val_y0 < Lowerlimit || Val_y1 < Lowerlimit )
            {
                // Any end outside the vertical span rejects the whole segment.
                FlagWithin = false;

                  return;
            }

        }

        // Read the config file.
        public int Read_Data_File(object sender, RoutedEventArgs e) 
        {
            // Loads the axis settings and the data file list; returns 0 on success or ERROR_VAL
            // when the file is missing or the count line is not an integer.
            int i;
            string strFile_Curernt_Dir = Directory.GetCurrentDirectory();

            // The path is built with a backslash separator onto the current working directory.
            Str_Full_Path_Data_FileName = strFile_Curernt_Dir + "\\" + FILE_NAME_DATA;

            // If cannot find the file.
            if (!File.Exists(Str_Full_Path_Data_FileName))
            {
                ListBox_POI.Items.Add("Error : Cannot find the file.  " + Str_Full_Path_Data_FileName);
                return ERROR_VAL;
            }

            // Expected layout, one value per line: min frequency, max frequency, min gain, max
            // gain, min phase, max phase, phase flag, file count, then that many file names.
            using (StreamReader sr = new StreamReader(Str_Full_Path_Data_FileName))
            {
                // Read the contents of the file. 
                Str_MinFreq = sr.ReadLine();
                Str_MaxFreq = sr.ReadLine();
                Str_MinDB = sr.ReadLine();
                Str_MaxDB = sr.ReadLine();
                Str_MinPhase = sr.ReadLine();
                Str_MaxPhase = sr.ReadLine();

                Str_FlagPhase = sr.ReadLine();

                // If this line is not an integer, the method fails even though the seven settings
                // lines above were already stored in the fields.
                if (!int.TryParse(sr.ReadLine(), out CountListNum))
                {
                    // Error counter
                    return ERROR_VAL;
                }

                // Each following line is taken as a file name, exactly as written; the names are
                // checked only when Analyze_Data_And_Plot opens them.
                for (i = 0; i < CountListNum; i++)
                {
                    Array_Calc_FileName[i] = sr.ReadLine();
                }

                sr.Close();
            }

            // Success does not mean the ranges are valid numbers; Draw_Axis parses and reports
            // those separately.
            return 0;
        }
        // Even number?
        public static bool IsEven(int self)
        {
            // Used by Draw_Axis to label only the 2, 4, 6 and 8 gridlines within each decade.
            return self % 2 == 0;
        }

        // Line
        private void Draw_Line(int x1, int y1, int x2, int y2, int Stroke, Brush color)
        {
            // Adds one line shape to the canvas in canvas pixel coordinates; shapes build up until
            // DrawAxis_And_PlotData clears the canvas.
            Line line = new Line();
            line.X1 = x1;
            line.Y1 = y1;
            line.X2 = x2;
            line.Y2 = y2;
            line.StrokeThickness = Stroke;
            line.Stroke = color;
            Canvas_Graphic.Children.Add(line);
        }
        // Text
        private void Draw_Text(
            string Text,
            int x1, int y1, int width, int height,
            int Pos,
            Brush color)
        {
            // The ContentControl fixes the box at x1, y1 with the given size. TEXT_POS_LEFT aligns left,
            // TEXT_POS_RIGHT aligns right, any other value keeps the default.
            ContentControl back;
            back = new ContentControl();

            Canvas.SetLeft(back, x1);
            Canvas.SetTop(back, y1);

            back.Width = width;
            back.Height = height;

            TextBlock text_string = new TextBlock();
            text_string.Visibility = System.Windows.Visibility.Visible;
            
            text_string.Text = Text;
            text_string.Height = height;
            text_string.Width = width;   
            // Every label uses a 16 px font, the same SIZE_CHAR_NUM that callers use to size boxes
            // at 16 px per character.
            text_string.FontSize = SIZE_CHAR_NUM;
            text_string.FontFamily = new FontFamily("Meiryo");
             if (TEXT_POS_LEFT == Pos)
             {
                 text_string.TextAlignment = System.Windows.TextAlignment.Left;
 
             }
             else if (TEXT_POS_RIGHT == Pos)
             {
                 text_string.TextAlignment = System.Windows.TextAlignment.Right;
               }

              text_string.Foreground = color;

            back.Content = text_string;

             Canvas_Graphic.Children.Add(back);
        }
  

        // Render text
        private void Draw_Render_Text(string Text, int x1, int y1, int width, int height, int Pos, Brush color)
        {
            // Builds the same text box as Draw_Text but rotated to read vertically, for the gain
            // and phase axis titles.
            ContentControl back;
            back = new ContentControl();

            Canvas.SetLeft(back, x1);
            Canvas.SetTop(back, y1);

            back.Width = width;
            back.Height = height;

            TextBlock text_string = new TextBlock();
            text_string.Visibility = System.Windows.Visibility.Visible;
            text_string.Text = Text;
            text_string.Height = height;
            text_string.Width = width;
            text_string.FontSize = SIZE_CHAR_NUM;
            text_string.FontFamily = new FontFamily("Meiryo");

            if (TEXT_POS_LEFT == Pos)
            {
                text_string.TextAlignment = System.Windows.TextAlignment.Left;

            }
            else if (TEXT_POS_RIGHT == Pos)
            {
                text_string.TextAlignment = System.Windows.TextAlignment.Right;
            }
            text_string.Foreground = color;

            back.Content = text_string;

            
            // Rotating 270 degrees about the top-left corner makes the text run upward from (x1,
            // y1), with its 22 px height extending to the right. As a render transform it does not
            // change the box's layout size.
            text_string.RenderTransform = new RotateTransform() { Angle = 270, CenterX = 0, CenterY = 0 };
            Canvas_Graphic.Children.Add(back);
         }

        // Convert from frequency into log-scale of Axis in X-axis. 
        public void Get_Log_Axis_Of_Freq(int OriginalX, double Freq, double MinFreq, double MaxFreq, int Width_Axis, ref int Val_Freq_Axis)
        {
            double tmpVal;

            // Example with 1 to 10000 Hz and width 560: 100 Hz gives 104 + 560 * log10(100) /
            // log10(10000) = 104 + 280 = 384.
            tmpVal = OriginalX + Width_Axis * (Math.Log10(Freq / MinFreq) / Math.Log10(MaxFreq / MinFreq));

            Val_Freq_Axis = (int)Math.Round(tmpVal, MidpointRounding.AwayFromZero);
        }
        // Obatin frequency from the point on the axis.
        public void Get_Freq_From_Log_Axis(int OriginalX, int Int_Freq_Axis, double MinFreq, double MaxFreq, int WidthAxis, ref double Double_Freq_Val)
        {
            double tmpVal;

            // Inverse of Get_Log_Axis_Of_Freq without rounding: x = 384 gives 10^(4 * 280 / 560) =
            // 100, times MinFreq 1 = 100 Hz.
            tmpVal = Math.Log10(MaxFreq / MinFreq) * (Int_Freq_Axis - OriginalX) / WidthAxis;

            tmpVal = Math.Pow(10, tmpVal);

            Double_Freq_Val = MinFreq * tmpVal;
        }
        // Convert from gain  and phase  into  the axis of linear-scale in Y-axix.
        public void Get_Vertical_Axis_Of_DB_Phase(int OriginalY, double DB_Phase, double Min_AxisVal, double Max_AxisVal, int Height_Axis, ref int Val_Vart_Axis)
        {
            double tmpVal;

            // Max_AxisVal maps to OriginalY and Min_AxisVal to OriginalY + Height_Axis, because
            // pixel y grows downward.
            tmpVal = OriginalY + Height_Axis - Height_Axis * (DB_Phase - Min_AxisVal) / (Max_AxisVal - Min_AxisVal);

            Val_Vart_Axis = (int)Math.Round(tmpVal, MidpointRounding.AwayFromZero);
        }
        // Obatind D B-noPhase from the axis.
        public void Get_DB_Phase_Val_From_Axis_Of_DB_Phase(int OriginalY, int Int_DBPhase_Axis, double Min_AxisVal, double Max_AxisVal, int Height_Axis, ref double Val_DBPhase)
        {
            double tmpVal;

            // Inverse of the vertical mapping: the distance up from the bottom edge is scaled to
            // the value span and shifted by the minimum.
            tmpVal = OriginalY + Height_Axis - Int_DBPhase_Axis;

            tmpVal = (Max_AxisVal - Min_AxisVal) * tmpVal / Height_Axis;

            Val_DBPhase = tmpVal + Min_AxisVal;
        }
        // Modify engineering exponent.
        public string Trans_EngineeringExponent(double DoubleVal, object sender, EventArgs e)
        {
            // Formats a value with a power-of-ten exponent that is a multiple of three, so that at
            // most three digits come before the point: 100 gives "100", 1000 gives "1E3", 10000
            // gives "10E3", 0.5 gives "500E-3".
            string strRetEngineeringExponent = "";
            int IndexVal;
            double Abs_DoubleVal, Log10_DoubleVal;
            double ExpVal = 0, DecimalVal = 0;
        

            Abs_DoubleVal = Math.Abs(DoubleVal);

            // Zero has no logarithm, so it gets a fixed text.
            if (0 == Abs_DoubleVal)
            {
                strRetEngineeringExponent = "0.000";
                return strRetEngineeringExponent;
            }

            Log10_DoubleVal = Math.Log10(Abs_DoubleVal);

            // The exponent steps 0, 3, 6 and so on, up to three past the magnitude of the log,
            // until the scaled value falls in [1, 1000).
            for (IndexVal = 0; IndexVal <= (Math.Abs(Log10_DoubleVal) + 3); IndexVal += 3)
            {
                ExpVal = Math.Pow(10, IndexVal);
                
                if ( 0 <= Log10_DoubleVal)
                {
                    DecimalVal = Abs_DoubleVal / Math.Pow(10, IndexVal);

                    if ((1 <= DecimalVal) && (1000 > DecimalVal))
                   {
                       // The "###.###" format keeps up to three decimals and drops trailing zeros
                       // and a leading zero; the sign comes from DoubleVal itself.
                       strRetEngineeringExponent = string.Format("{0:###.###}", DoubleVal / ExpVal);

                        if (0 != IndexVal)
                        {
                            strRetEngineeringExponent = strRetEngineeringExponent + "E" + IndexVal.ToString();
                        }

                        return strRetEngineeringExponent;
                    }
                }
                else
                {
                    // For values below 1 the value is multiplied up instead, and a negative
                    // exponent is appended even at step 0, which can never match because the value
                    // is below 1.
                    DecimalVal = Abs_DoubleVal * Math.Pow(10, IndexVal);

                    if ((1 <= DecimalVal) && (1000 > DecimalVal))
                    {
                        strRetEngineeringExponent = string.Format("{0:###.###}", DoubleVal * ExpVal);

                        strRetEngineeringExponent = strRetEngineeringExponent + "E-" + IndexVal.ToString();
                        
                        return strRetEngineeringExponent;
                    }
                }
            }

            // If no step puts the scaled value in [1, 1000), the text stays empty.
            return strRetEngineeringExponent;
        }

        // Display axis,  characters and data.
        private void Draw_Axis(object sender, EventArgs e)
        {
            // Parses the range strings, then draws the frame, decade gridlines with frequency
            // labels, ten horizontal divisions with gain and phase labels, and the three axis
            // titles. It also sets Ratio_Width and Ratio_Height.
            LengthDB_Str = 0;
            LengthPhase_Str = 0;

            // First, read the string type data which managed by *.ini file.
            Str_MinFreq = Str_MinFreq.Trim();        
            // A frequency parse failure is reported but drawing continues with 0 in the field,
            // while a failure in any gain or phase value stops Draw_Axis.
            if( false == double.TryParse(Str_MinFreq,  out Double_MinFreq ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MinFreq.");
            }
            if( false == double.TryParse(Str_MaxFreq,  out Double_MaxFreq ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MaxFreq)");
            }
            if( false == double.TryParse(Str_MinDB,  out Double_MinDB ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MinDB");
                return;
            }
            if( false == double.TryParse(Str_MaxDB,  out Double_MaxDB ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MaxDB");
                return;
            }
            if( false == double.TryParse(Str_MinPhase,  out Double_MinPhase ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MinPhase");
                return;
            }
            if( false == double.TryParse(Str_MaxPhase,  out Double_MaxPhase ))
            {
               ListBox_POI.Items.Add("Error: TryParse() at Double_MaxPhase");
                return;
            }

            // Width and height in the current canvas.
            int CurrentWidth = (int)Math.Round(GraphWindow.Width, MidpointRounding.AwayFromZero);
            int CurrentHeight = (int)Math.Round(GraphWindow.Height, MidpointRounding.AwayFromZero);

            // Extended ration of width and height.
            Ratio_Width = 1.0 * CurrentWidth / Orginal_GraphWindow_Width;
            Ratio_Height = 1.0 * CurrentHeight / Orginal_GraphWindow_Height;

            double Candidate_Axis_Width = WIDTH_AXIS * Ratio_Width;
            double Candidate_Axis_Height = HEIGHT_AXIS * Ratio_Height;

            int Int_Width_Axis, Int_Height_Axis;

            // Length of String
            int Int_Length_String;
  
            // Rounded once here so every frame line and gridline shares the same integer size.
            Int_Width_Axis = (int)Math.Round(Candidate_Axis_Width, MidpointRounding.AwayFromZero);
            Int_Height_Axis = (int)Math.Round(Candidate_Axis_Height, MidpointRounding.AwayFromZero);

            // Draw X-axis.
            Draw_Line(ORIGINAL_X, ORIGINAL_Y, ORIGINAL_X + Int_Width_Axis, ORIGINAL_Y, 1, Brushes.Black);

            // gain up-value.
            string strVal = Double_MaxDB.ToString("0.0");

            // Label box width is 16 px per character; for "80.0" the box is 64 px wide at x = 104
            // - 64 - 5 = 35 and right-aligned, so the text ends 5 px left of the axis.
            Int_Length_String = strVal.Length;

            if (LengthDB_Str < Int_Length_String)
            {
                LengthDB_Str = Int_Length_String;
            }
            // y = ORIGINAL_Y - ADJUST_CENTER_NUM centres the 22 px label on the top
            // edge. The box is 16 px per character and right-aligned, ending 5 px left of the
            // axis.
            Draw_Text(strVal, ORIGINAL_X - SIZE_CHAR_NUM * Int_Length_String - 5 , ORIGINAL_Y - ADJUST_CENTER_NUM, SIZE_CHAR_NUM * Int_Length_String, 22, TEXT_POS_RIGHT, Brushes.Black);

            // Draw spped-Axis.
            Draw_Line(ORIGINAL_X + Int_Width_Axis, ORIGINAL_Y, ORIGINAL_X + Int_Width_Axis, ORIGINAL_Y + Int_Height_Axis, 1, Brushes.Black);

            // The right-hand scale shows phase; its top label is drawn 5 px right of the right
            // edge, left-aligned.
            strVal = Double_MaxPhase.ToString("0.0");

            Int_Length_String = strVal.Length;

             // Without phase display the right scale stays unlabelled, but the frame line is still
             // drawn.
             if( Flag_ON_DisplayPhase )
             {
                 Draw_Text(strVal, ORIGINAL_X + Int_Width_Axis + 5, ORIGINAL_Y - ADJUST_CENTER_NUM, SIZE_CHAR_NUM *Int_Length_String, 22, TEXT_POS_LEFT, Brushes.Black);
             }
 
             // X-axis
             Draw_Line(ORIGINAL_X, ORIGINAL_Y + Int_Height_Axis, ORIGINAL_X + Int_Width_Axis, ORIGINAL_Y + Int_Height_Axis, 1, Brushes.Black);

            // gain 
            strVal= Double_MinDB.ToString("0.0");

            Int_Length_String = strVal.Length;

            if (LengthDB_Str < Int_Length_String)
            {
                LengthDB_Str = Int_Length_String;
            }
             // The bottom gain label sits on the lower edge with the same 12 px centring as the
             // top one.
             Draw_Text(strVal, ORIGINAL_X - SIZE_CHAR_NUM * Int_Length_String - 5, ORIGINAL_Y + Int_Height_Axis - ADJUST_CENTER_NUM, 
                 SIZE_CHAR_NUM * Int_Length_String, 22, TEXT_POS_RIGHT, Brushes.Black);

                //Phase
            strVal=Double_MinPhase.ToString("0.0");
            
            Int_Length_String = strVal.Length;
            
            // Label lengths are tracked even when phase is hidden; the phase title that uses them
            // is then skipped.
            if (LengthPhase_Str < Int_Length_String)
            {
                LengthPhase_Str = Int_Length_String;
            }

            if (true == Flag_ON_DisplayPhase)
            {
                Draw_Text(strVal, ORIGINAL_X + Int_Width_Axis + 5, ORIGINAL_Y + Int_Height_Axis - ADJUST_CENTER_NUM, SIZE_CHAR_NUM * Int_Length_String, 22, TEXT_POS_LEFT, Brushes.Black);
            }

          // Obtain rate of log-scale of X- axis.
            double Rate_LogFreq;
                     
            // The number of decades is the rounded log ratio of the range, so 1 to 10000 Hz gives
            // 4 and gridlines run through 1, 2 and so on up to 9000 Hz.
            int X_Val = 0;
            int j;
            string ValStr;
             // Size of log-scale 10^1 -->10^2=(10^4)/(10^3)= (10^LogFreq_Max)/(10^Log Freq_Min)
            int Size_Of_LogFreq = (int)Math.Round((Math.Log10(Double_MaxFreq)- Math.Log10(Double_MinFreq)), MidpointRounding.AwayFromZero);

            // Display data of log-scale of X-axis.
            for (int LogFreq = 0; LogFreq < Size_Of_LogFreq; LogFreq++)
            {
                // Within a decade, j steps 1 to 9, giving gridlines at MinFreq times j times the
                // decade power.
                for (j = 1; j < 10; j++)
                {
                    // Obtain rate of Log-scale,
                    Rate_LogFreq = Double_MinFreq * j * Math.Pow(10, LogFreq);
                    // A range that rounds up to one more decade stops at the maximum.
                    if (Rate_LogFreq > Double_MaxFreq)
                    {
                        break;
                    }

                     // Convert frequency into log-scale of Axis in X-axis.
                    Get_Log_Axis_Of_Freq(ORIGINAL_X, Rate_LogFreq, Double_MinFreq, Double_MaxFreq, Int_Width_Axis, ref X_Val);

                    // Draw vrtical line of log-scale of X-axis.
                    if (1 == j)
                    {
                        // Decade lines are black and the others gray; the first one lands at
                        // ORIGINAL_X and forms the left edge of the frame.
                        Draw_Line(X_Val, ORIGINAL_Y, X_Val, ORIGINAL_Y + Int_Height_Axis, 1, Brushes.Black);
                    }
                    else 
                    {
                        Draw_Line(X_Val, ORIGINAL_Y, X_Val, ORIGINAL_Y + Int_Height_Axis, 1, Brushes.Gray);
                    }


                    // Display the characters of log-scale.
                    ValStr = j.ToString();

                    // The value in X-axis is even number , Display the characters.
                    if (1 != j)
                    {
                        // Only even multipliers get a digit label just under the bottom edge,
                        // which keeps the row from getting crowded.
                        if (IsEven(j))
                        {

                            Draw_Text(ValStr, X_Val - 5, ORIGINAL_Y + Int_Height_Axis + 1, ValStr.Length * SIZE_CHAR_NUM , 22, TEXT_POS_LEFT, Brushes.Black);
                        }
                    }
                    else
                    {

                         // Decade lines get their full frequency in engineering form one row
                         // lower, centred on the line; for example, 1000 Hz reads "1E3".
                         ValStr = Trans_EngineeringExponent( Rate_LogFreq, sender, e );

                         Draw_Text(ValStr, X_Val - ValStr.Length * SIZE_CHAR_NUM / 2 + 4, ORIGINAL_Y + Int_Height_Axis + SIZE_CHAR_NUM + 6 , ValStr.Length * SIZE_CHAR_NUM, 22, TEXT_POS_LEFT, Brushes.Black);
                    }
                }
            }
            // Maximum Freqency.

            // Label for the right end is MaxFreq, placed at the axis end rather than by mapping.
            // With 1 to 10000 Hz it reads "10E3".
            ValStr = Trans_EngineeringExponent( Double_MaxFreq, sender, e );
            // Drawn in the same row as the decade labels.
            Draw_Text(ValStr, ORIGINAL_X + Int_Width_Axis - ValStr.Length * SIZE_CHAR_NUM / 2 + 10, ORIGINAL_Y + Int_Height_Axis + SIZE_CHAR_NUM + 6 ,ValStr.Length * SIZE_CHAR_NUM, 22, TEXT_POS_LEFT, Brushes.Black);

            // Axis of Y
            double Rate_CanvasAxisY = Candidate_Axis_Height / 10.0;
            // Both scales are split into ten equal steps; with 0 to -300 degrees and -20 to 80 dB
            // the steps are 30 degrees and 10 dB.
            double Rate_CanvasAxisPhase = (Double_MaxPhase - Double_MinPhase) / 10.0;
            double Rate_CanvasAxisDB = (Double_MaxDB - Double_MinDB) / 10.0;

            int Y_Val;

            // Only the nine inner lines are drawn here, since the top and bottom edges got their
            // lines and labels above. With height 270, i = 1 is at y = 207, labelled "70.0" dB and
            // "-30.0" degrees.
            for (int i = 1; i < 10; i++)
            {
                // Obtain rado of linear-scale of Canvas-Y-axis
                Y_Val = (int)Math.Round(Rate_CanvasAxisY * i, MidpointRounding.AwayFromZero);


                // Gridline spacing uses the unrounded axis height, so the rows can differ from an
                // integer division by up to a pixel.
                Draw_Line(ORIGINAL_X, ORIGINAL_Y + Y_Val, ORIGINAL_X + Int_Width_Axis, ORIGINAL_Y + Y_Val, 1, Brushes.Gray);

                // gain and phase
                strVal = (Double_MaxPhase - Rate_CanvasAxisPhase * i).ToString("0.0");
                Int_Length_String = strVal.Length;

                if (true == Flag_ON_DisplayPhase)
                {
                    Draw_Text(strVal, ORIGINAL_X + Int_Width_Axis + 5, ORIGINAL_Y + Y_Val - ADJUST_CENTER_NUM, Int_Length_String * SIZE_CHAR_NUM, 22, TEXT_POS_LEFT, Brushes.Black);
                }

                if (LengthPhase_Str < Int_Length_String)
                {
                    LengthPhase_Str = Int_Length_String;
                }

                // Each gain label also updates LengthDB_Str, which later sets how far left the
                // gain title goes.
                strVal = (Double_MaxDB - Rate_CanvasAxisDB * i).ToString("0.0");

                Int_Length_String = strVal.Length;

                Draw_Text(strVal, ORIGINAL_X - SIZE_CHAR_NUM * Int_Length_String - 5, ORIGINAL_Y + Y_Val - ADJUST_CENTER_NUM, SIZE_CHAR_NUM * Int_Length_String, 22, TEXT_POS_RIGHT, Brushes.Black);

                if (LengthDB_Str < Int_Length_String)
                {
                    LengthDB_Str = Int_Length_String;
                }

               }

            // Axis X
            strVal = "Frequency [Hz]";
            // Centred under the axis, shifted 80 px right, and placed two rows below the frequency
            // labels.
            Int_Length_String = strVal.Length;
 
            Draw_Text(strVal, ORIGINAL_X + Int_Width_Axis/2 - Int_Length_String * SIZE_CHAR_NUM / 2 + 80, ORIGINAL_Y + (Int_Height_Axis + 32) + SIZE_CHAR_NUM, Int_Length_String * SIZE_CHAR_NUM, 22, TEXT_POS_LEFT, Brushes.Black);

            // Display vertical letters when Axis is Y .
            // Gain.
            strVal = "Gain [dB]";
            Int_Length_String = strVal.Length;
            // The title is moved left by 12 px per character of the longest gain label; with
            // "-20.0" (5 characters) x = 104 - 60 - 5 - 12 = 27. The y anchor is the bottom of the
            // rotated text.
            Draw_Render_Text(strVal, ORIGINAL_X - ADJUST_CENTER_NUM * LengthDB_Str - 5 - ADJUST_CENTER_NUM, ORIGINAL_Y + Int_Height_Axis / 2 + SIZE_CHAR_NUM*Int_Length_String/ 2 - 32, SIZE_CHAR_NUM *Int_Length_String, 22, TEXT_POS_LEFT, Brushes.Black);


             // Phase
            strVal = "Phase [degree]";
            Int_Length_String = strVal.Length;

            if( Flag_ON_DisplayPhase )
            {
                  // The phase title sits 10 px per character of the longest phase label past the
                  // right edge; with "-300.0" and width 560 it starts at 104 + 560 + 60 + 4 = 728.
                  Draw_Render_Text(strVal, ORIGINAL_X + Int_Width_Axis + 10 * LengthPhase_Str + 4, ORIGINAL_Y + Int_Height_Axis / 2 + SIZE_CHAR_NUM * Int_Length_String / 2 - 48, SIZE_CHAR_NUM * Int_Length_String, 21, TEXT_POS_LEFT, Brushes.Black);
             }
          }
    }
}

/*
 * Checks a machine-bound license file against this computer's network adapters, advances its
 * stage, rebinds it to the local MAC addresses and can copy the result to a directory named on the
 * command line. All the work runs in Form_Load when the form opens. It gathers local addresses,
 * reads the license file and the companion valid file from the current directory, and checks their
 * key words. It stamps the valid file with an encrypted date on first use, checks or creates
 * paired registry entries under HKEY_CURRENT_USER, and finally rewrites the license file in place.
 * Outcomes appear only as lines in the list box. EncryptString and DecryptString derive the same
 * AES key and IV from one password through GenerateKeyFromPassword.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Security.Cryptography;


namespace License_Key_Process
{
    /// <summary>
    /// Form with a message list and a Close button; processing is started by the Load event, not by
    /// user input.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Values of License_state, chosen by which license file name exists, not by the key word
        /// stored inside the file.
        /// </summary>
        public const UInt32 FREE_MODE = 0;
        public const UInt32 PAID_MODE = 1;

        /// <summary>
        /// Fixed name of the copy written into the command-line target directory.
        /// </summary>
        public const string TARGET_LICENSE_FILE_NAME_TXT = "license_CASL87.dat";
        public const string FREE_LICENSE_FILE_NAME_TXT = "license_Free_CASL87.dat";
        public const string PAID_LICENSE_FILE_NAME_TXT = "license_Paid_CASL87.dat";
        public const string INIT_DATE_TXT = "2001/01/01";
        /// <summary>
        /// Password passed to EncryptString and DecryptString for the date kept in the valid file.
        /// </summary>
        public const string PASSWORD_DATE = "AB3612Jm";
        public const string VALID_DAT_FILE_NAME_TXT = "valid_CASL87.dat";

        /// <summary>
        /// Local adapter addresses masked to 48 bits and packed from slot 0; unused slots stay
        /// zero.
        /// </summary>
        UInt64 [] Phisical_Mac_Adr = new UInt64[MAX_MAC_NUM];
        /// <summary>
        /// Addresses read from the license file after complementing and masking;
        /// DEFAULT_MAC_ADDRESS in a slot means the slot is empty.
        /// </summary>
        UInt64[] Array_Read_Mac_Adress = new UInt64[MAX_MAC_NUM];
        /// <summary>
        /// Five header words read from the license file and written back unchanged; only the first
        /// five of the 64 entries are used.
        /// </summary>
        UInt64 [] R_Dummy = new UInt64[MAX_MAC_NUM];

        /// <summary>
        /// Registry paths under HKEY_CURRENT_USER, filled in by Form_Load before the registry step.
        /// </summary>
        public string Registry_Dir_01, Registry_Name_01;
        public string Registry_Dir_02, Registry_Name_02;
        string Phisical_Mac_Address_Str;
        string License_File_Name;
        string Valid_File_Name;

        /// <summary>
        /// Key word of a paid license file; it is also the required first word of the valid file
        /// for both license kinds.
        /// </summary>
        public const UInt64 INDIVIDUAL_KEY = 14881869802692248123UL;
        /// <summary>
        /// Second word of the valid file: NOT_VALID_KEY_VALUE before first use, VALID_KEY_VALUE
        /// once a date has been stamped.
        /// </summary>
        public const UInt64 VALID_KEY_VALUE = 8973340605779643050UL;
        public const UInt64 NOT_VALID_KEY_VALUE = 18124461534231233087UL;

        public const UInt64 KEY_B = 14881869802692248123UL;
        public const UInt64 KEY_B_FREE = 9970375056094312481UL;


        /// <summary>
        /// Stage words kept in the second word of the license file; Form_Load accepts KEY_0 and
        /// KEY_1 and moves KEY_0 to KEY_1 on first binding.
        /// </summary>
        public const UInt64 KEY_0 = 18411359951645229906UL;
        public const UInt64 KEY_1 = 18020878743170960602UL;
        public const UInt64 KEY_2 = 15747123881302263590UL;
        public const UInt64 KEY_3 = 3713506660993214122UL;
        public const UInt64 KEY_4 = 12364921545171962604UL;

        public const UInt64 KEY_N = 0;

        public const UInt64 DUMMY_0 = 0;
        public const UInt64 DUMMY_1 = 0;
        public const UInt64 DUMMY_2 = 0;
        public const UInt64 DUMMY_3 = 0;
        public const UInt64 DUMMY_4 = 0;

        /// <summary>
        /// COUNT_5 is written as 16 hex digits to the Key2 registry value when a free license first
        /// creates its registry entries.
        /// </summary>
        public const UInt64 COUNT_5 = 6811419270444319291UL;
        public const UInt64 COUNT_4 = 6739361126650577185UL;
        public const UInt64 COUNT_3 = 6743864726277947697UL;
        public const UInt64 COUNT_2 = 10198125649061052705UL;
        public const UInt64 COUNT_1 = 10198970073991184682UL;
        public const UInt64 COUNT_0 = 12503975255344513313UL;

        //FFFFFFFFFFFF
        public const UInt64 DEFAULT_MAC_ADDRESS = 0x0000FFFFFFFFFFFF;

        /// <summary>
        /// Number of address slots in the license file, so a file holds 7 + 64 = 71 UInt64 words,
        /// 568 bytes.
        /// </summary>
        public const int MAX_MAC_NUM = 64;

        /// <summary>
        /// Builds the controls and wires Load to Form_Load, which does all processing.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole license process once, in this order: collect local addresses, locate
        /// files, validate the license header and bound addresses, process the valid file, decide
        /// the new stage, check or create registry entries, then rewrite the license file and
        /// optionally copy it. Each failed check adds an error line and returns early, leaving the
        /// license file unmodified.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            UInt32 License_state = 0;

            UInt64 chk_Mac;
            int i = 0;
            int j;
            int num_Phisical_Mac = 0;
            int num_Valid_Mac = 0;
            string C_Dir;
            string t_str = "";
            bool bError;

            // Element 0 is the executable path, so the first real argument, if present, is
            // array[1] and names the directory that receives a copy of the processed license.
            string[] cmds = Environment.GetCommandLineArgs();

            string[] array = new string[16];

            string target_directry = null;


            listBox1.Items.Clear();

            foreach (string item in cmds)
            {
                array[i] = item;
                i++;
            }
            if (!string.IsNullOrEmpty(array[1]))
            {
                target_directry = array[1];
            }

            // Clearing makes unused slots of Phisical_Mac_Adr read as zero, which the later slot-0
            // check treats as no usable adapter.
            for (i = 0; i < MAX_MAC_NUM; i++)
            {
                Phisical_Mac_Adr[i] = 0;
                Array_Read_Mac_Adress[i] = 0;
            }
            i = 0;
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in interfaces)
            {
                // Adapters that are either up or down are taken; other states are skipped.
                // PhysicalAddress.ToString gives unseparated hex digits, or an empty string when
                // there is no address.
                if (ni.OperationalStatus == OperationalStatus.Up || ni.OperationalStatus == OperationalStatus.Down)
                {
                    PhysicalAddress paddr = ni.GetPhysicalAddress();

                    if ("" != paddr.ToString())
                    {
                        Phisical_Mac_Address_Str = paddr.ToString();
                        chk_Mac = Convert.ToUInt64(Phisical_Mac_Address_Str, 16);
                        chk_Mac = DEFAULT_MAC_ADDRESS & chk_Mac;
                        // Only addresses whose hex form has more than six digits are kept, i.e.
                        // values of at least 0x1000000. For example 00-11-22-33-44-55 parses to
                        // 0x1122334455, ten digits, and is kept; an address that is zero except
                        // for its last byte gives at most two digits and is dropped.
                        j = chk_Mac.ToString("X").Length;
                        if (6 < j)
                        {
                            Phisical_Mac_Adr[i] = chk_Mac;
                            i++;
                        }
                    }
                }
            }
            // Count of usable local addresses; the rewrite stores exactly this many before padding
            // the remaining slots.
            num_Phisical_Mac = i;



            // The license and valid files are looked up in the working directory, which may differ
            // from the executable's directory.
            C_Dir = Directory.GetCurrentDirectory();
            if (null == C_Dir)
            {
                C_Dir = Environment.CurrentDirectory;
            }
            else if (null == C_Dir)
            {
                listBox1.Items.Add("Error.");
                listBox1.Items.Add("Cannot get current directry.");
                return;
            }
            // The paid file takes precedence: when both files exist, the paid one is processed and
            // License_state is PAID_MODE.
            License_File_Name = C_Dir + "\\" + PAID_LICENSE_FILE_NAME_TXT;
            if (true == File.Exists(License_File_Name))
            {
                License_state = PAID_MODE;
            }
            else
            {
                License_state = FREE_MODE;
                License_File_Name = C_Dir + "\\" + FREE_LICENSE_FILE_NAME_TXT;
                if (true == File.Exists(License_File_Name))
                {

                }
                else
                {
                    listBox1.Items.Clear();
                    listBox1.Items.Add("Error.");
                    listBox1.Items.Add("Cannot find the license file.");
                    return;
                }
            }

            Valid_File_Name = C_Dir + "\\" + VALID_DAT_FILE_NAME_TXT;

            if (false == File.Exists(Valid_File_Name))
            {
                listBox1.Items.Clear();
                listBox1.Items.Add("Error.");
                listBox1.Items.Add("Cannot find the valid.dat.");
                return;
            }

            // Opened for read and write because this same stream is rewritten in place at the end,
            // after the valid-file and registry steps.
            FileStream fs_b = new FileStream(License_File_Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs_b);
            
            UInt64 Chk_Key;
            UInt64 Chk_count;

            bool bResult = true;

            // Record layout, all little-endian UInt64 words: key word, stage word, five preserved
            // words, then 64 address slots.
            Chk_Key = br.ReadUInt64();
            Chk_count = br.ReadUInt64();

            for (i = 0; i < 5; i++)
            {
                R_Dummy[i] = br.ReadUInt64();
            }


            // Slots are stored complemented; complementing and masking restores the 48-bit
            // address. An empty slot is stored as 0xFFFF000000000000, which comes back as
            // DEFAULT_MAC_ADDRESS, so bResult stays true only when every slot is empty, i.e. the
            // file is not bound to any computer yet.
            for (i = 0; i < MAX_MAC_NUM; i++)
            {
                Array_Read_Mac_Adress[i] = br.ReadUInt64();
                Array_Read_Mac_Adress[i] = ~Array_Read_Mac_Adress[i];
                Array_Read_Mac_Adress[i] = DEFAULT_MAC_ADDRESS & Array_Read_Mac_Adress[i];
                if (DEFAULT_MAC_ADDRESS != Array_Read_Mac_Adress[i])
                {
                    bResult = false;
                }
            }





            // Local addresses fill from slot 0, so zero here means no adapter passed the filter
            // above.
            if (0 == Phisical_Mac_Adr[0])
            {
                listBox1.Items.Add("Error.");
                listBox1.Items.Add("LAN is not valid.");
                fs_b.Close();
                return;
            }
            bool usable_mac_add = true;
            // A bound file is accepted only when one of its stored addresses is present here.
            // usable_mac_add starts true and is cleared on the first match, so it remains true,
            // and the file is rejected, only when nothing matched.
            if (false == bResult)
            {
                for (j = 0; j < MAX_MAC_NUM; j++)
                {
                    for (i = 0; i < num_Phisical_Mac; i++)
                    {
                        if ((DEFAULT_MAC_ADDRESS != Array_Read_Mac_Adress[j])
                            && (Array_Read_Mac_Adress[j] == Phisical_Mac_Adr[i]))
                        {
                            usable_mac_add = false;
                            break;
                        }
                    }
                    if (false == usable_mac_add)
                    {
                        break;
                    }
                }
                if (true == usable_mac_add)
                {
                    listBox1.Items.Add("Error.");
                    listBox1.Items.Add("License File is Unusable.");
                    fs_b.Close();
                    return;
                }
            }

            UInt64 read_key = 0;

            // The key word decides the license kind; any other value rejects the file. read_key
            // then selects the stage rules below.
            if (INDIVIDUAL_KEY == Chk_Key)
            {
                read_key = INDIVIDUAL_KEY;
                listBox1.Items.Add("Paid License.");
            }
            else if (KEY_B_FREE == Chk_Key)
            {
                read_key = KEY_B_FREE;
                listBox1.Items.Add("Free License.");
            }
            else
            {
                listBox1.Items.Add("Error.");
                listBox1.Items.Add("License File is abnormal.");
                fs_b.Close();
                return;
            }


            {
                bError = false;

                bError = false;

                // Both kinds accept only the stage words KEY_0 and KEY_1; the paid kind also
                // reports which stage it is in.
                if (INDIVIDUAL_KEY == read_key)
                {
                    switch (Chk_count)
                    {
                        case KEY_1:
                            {
                                listBox1.Items.Add("License Stage_1. Caution Last Stage.");
                                break;
                            }
                        case KEY_0:
                            {
                                listBox1.Items.Add("License Stage_0");
                                break;
                            }
                        default:
                            {
                                listBox1.Items.Add("License File is Unusable.");
                                bError = true;
                                break;
                            }
                    }
                }
                else if (KEY_B_FREE == read_key)
                {
                    switch (Chk_count)
                    {
                        case KEY_1:
                            {
                                break;
                            }
                        case KEY_0:
                            {
                                break;
                            }
                        default:
                            {
                                listBox1.Items.Add("License File is Unusable.");
                                bError = true;
                                break;
                            }
                    }
                }
                if (true == bError)
                {
                    fs_b.Close();
                    return;
                }
            }

            // The valid file holds the key word, a state word and a length-prefixed string, as
            // written by BinaryWriter, containing the encrypted date.
            FileStream fs_b2 = new FileStream(Valid_File_Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader br2 = new BinaryReader(fs_b2);
            BinaryWriter bw2 = new BinaryWriter(fs_b2);


            UInt64 Read_Key;
            UInt64 Read_Key2;

            Read_Key = br2.ReadUInt64();
            Read_Key2 = br2.ReadUInt64();
            string DateString = br2.ReadString();
            
            // The date is decrypted as soon as it is read, whatever the state word, so the string
            // must be Base64 that decrypts with PASSWORD_DATE or DecryptString throws.
            string DateString2 = DecryptString(DateString, PASSWORD_DATE);



            if (INDIVIDUAL_KEY != Read_Key)
            {
                listBox1.Items.Add("Error. valid.dat is irregular.");
                fs_b2.Close();
                return;
            }
            string datetime;
            string datetime2;
            string datetime3;
            string datetime4;
            string datetime5;

            datetime = "";
            datetime2 = "";
            datetime3 = "";
            datetime4 = "";
            datetime5 = "";

            datetime3 = File.GetLastWriteTime(Valid_File_Name).ToShortDateString();
   
            
            DateTime dt = DateTime.Now;
            dt = dt.Date;



            // A valid file not used yet is rewritten from offset 0 with the same key word,
            // VALID_KEY_VALUE and today's date, formatted by ToShortDateString in the current
            // culture and encrypted, so later runs take the VALID_KEY_VALUE branch.
            if (NOT_VALID_KEY_VALUE == Read_Key2)
            {
                datetime = dt.ToShortDateString();

                datetime2 = EncryptString(datetime, PASSWORD_DATE);

                fs_b2.Seek(0, SeekOrigin.Begin);
                bw2.Write(INDIVIDUAL_KEY);
                bw2.Write(VALID_KEY_VALUE);
                bw2.Write(datetime2);
            }
            else if (VALID_KEY_VALUE == Read_Key2)
            {
                switch (License_state)
                {
                    case PAID_MODE:
                        {
                            datetime4 = File.GetLastWriteTime(License_File_Name).ToShortDateString();
     
                            // DateTime.Parse uses the current culture, matching the format
                            // ToShortDateString wrote as long as the culture has not changed.
                            DateTime dt1 = DateTime.Parse(DateString2);


                            dt1 = dt1.AddDays(-5);
                            datetime5 = dt1.ToShortDateString();
                            break;
                        }
                    case FREE_MODE:
                        {
                            break;
                        }
                    default:
                        {
                            listBox1.Items.Add("Error. irregular mode");
                            fs_b2.Close();
                            return;
                        }
                }
            }
            else
            {
                listBox1.Items.Add("Error. irregular mode");
                fs_b2.Close();
                return;
            }
            // Only the valid file is closed here; the license stream fs_b stays open for the
            // rewrite.
            fs_b2.Close();


            bool bUsableMac;
            UInt64 new_Key;
            bError = false;
            bUsableMac = false;
            // un_Mac is the complemented local address later stored in the registry; it starts
            // from the first local address and is replaced by a local address also found in the
            // license file.
            UInt64 un_Mac = ~Phisical_Mac_Adr[0];

            for (i = 0; i < MAX_MAC_NUM; i++)
            {
                for (j = 0; j < MAX_MAC_NUM; j++)
                {
                    if (Phisical_Mac_Adr[i] == Array_Read_Mac_Adress[j])
                    {
                        bUsableMac = true;
                        un_Mac = ~Phisical_Mac_Adr[i];
                        break;
                    }
                    if (true == bUsableMac)
                    {
                        break;
                    }
                }
            }

            // Without a matching stored address only a file still at KEY_0 may continue, i.e. one
            // being bound for the first time.
            if (KEY_0 != Chk_count)
            {
                if (false == bUsableMac)
                {
                    listBox1.Items.Add("Error.");
                    listBox1.Items.Add("Cannot find muched MAC Address");
                    return;
                }
            }

            // new_Key keeps the stage as read from the file; the registry step compares this, not
            // the advanced stage.
            new_Key = Chk_count;
            UInt64 read_stage = KEY_0;
            {
                bError = false;
                // The stage advances only when no stored address matched: KEY_0 becomes KEY_1 for
                // both kinds; with a match it is kept. Example: a fresh KEY_0 file with all slots
                // empty is written back as KEY_1 holding this computer's addresses; on the next
                // run the addresses match and it stays KEY_1, while on another computer the
                // earlier match check rejects it.
                if (false == bUsableMac)
                {
                    {
                        if (INDIVIDUAL_KEY == read_key)
                        {
                            switch (Chk_count)
                            {
                                case KEY_1:
                                    {
                                        read_stage = KEY_2;
                                        listBox1.Items.Add("License Stage_1. Caution Last Stage.");
                                        break;
                                    }
                                case KEY_0:
                                    {
                                        read_stage = KEY_1;
                                        listBox1.Items.Add("Change to Stage_1");
                                        break;
                                    }
                                default:
                                    {
                                        read_stage = 0;
                                        listBox1.Items.Add("Error.");
                                        listBox1.Items.Add("Unusable Stage");
                                        bError = true;
                                        break;
                                    }
                            }
                        }
                        else if (KEY_B_FREE == read_key)
                        {
                            switch (Chk_count)
                            {
                                case KEY_0:
                                    {
                                        read_stage = KEY_1;
                                        break;
                                    }
                                default:
                                    {
                                        read_stage = 0;
                                        listBox1.Items.Add("Error.");
                                        listBox1.Items.Add("Unusable Stage");
                                        bError = true;
                                        break;
                                    }
                            }
                        }
                        if (true == bError)
                        {
                            fs_b.Close();
                            return;
                        }
                    }
                }
                else
                {
                    read_stage = Chk_count;
                }
            }



            if (0 == read_stage)
            {
                if (false == bUsableMac)
                {
                    listBox1.Items.Add("Error.");
                    listBox1.Items.Add("License File is Unusable.");
                    fs_b.Close();
                    return;
                }
            }



            UInt64 Execute_Key = 0;
            UInt64 Execute_Key_2 = 0;
 
            // Two registry locations hold the same Key1 and Key2 values; they must either both
            // exist or both be absent.
            Registry_Dir_01 = "Software\\Velretia_01_1954_0004_0022_P02";
            Registry_Name_01 = Registry_Dir_01 + "\\" + "Velretia_License_Key_P02";
            Registry_Dir_02 = "Software\\CASL87_0021_1919";
            Registry_Name_02 = Registry_Dir_02 + "\\" + "CASL87_Execute_Key";

            RegistryKey _rKey01 = null;
            RegistryKey _rKey02 = null;
            RegistryKey _rWriteKey01 = null;
            RegistryKey _rWriteKey02 = null;


            try
            {
                // Opens the current-user hive in its 64-bit view; a failure is reported and the
                // open is attempted again below.
                _rKey01 = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                _rKey02 = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            }
            catch (System.Exception ex)
            {
                listBox1.Items.Clear();
                listBox1.Items.Add("Error.");
                listBox1.Items.Add(ex.Message);
                listBox1.Items.Add("Unusable System.");
            }
            _rKey01 = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            _rKey02 = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);


            // OpenSubKey without a writable flag opens read-only and returns null for a missing
            // subkey, which drives the three branches below.
            _rWriteKey01 = _rKey01.OpenSubKey(Registry_Name_01);
            _rWriteKey02 = _rKey02.OpenSubKey(Registry_Name_02);
            // Neither key present: a free license at its original KEY_0 stage creates both keys
            // with the complemented local address in Key1 and COUNT_5 in Key2; a free license at a
            // later stage is refused; a paid license changes nothing here.
            if ((null == _rWriteKey01) && (null == _rWriteKey02))
            {
                if (KEY_B_FREE == Chk_Key)
                {
                    if (KEY_0 == new_Key)
                    {
                        // Keys created through CreateSubKey are writable, which SetValue requires.
                        _rWriteKey01 = Registry.CurrentUser.CreateSubKey(Registry_Name_01);
                        _rWriteKey02 = Registry.CurrentUser.CreateSubKey(Registry_Name_02);
                        t_str = un_Mac.ToString("X16");
                        _rWriteKey01.SetValue("Key1", t_str, RegistryValueKind.String);
                        _rWriteKey02.SetValue("Key1", t_str, RegistryValueKind.String);
                        t_str = COUNT_5.ToString("X16");
                        _rWriteKey01.SetValue("Key2", t_str, RegistryValueKind.String);
                        _rWriteKey02.SetValue("Key2", t_str, RegistryValueKind.String);


                        _rWriteKey01.Close();
                        _rWriteKey02.Close();
                    }
                    else
                    {
                        listBox1.Items.Clear();
                        listBox1.Items.Add("Error.");
                        listBox1.Items.Add("Unusable License System.");
                        return;
                    }
                }
                else if (INDIVIDUAL_KEY == Chk_Key)
                {
                }
            }
            else if ((null != _rWriteKey01) && (null != _rWriteKey02))
            {
                if (INDIVIDUAL_KEY == Chk_Key)
                {
                }
                else
                {
                    // Read failures are listed in the list box and processing continues to the
                    // rewrite.
                    try
                    {
                        t_str = (string)_rWriteKey01.GetValue("Key1");
                        Execute_Key = Convert.ToUInt64(t_str, 16);
                        Execute_Key = ~Execute_Key;
                        t_str = (string)_rWriteKey01.GetValue("Key2");
                        Execute_Key_2 = Convert.ToUInt64(t_str, 16);
                        _rWriteKey01.Close();
                        _rWriteKey02.Close();
                    }

                    catch (UnauthorizedAccessException ex)
                    {
                        listBox1.Items.Add("UnauthorizedAccessException " + ex.Message);
                    }
                    catch (ObjectDisposedException ex)
                    {
                        listBox1.Items.Add("ObjectDisposedException " + ex.Message);
                    }
                    catch (System.IO.IOException ex)
                    {
                        listBox1.Items.Add("IOException " + ex.Message);
                    }
                    catch (System.ArgumentException ex)
                    {
                        listBox1.Items.Add("ArgumentException " + ex.Message);
                    }

                    catch (System.Exception ex)
                    {
                        listBox1.Items.Add(ex.Message);
                    }
                }
            }
            else
            {
                listBox1.Items.Clear();
                listBox1.Items.Add("Error of License.");
                return;
            }



            // Rewrites the 71-word record in place: same key word, the possibly advanced stage,
            // the five preserved words and this computer's addresses, complemented, so the file is
            // now bound to the adapters present.
            BinaryWriter wr2 = new BinaryWriter(fs_b);
            fs_b.Seek(0, SeekOrigin.Begin);
            wr2.Write(Chk_Key);
            wr2.Write(read_stage);
            for (i = 0; i < 5; i++)
            {
                wr2.Write(R_Dummy[i]);
            }

            for (i = 0; i < num_Phisical_Mac; i++)
            {
                wr2.Write(~Phisical_Mac_Adr[i]);
            }

            UInt64 dummy;
            dummy = DEFAULT_MAC_ADDRESS;
            dummy = ~dummy;

            // Pads slots num_Phisical_Mac to 63 with the empty-slot marker; with 3 local addresses
            // that is 61 words, keeping 64 slots.
            for (j = 0; j < MAX_MAC_NUM - num_Phisical_Mac; j++)
            {
                wr2.Write(dummy);
            }



            fs_b.Seek(0, SeekOrigin.Begin);
            for (i = 0; i < 7 + MAX_MAC_NUM; i++)
            {
                chk_Mac = br.ReadUInt64();
                if (i > 6 && i < 7 + MAX_MAC_NUM)
                {
                    chk_Mac = ~chk_Mac;

                }
            }



            fs_b.Close();
            // With a directory argument, the same record is written to
            // TARGET_LICENSE_FILE_NAME_TXT there; FileMode.Create creates the file or truncates an
            // existing one.
            if (false == string.IsNullOrEmpty(target_directry))
            {
                string file_name_target;
                file_name_target = target_directry + "\\" + TARGET_LICENSE_FILE_NAME_TXT;

                FileStream fs_b2_tar = new FileStream(file_name_target, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter bw2_tar = new BinaryWriter(fs_b2_tar);


                fs_b2_tar.Seek(0, SeekOrigin.Begin);
                bw2_tar.Write(Chk_Key);
                bw2_tar.Write(read_stage);
                for (i = 0; i < 5; i++)
                {
                    bw2_tar.Write(R_Dummy[i]);
                }

                for (i = 0; i < num_Phisical_Mac; i++)
                {
                    bw2_tar.Write(~Phisical_Mac_Adr[i]);
                }


                dummy = DEFAULT_MAC_ADDRESS;
                dummy = ~dummy;

                for (j = 0; j < MAX_MAC_NUM - num_Phisical_Mac; j++)
                {
                    bw2_tar.Write(dummy);
                }
                fs_b2_tar.Close();

            }
            listBox1.Items.Add("Completed the process of License File successfully.");
        }

        /// <summary>
        /// Closing the only form ends the message loop started for it.
        /// </summary>
        void Click_Exit_Button(object sender, EventArgs e)
        {
            Close();
        }




        /// <summary>
        /// 文字列をAESで暗号化する
        /// </summary>
        /// <param name="sourceString">暗号化する文字列</param>
        /// <param name="password">暗号化に使用するパスワード</param>
        /// <returns>暗号化された文字列</returns>
        public static string EncryptString(string sourceString, string password)
        {
            //RijndaelManagedオブジェクトを作成
            System.Security.Cryptography.RijndaelManaged rijndael =
                    new System.Security.Cryptography.RijndaelManaged();

            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            // Key and IV are derived from the password on each call, so equal text and password
            // always yield the same Base64 output. RijndaelManaged defaults to a 256-bit key,
            // 128-bit block, CBC mode and PKCS7 padding.
            GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //文字列をバイト型配列に変換する
            byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

            //対称暗号化オブジェクトの作成
            ICryptoTransform encryptor = rijndael.CreateEncryptor();

            //バイト型配列を暗号化する
            byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            //閉じる
            encryptor.Dispose();

            //バイト型配列を文字列に変換して返す
            return System.Convert.ToBase64String(encBytes);
        }

        /// <summary>
        /// 文字列をAESで復号化する
        /// </summary>
        /// <param name="sourceString">復号化する文字列</param>
        /// <param name="password">暗号化に使用したパスワード</param>
        /// <returns>復号化された文字列</returns>
        public static string DecryptString(string sourceString, string password)
        {
            //RijndaelManagedオブジェクトを作成
            System.Security.Cryptography.RijndaelManaged rijndael =
                   new System.Security.Cryptography.RijndaelManaged();

            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            // Uses the same derivation as EncryptString, so only its output with the same password
            // decrypts; bad input makes FromBase64String throw FormatException or the padding
            // check throw CryptographicException.
            GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //文字列をバイト型配列に戻す
            byte[] strBytes = System.Convert.FromBase64String(sourceString);

            //対称暗号オブジェクトの作成
            ICryptoTransform decryptor = rijndael.CreateDecryptor();
            byte[] decBytes = decryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            //閉じる
            decryptor.Dispose();

            //バイト型配列を文字列に戻して返す
            return System.Text.Encoding.UTF8.GetString(decBytes);
        }

        /// <summary>
        /// パスワードから共有キーと初期化ベクタを生成する
        /// </summary>
        /// <param name="password">基になるパスワード</param>
        /// <param name="keySize">共有キーのサイズ（ビット）</param>
        /// <param name="key">作成された共有キー</param>
        /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
        /// <param name="iv">作成された初期化ベクタ</param>
        private static void GenerateKeyFromPassword(string password, int keySize,
                out byte[] key, int blockSize, out byte[] iv)
        {
            //パスワードから共有キーと初期化ベクタを作成する
            //保存するsaltを決める
            byte[] salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
            //Rfc2898DeriveBytesオブジェクトを作成する
            System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes =
                new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt);
            //反復処理回数を指定する デフォルトで1000回
            deriveBytes.IterationCount = 1000;
            //共有キーと初期化ベクタを生成する
            key = deriveBytes.GetBytes(keySize / 8);
            // Key and IV come from one PBKDF2 byte stream with a fixed salt: first keySize/8 bytes
            // for the key, then blockSize/8 for the IV, 32 then 16 with the defaults. Swapping
            // these calls or changing the salt or iteration count changes both and makes stored
            // dates unreadable.
            iv = deriveBytes.GetBytes(blockSize / 8);
        }



        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Font = new System.Drawing.Font("MS UI Gothic", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.ItemHeight = 18;
            this.listBox1.Location = new System.Drawing.Point(30, 14);
            this.listBox1.Margin = new System.Windows.Forms.Padding(4);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(642, 256);
            this.listBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new System.Drawing.Point(543, 289);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(129, 39);
            this.button1.TabIndex = 1;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Click_Exit_Button);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(703, 340);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form1";
            this.Text = "License Key Process for CASL87";
            this.Load += new System.EventHandler(this.Form_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The only output channel: every status and error message of Form_Load is added here.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Not assigned in InitializeComponent, so Dispose skips it and base.Dispose releases the
        /// controls.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


    }
}

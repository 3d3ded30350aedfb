using System;
using System.Windows.Forms;
using System.IO;

namespace SGPI
{
    static class Program
    {
        //This application supports command-line arguments
        //op for open with parameter being the path
        //ed with the path for open (to begin with empty editor)
        //pr with the path of the test to open and print

        //File paths
        public static string ExeFolder = Path.GetDirectoryName(Application.ExecutablePath);
        public static string StampEditorPath = ExeFolder + "\\Stampw.exe";
        public static string ConfigPath = ExeFolder + "\\SGPI.ini";

        //Application settings
        public static int LeftLightT = 9900;
        public static int RightLightT = 9900;
        public static int CenterLightT = 9900;

        public static bool EnableEditMode = false; //Set whether to enable edit features in GUI (level shift and resolution and move points)
        public static bool EnableAdvancedMotor = false; //Enable to also use slower end motor to place drop from further away
        public static bool EnableAdvancedCond = false; //Use to enable double-analysis modes to make sure same result is given
       
        //Command line arguments
        public enum OpenTypes
        {
            None,
            Open,
            Edit,
            Print
        }

        public static OpenTypes OType = OpenTypes.None; //Default empty
        public static string OPath = "";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Settings are loaded before the form is created, so the form sees the loaded values.
            LoadApplicationSettings();
            if (args.Length>0 && args[0].Length>1)
            {
                // The path starts after a two-letter prefix and one separator character. An
                // argument of three characters or fewer leaves OPath empty.
                if (args[0].Length>3)
                {
                    OPath = args[0].Substring(3);
                }
                // The first two characters pick the mode, so an argument such as "pr:T1" gives
                // Print with OPath "T1". An unknown prefix leaves OType as None.
                switch (args[0].Substring(0, 2))
                {
                    case "op":
                        OType = OpenTypes.Open;
                        break;
                    case "ed":
                        OType = OpenTypes.Edit;
                        break;
                    case "pr":
                        OType = OpenTypes.Print;
                        break;
                }
            }
            Application.Run(new frmMain()); //Open in mode specified
        }

        public static void LoadApplicationSettings()
        {
            // A missing file is written from the current field defaults and then read back. If
            // that write fails, opening the reader fails too and the defaults stay in place.
            if (!File.Exists(ConfigPath))
            {
                SaveSettings(); //Save default settings
            }
            StreamReader R;
            try
            {
                R = new StreamReader(ConfigPath);
            }
            catch (Exception ex)
            {
                ErrorShow(ex);
                return;
            }
            int V; //threshold value read from a line
            while (R.Peek() >= 0)
            {
                string line = R.ReadLine();
                // Each line is a two-letter key followed directly by its value, so "LL9900" sets
                // LeftLightT to 9900. Lines of two characters or fewer, unknown keys and thresholds
                // that are not whole numbers are skipped, and a repeated key keeps its last value.
                if (line.Length>2)
                {
                    switch (line.Substring(0,2))
                    {
                        case "LL":
                            if (int.TryParse(line.Substring(2), out V)) LeftLightT = V;
                            break;
                        case "LR":
                            if (int.TryParse(line.Substring(2), out V)) RightLightT = V;
                            break;
                        case "LC":
                            if (int.TryParse(line.Substring(2), out V)) CenterLightT = V;
                            break;
                        case "MT":
                            // Only a value of exactly "0" turns the flag off. Any other value
                            // turns it on.
                            if (line.Substring(2)=="0")
                            {
                                EnableAdvancedMotor = false;
                            }
                            else
                            {
                                EnableAdvancedMotor = true;
                            }
                            break;
                        case "CN":
                            if (line.Substring(2) == "0")
                            {
                                EnableAdvancedCond = false;
                            }
                            else
                            {
                                EnableAdvancedCond = true;
                            }
                            break;
                        case "ED":
                            if (line.Substring(2) == "0")
                            {
                                EnableEditMode = false;
                            }
                            else
                            {
                                EnableEditMode = true;
                            }
                            break;
                    }
                }
            }
            R.Close();
        }

        public static void ErrorShow(Exception e)
        {
            MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
        }

        public static void SaveSettings()
        {
            StreamWriter W;
            try
            {
                W = new StreamWriter(ConfigPath);
            }
            catch (Exception ex)
            {
                ErrorShow(ex);
                return;
            }
            // Line order does not matter, because the reader looks each value up by its key.
            W.WriteLine("LL" + LeftLightT.ToString());
            W.WriteLine("LC" + CenterLightT.ToString());
            W.WriteLine("LR" + RightLightT.ToString());
            // Flags are written as 1 or 0 to match the reader's "0" test.
            int D = 0;
            if (EnableEditMode)
            {
                D = 1;
            }
            else
            {
                D = 0;
            }
            W.WriteLine("ED" + D.ToString());
            if (EnableAdvancedMotor)
            {
                D = 1;
            }
            else
            {
                D = 0;
            }
            W.WriteLine("MT" + D.ToString());
            if (EnableAdvancedCond)
            {
                D = 1;
            }
            else
            {
                D = 0;
            }
            W.WriteLine("CN" + D.ToString());
            W.Flush();
            W.Close();
        }
    }
}

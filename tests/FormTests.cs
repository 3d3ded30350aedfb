/*
 * UI tests that create the forms directly on a Windows Forms synchronization context, each test
 * starting with a config path that does not exist and edit mode off. They cover saving, defaulting
 * and validating options, opening and editing a test in the main window, printing from the command
 * line into a PDF, and the sensor monitor against the scribbler program or with no robot present.
 * WaitFor pumps the message loop while it polls, so work the forms queue can run. Timers close the
 * windows that blocking calls wait on, so those calls return.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SGPI.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Folder four levels above the output directory that holds the Stampw and scribbler
        /// executables the sensor tests start.
        /// </summary>
        private static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. Creating a
        /// temp file and then deleting it yields a unique config path with no file behind it.
        /// </summary>
        public FormTests()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Program.ConfigPath = Path.GetTempFileName();
            File.Delete(Program.ConfigPath);
            Program.EnableEditMode = false;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Controls.Find searches child controls recursively. Indexing [0] throws when no
            // control has that name, which fails the test.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Polls for up to 60 seconds, calling DoEvents between checks so queued form work runs.
        /// The final assert is what turns a timeout into a failure.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// With no config file, saving must hide the dialog and write the typed threshold as LL1234
        /// and the ticked checkbox as MT1.
        /// </summary>
        [Fact]
        public void OptionsSaveWritesTypedThresholdAndTickedFlag()
        {
            using (frmOptions options = new frmOptions())
            {
                options.Show();
                Find<TextBox>(options, "txtLightLeft").Text = "1234";
                Find<CheckBox>(options, "chkMotor").Checked = true;
                Find<Button>(options, "btnSave").PerformClick();
                Assert.False(options.Visible);
            }
            string[] lines = File.ReadAllLines(Program.ConfigPath);
            Assert.Contains("LL1234", lines);
            Assert.Contains("MT1", lines);
        }

        /// <summary>
        /// The file's values appear once the dialog is shown, and Default puts back 9900. Cancel
        /// must then leave the file byte for byte as it was.
        /// </summary>
        [Fact]
        public void OptionsDefaultThenCancelLeavesTheFile()
        {
            File.WriteAllText(Program.ConfigPath, "LL100\r\nMT1\r\n");
            using (frmOptions options = new frmOptions())
            {
                options.Show();
                Assert.Equal("100", Find<TextBox>(options, "txtLightLeft").Text);
                Find<Button>(options, "btnDefault").PerformClick();
                Assert.Equal("9900", Find<TextBox>(options, "txtLightLeft").Text);
                Find<Button>(options, "btnCancel").PerformClick();
            }
            Assert.Equal("LL100\r\nMT1\r\n", File.ReadAllText(Program.ConfigPath));
        }

        /// <summary>
        /// Both "12a" and 65536 fall back to "0" with the caret after it at position 1, while
        /// 65535, the largest 16-bit value, is kept.
        /// </summary>
        [Fact]
        public void OptionsThresholdKeepsOnlyA16bitNumber()
        {
            using (frmOptions options = new frmOptions())
            {
                options.Show();
                TextBox left = Find<TextBox>(options, "txtLightLeft");
                left.Text = "12a";
                Assert.Equal("0", left.Text);
                Assert.Equal(1, left.SelectionStart);
                left.Text = "65536";
                Assert.Equal("0", left.Text);
                left.Text = "65535";
                Assert.Equal("65535", left.Text);
            }
        }

        /// <summary>
        /// Main is private, so it is invoked by reflection with the argument "x" and blocks while
        /// the main window runs. The timer closes every frmMain every 200 ms so the call returns,
        /// and OType must still be None afterwards.
        /// </summary>
        [Fact]
        public void StartWithAOneLetterArgumentOpensTheMainWindow()
        {
            Program.OType = Program.OpenTypes.None;
            bool opened = false;
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 200 };
            close.Tick += (s, e) =>
            {
                foreach (frmMain main in Application.OpenForms.OfType<frmMain>().ToArray())
                {
                    opened = true;
                    main.Close();
                }
            };
            close.Start();
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "x" } });
            close.Stop();
            Assert.True(opened);
            Assert.Equal(Program.OpenTypes.None, Program.OType);
        }

        [Fact]
        public void OpenShowsTheFileReadOnly()
        {
            string path = Path.GetTempFileName();
            // Open mode must show the file unchanged, make the box read-only and put the path in
            // the title.
            File.WriteAllText(path, "MOVE 10\r\nTURN 90");
            Program.OType = Program.OpenTypes.Open;
            Program.OPath = path;
            using (frmMain main = new frmMain())
            {
                main.Show();
                TextBox text = Find<TextBox>(main, "txtTest");
                Assert.Equal("MOVE 10\r\nTURN 90", text.Text);
                Assert.True(text.ReadOnly);
                Assert.Equal("SGPI - " + path, main.Text);
            }
        }

        [Fact]
        public void EditThenSaveWritesTheFile()
        {
            // The fresh file name does not exist yet, so the file can only exist afterwards
            // because Save created it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Program.OType = Program.OpenTypes.Edit;
            Program.OPath = path;
            using (frmMain main = new frmMain())
            {
                main.Show();
                TextBox text = Find<TextBox>(main, "txtTest");
                Assert.False(text.ReadOnly);
                text.Text = "BEEP";
                ((ToolStripMenuItem)Find<MenuStrip>(main, "menuStrip1").Items["mnuFile"]).DropDownItems["mnuSave"].PerformClick();
            }
            Assert.Equal("BEEP", File.ReadAllText(path));
        }

        [Fact]
        public void PrintFromTheCommandLineMakesAPdfOfTheFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "FORWARD 5\nLEFT 3\n");
            // The test expects printing to produce a PDF in the PDF folder under HOME.
            string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // The start time is moved back one second so a file written in the same second as the
            // launch still counts as new.
            DateTime start = DateTime.Now.AddSeconds(-1);
            // Runs the built assembly under mono in its own process, passing the file as a pr:
            // argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(frmMain).Assembly.Location + "\" \"pr:" + path + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process sgpi = Process.Start(info);
            try
            {
                Func<string> pdf = () => Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder, "*.pdf").FirstOrDefault(f => File.GetLastWriteTime(f) > start) : null;
                WaitFor(() => pdf() != null);
                // The extra second lets the PDF finish writing before pdftotext extracts its text
                // to standard output.
                Thread.Sleep(1000);
                Process text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf() + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
                string printed = text.StandardOutput.ReadToEnd();
                Assert.Contains("FORWARD 5", printed);
                Assert.Contains("LEFT 3", printed);
            }
            finally
            {
                // The launched process keeps running after it prints, so it is killed whether or
                // not the asserts pass.
                sgpi.Kill();
            }
        }

        [Fact]
        public void SensorMonitorShowsTheRobotsReadings()
        {
            // A unique temp path is passed to the scribbler program and through SCRIBBLER_PORT.
            // The test waits for a file to appear at that path before showing the monitor.
            string port = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Program.StampEditorPath = Path.Combine(Stubs, "Stampw");
            Environment.SetEnvironmentVariable("SCRIBBLER_PORT", port);
            Process robot = Process.Start(Path.Combine(Stubs, "scribbler"), port + " LL2500 LC12000 LR300 OL1 OR0 NL0 NR1");
            try
            {
                frmSensor sensor = new frmSensor();
                WaitFor(() => File.Exists(port));
                sensor.Show();
                // The test expects readings 2500 and 300 to show as 7500 and 9700, 12000 to show
                // as 0, and the flags 1 and 0 to show as Yes and No.
                WaitFor(() => Find<TextBox>(sensor, "txtLightRight").Text == "9700" && Find<TextBox>(sensor, "txtLightLeft").Text == "7500");
                Assert.Equal("0", Find<TextBox>(sensor, "txtLightCenter").Text);
                Assert.Equal(7500, Find<VerticalProgressBar.VerticalProgressBar>(sensor, "pbLeft").Value);
                Assert.Equal(new[] { "Yes", "No", "No", "Yes" }, new[] { "txtObsLeft", "txtObsRight", "txtLineLeft", "txtLineRight" }.Select(n => Find<TextBox>(sensor, n).Text));
                Find<Button>(sensor, "btnClose").PerformClick();
                Assert.False(sensor.Visible);
            }
            finally
            {
                robot.Kill();
            }
        }

        [Fact]
        public void SensorMonitorWithNoRobotSaysSoAndCloses()
        {
            Program.StampEditorPath = Path.Combine(Stubs, "Stampw");
            // SCRIBBLER_PORT points at a path where nothing is listening, so the monitor finds no
            // robot.
            Environment.SetEnvironmentVariable("SCRIBBLER_PORT", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            string said = null;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                // Every open form other than the monitor is closed, and its title and private
                // msgbox_text field, read through reflection, are recorded as what was said.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !(f is frmSensor)).ToArray())
                {
                    said = open.Text + ": " + open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                    open.Close();
                }
            };
            answer.Start();
            using (frmSensor sensor = new frmSensor())
            {
                sensor.Show();
                // The monitor is expected to hide itself after the message is dismissed.
                WaitFor(() => !sensor.Visible);
            }
            answer.Stop();
            Assert.Equal("SGPI: Please verify that Scribbler is connected and turned on.", said);
        }
    }
}

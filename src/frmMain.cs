/*
 * Shows a test file in a multiline text box where it can be viewed, edited, saved and printed,
 * with the file's path and open mode read from Program when the form loads. The Load handler uses
 * them to set the title, the read-only state and whether Save is enabled, and to decide whether to
 * read the file and then print it. Printing copies the box's lines into two shared fields.
 * PrintTest resets them, and the PrintPage handler advances through them page by page. The Tools
 * menu opens the sensor monitor and the options dialog modally, and Validate16bit is a static
 * helper for threshold text boxes.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

#endregion

namespace SGPI
{
    public class frmMain : Form
    {
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuSave;
        private ToolStripMenuItem mnuPrint;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuSensor;
        private ToolStripMenuItem mnuOptions;
        private TextBox txtTest;
        private PrintDocument pdTest;

        private string[] printLines; //lines of the test being printed
        private int printLine; //next line to print

        /// <summary>
        /// Program.OType and Program.OPath must be set before the form is shown, because the Load
        /// handler reads them.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem();
            this.mnuSave = new ToolStripMenuItem();
            this.mnuPrint = new ToolStripMenuItem();
            this.mnuTools = new ToolStripMenuItem();
            this.mnuSensor = new ToolStripMenuItem();
            this.mnuOptions = new ToolStripMenuItem();
            this.txtTest = new TextBox();
            this.pdTest = new PrintDocument();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.mnuFile,
            this.mnuTools});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(584, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuSave,
            this.mnuPrint});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Text = "&Save";
            this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
            // 
            // mnuPrint
            // 
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.Text = "&Print";
            this.mnuPrint.Click += new EventHandler(this.mnuPrint_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuSensor,
            this.mnuOptions});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Text = "&Tools";
            // 
            // mnuSensor
            // 
            this.mnuSensor.Name = "mnuSensor";
            this.mnuSensor.Text = "&Sensor Monitor";
            this.mnuSensor.Click += new EventHandler(this.mnuSensor_Click);
            // 
            // mnuOptions
            // 
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Text = "&Options";
            this.mnuOptions.Click += new EventHandler(this.mnuOptions_Click);
            // 
            // txtTest
            // 
            this.txtTest.Dock = DockStyle.Fill;
            this.txtTest.Multiline = true;
            this.txtTest.Name = "txtTest";
            this.txtTest.ScrollBars = ScrollBars.Both;
            this.txtTest.TabIndex = 1;
            this.txtTest.WordWrap = false;
            // 
            // pdTest
            // 
            this.pdTest.PrintPage += new PrintPageEventHandler(this.pdTest_PrintPage);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 362);
            this.Controls.Add(this.txtTest);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SGPI";
            this.Load += new EventHandler(this.frmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //function to validate a threshold box
        //validates that the value entered is a 16bit no.
        public static void Validate16bit(TextBox txt)
        {
            // NumberStyles.None also rejects signs, spaces and an empty box, all of which become
            // "0". Since "0" parses, running the check again leaves the box alone.
            ushort value;
            // Anything but a whole number from 0 to 65535 becomes 0, with the caret at its end.
            if (!ushort.TryParse(txt.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                txt.Text = "0";
                txt.SelectionStart = txt.Text.Length;
            }
        }

        //event on form load
        //opens the test in the mode given on the command line
        private void frmMain_Load(object sender, EventArgs e)
        {
            if (Program.OPath != "")
            {
                Text = "SGPI - " + Program.OPath;
            }
            // The box can be edited either when edit mode is enabled globally or when the file was
            // opened for editing.
            txtTest.ReadOnly = !(Program.EnableEditMode || Program.OType == Program.OpenTypes.Edit);
            mnuSave.Enabled = Program.OPath != "";
            // Only Open and Print read the file, so Edit starts from an empty box. A failed read
            // returns early, so nothing is printed.
            if (Program.OType == Program.OpenTypes.Open || Program.OType == Program.OpenTypes.Print)
            {
                try
                {
                    txtTest.Text = File.ReadAllText(Program.OPath); //shows the test
                }
                catch (Exception ex)
                {
                    Program.ErrorShow(ex);
                    return;
                }
            }
            if (Program.OType == Program.OpenTypes.Print)
            {
                PrintTest();
            }
        }

        //function to print the test on the default printer
        private void PrintTest()
        {
            // Both fields must be set before Print. PrintPage reads them, and resetting printLine
            // makes a second print start again from the top.
            printLines = txtTest.Lines;
            printLine = 0;
            try
            {
                pdTest.Print();
            }
            catch (Exception ex) //no printer
            {
                Program.ErrorShow(ex);
            }
        }

        //event on print page
        //draws the test line by line, as many lines as fit on the page
        private void pdTest_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The height is measured on the printer's graphics, so line spacing follows the
            // printer rather than the screen.
            float lineHeight = txtTest.Font.GetHeight(e.Graphics);
            float y = e.MarginBounds.Top;
            // A line is drawn only if it ends at or above the bottom margin. With top 100, bottom
            // 1000 and height 20, the last line fits at y 980, which gives 45 lines per page.
            while (printLine < printLines.Length && y + lineHeight <= e.MarginBounds.Bottom)
            {
                e.Graphics.DrawString(printLines[printLine], txtTest.Font, Brushes.Black, e.MarginBounds.Left, y);
                printLine++;
                y += lineHeight;
            }
            // Setting HasMorePages makes printing call this handler again, continuing from
            // printLine. Empty text has no lines, so it prints one blank page.
            e.HasMorePages = printLine < printLines.Length;
        }

        //event on save click
        //writes the test to its path
        private void mnuSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Save is enabled only when a path was given, so this always writes to that path
                // and overwrites the file.
                File.WriteAllText(Program.OPath, txtTest.Text);
            }
            catch (Exception ex)
            {
                Program.ErrorShow(ex);
            }
        }

        //event on print click
        private void mnuPrint_Click(object sender, EventArgs e)
        {
            PrintTest();
        }

        //event on sensor monitor click
        //opens the sensor monitor
        private void mnuSensor_Click(object sender, EventArgs e)
        {
            // The dialog is modal with this form as owner, and using disposes it once it closes.
            using (frmSensor sensor = new frmSensor())
            {
                sensor.ShowDialog(this);
            }
        }

        //event on options click
        //opens the options dialog
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            using (frmOptions options = new frmOptions())
            {
                options.ShowDialog(this);
            }
        }
    }
}

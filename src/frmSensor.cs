#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SGPI
{
    /// <summary>
    /// Sensor monitor. Lines from the serial port are parsed on a background worker, and the
    /// display is refreshed through ProgressChanged.
    /// </summary>
    public class frmSensor : System.Windows.Forms.Form
    {
        private IContainer components;
        private Label label1;
        private GroupBox groupBox1;
        private TextBox txtObsRight;
        private TextBox txtObsLeft;
        private Label label3;
        private Label label2;
        private GroupBox groupBox2;
        private TextBox txtLineRight;
        private TextBox txtLineLeft;
        private Label label4;
        private Label label5;
        private GroupBox groupBox3;
        private TextBox txtLightLeft;
        private VerticalProgressBar.VerticalProgressBar pbLeft;
        private Label label8;
        private TextBox txtLightRight;
        private VerticalProgressBar.VerticalProgressBar pbRight;
        private Label label7;
        private TextBox txtLightCenter;
        private VerticalProgressBar.VerticalProgressBar pbCenter;
        private Label label6;
        private Button btnClose;
        private BackgroundWorker bkw;
        private Label label9;

        private System.IO.Ports.SerialPort sp; //serial port connected to Scribbler
        private Sensor sen; //global sensor reading object
        private bool done; //set when the sensor monitor is closing

        public frmSensor()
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSensor));
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.txtObsRight = new TextBox();
            this.txtObsLeft = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.groupBox2 = new GroupBox();
            this.txtLineRight = new TextBox();
            this.txtLineLeft = new TextBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.groupBox3 = new GroupBox();
            this.label8 = new Label();
            this.txtLightRight = new TextBox();
            this.pbRight = new VerticalProgressBar.VerticalProgressBar();
            this.label7 = new Label();
            this.txtLightCenter = new TextBox();
            this.pbCenter = new VerticalProgressBar.VerticalProgressBar();
            this.label6 = new Label();
            this.txtLightLeft = new TextBox();
            this.pbLeft = new VerticalProgressBar.VerticalProgressBar();
            this.btnClose = new Button();
            this.bkw = new BackgroundWorker();
            this.label9 = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(112, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Current Sensor Values";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtObsRight);
            this.groupBox1.Controls.Add(this.txtObsLeft);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new Point(15, 34);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(298, 66);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Obstacle Sensor";
            // 
            // txtObsRight
            // 
            this.txtObsRight.BackColor = SystemColors.ControlLightLight;
            this.txtObsRight.Location = new Point(262, 25);
            this.txtObsRight.Name = "txtObsRight";
            this.txtObsRight.ReadOnly = true;
            this.txtObsRight.Size = new Size(26, 20);
            this.txtObsRight.TabIndex = 4;
            // 
            // txtObsLeft
            // 
            this.txtObsLeft.BackColor = SystemColors.ControlLightLight;
            this.txtObsLeft.Location = new Point(109, 25);
            this.txtObsLeft.Name = "txtObsLeft";
            this.txtObsLeft.ReadOnly = true;
            this.txtObsLeft.Size = new Size(26, 20);
            this.txtObsLeft.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(160, 29);
            this.label3.Name = "label3";
            this.label3.Size = new Size(98, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Obstacle on Right?";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(15, 29);
            this.label2.Name = "label2";
            this.label2.Size = new Size(91, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Obstacle on Left?";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtLineRight);
            this.groupBox2.Controls.Add(this.txtLineLeft);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new Point(15, 116);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(298, 66);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Line Sensor";
            // 
            // txtLineRight
            // 
            this.txtLineRight.BackColor = SystemColors.ControlLightLight;
            this.txtLineRight.Location = new Point(262, 22);
            this.txtLineRight.Name = "txtLineRight";
            this.txtLineRight.ReadOnly = true;
            this.txtLineRight.Size = new Size(26, 20);
            this.txtLineRight.TabIndex = 4;
            // 
            // txtLineLeft
            // 
            this.txtLineLeft.BackColor = SystemColors.ControlLightLight;
            this.txtLineLeft.Location = new Point(109, 25);
            this.txtLineLeft.Name = "txtLineLeft";
            this.txtLineLeft.ReadOnly = true;
            this.txtLineLeft.Size = new Size(26, 20);
            this.txtLineLeft.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(182, 25);
            this.label4.Name = "label4";
            this.label4.Size = new Size(76, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Line on Right?";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(34, 28);
            this.label5.Name = "label5";
            this.label5.Size = new Size(69, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Line on Left?";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.txtLightRight);
            this.groupBox3.Controls.Add(this.pbRight);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtLightCenter);
            this.groupBox3.Controls.Add(this.pbCenter);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtLightLeft);
            this.groupBox3.Controls.Add(this.pbLeft);
            this.groupBox3.Location = new Point(328, 34);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(195, 148);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Light Sensor";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(146, 27);
            this.label8.Name = "label8";
            this.label8.Size = new Size(32, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "Right";
            // 
            // txtLightRight
            // 
            this.txtLightRight.BackColor = SystemColors.ControlLightLight;
            this.txtLightRight.Location = new Point(143, 114);
            this.txtLightRight.Name = "txtLightRight";
            this.txtLightRight.ReadOnly = true;
            this.txtLightRight.Size = new Size(38, 20);
            this.txtLightRight.TabIndex = 11;
            // 
            // pbRight
            // 
            this.pbRight.BackColor = SystemColors.ControlLightLight;
            this.pbRight.BorderStyle = VerticalProgressBar.BorderStyles.Classic;
            this.pbRight.Color = Color.ForestGreen;
            this.pbRight.Location = new Point(149, 45);
            this.pbRight.Maximum = 10000;
            this.pbRight.Minimum = 0;
            this.pbRight.Name = "pbRight";
            this.pbRight.Size = new Size(27, 63);
            this.pbRight.Step = 10;
            this.pbRight.Style = VerticalProgressBar.Styles.Solid;
            this.pbRight.TabIndex = 10;
            this.pbRight.Value = 10000;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(78, 27);
            this.label7.Name = "label7";
            this.label7.Size = new Size(38, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "Center";
            // 
            // txtLightCenter
            // 
            this.txtLightCenter.BackColor = SystemColors.ControlLightLight;
            this.txtLightCenter.Location = new Point(78, 114);
            this.txtLightCenter.Name = "txtLightCenter";
            this.txtLightCenter.ReadOnly = true;
            this.txtLightCenter.Size = new Size(38, 20);
            this.txtLightCenter.TabIndex = 8;
            // 
            // pbCenter
            // 
            this.pbCenter.BackColor = SystemColors.ControlLightLight;
            this.pbCenter.BorderStyle = VerticalProgressBar.BorderStyles.Classic;
            this.pbCenter.Color = Color.ForestGreen;
            this.pbCenter.Location = new Point(84, 45);
            this.pbCenter.Maximum = 10000;
            this.pbCenter.Minimum = 0;
            this.pbCenter.Name = "pbCenter";
            this.pbCenter.Size = new Size(27, 63);
            this.pbCenter.Step = 10;
            this.pbCenter.Style = VerticalProgressBar.Styles.Solid;
            this.pbCenter.TabIndex = 7;
            this.pbCenter.Value = 10000;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(22, 27);
            this.label6.Name = "label6";
            this.label6.Size = new Size(25, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Left";
            // 
            // txtLightLeft
            // 
            this.txtLightLeft.BackColor = SystemColors.ControlLightLight;
            this.txtLightLeft.Location = new Point(15, 114);
            this.txtLightLeft.Name = "txtLightLeft";
            this.txtLightLeft.ReadOnly = true;
            this.txtLightLeft.Size = new Size(38, 20);
            this.txtLightLeft.TabIndex = 5;
            // 
            // pbLeft
            // 
            this.pbLeft.BackColor = SystemColors.ControlLightLight;
            this.pbLeft.BorderStyle = VerticalProgressBar.BorderStyles.Classic;
            this.pbLeft.Color = Color.ForestGreen;
            this.pbLeft.Location = new Point(21, 45);
            this.pbLeft.Maximum = 10000;
            this.pbLeft.Minimum = 0;
            this.pbLeft.Name = "pbLeft";
            this.pbLeft.Size = new Size(27, 63);
            this.pbLeft.Step = 10;
            this.pbLeft.Style = VerticalProgressBar.Styles.Solid;
            this.pbLeft.TabIndex = 0;
            this.pbLeft.Value = 10000;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(450, 188);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(74, 29);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // bkw
            // 
            this.bkw.DoWork += new DoWorkEventHandler(this.bkw_DoWork);
            this.bkw.ProgressChanged += new ProgressChangedEventHandler(this.bkw_ProgressChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(12, 196);
            this.label9.Name = "label9";
            this.label9.Size = new Size(427, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "DO NOT DISCONNECT SCRIBBLER WHILE SENSOR MONITOR IS OPEN";
            // 
            // frmSensor
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(535, 225);
            this.ControlBox = false;
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSensor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Scribbler Sensor Monitor";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.frmSensor_FormClosing);
            this.Load += new EventHandler(this.frmSensor_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void LoadSensorValues() //shows the sensor readings in the sensor monitor
        {
            // Each box shows the latest value seen for its tag, so fields may come from different
            // passes.
            // Any nonzero reading counts as Yes.
            if (sen.ObsLeft == 0)
                //checks the value of the object sensor
            {
                txtObsLeft.Text = "No";//object not present
            }
            else
            {
                txtObsLeft.Text = "Yes";//object present
            }

            if (sen.ObsRight == 0)
                //checks the value of the object sensor
            {
                txtObsRight.Text = "No";//object not present
            }
            else
            {
                txtObsRight.Text = "Yes";//object present
            }

            if (sen.LineLeft == 0)
                //checks the value of the line sensor
            {
                txtLineLeft.Text = "No";//line not detected
            }
            else
            {
                txtLineLeft.Text = "Yes";//line detected
            }

            if (sen.LineRight == 0)
                //checks the value of the line sensor
            {
                txtLineRight.Text = "No";//line not detected
            }
            else
            {
                txtLineRight.Text = "Yes";//line detected
            }

            pbLeft.Value = InvertLight(sen.LightLeft);
                //inverts the value to display the value as progress bar rather than count
            pbRight.Value = InvertLight(sen.LightRight);
                // inverts the value to display the value as progress bar rather than count
            pbCenter.Value = InvertLight(sen.LightCenter);
                // inverts the value to display the value as progress bar rather than count

            txtLightLeft.Text = pbLeft.Value.ToString(); //loads the sensor light values
            txtLightRight.Text = pbRight.Value.ToString();
            txtLightCenter.Text = pbCenter.Value.ToString();
        }

        //function to invert sensor value
        //displays the value as progress bar rather than count
        private int InvertLight(int lightValue)
        {
            // Readings of zero or below show as 0, and others as 10000 minus the reading, floored
            // at 0. For example, 2500 gives 7500 and 12000 gives 0. The result always stays inside
            // the bars' 0..10000 range.
            if (lightValue > 0)
                return (Math.Max(10000 - lightValue, 0));
            return 0;
        }

        //event triggered on close click
        //closes the form
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The loop watches done, not CancellationPending, so the stop actually comes from
            // FormClosing when Close runs below.
            bkw.CancelAsync(); //cancels the backgroundworker
            try
            {
                // Errors from closing the port are ignored so the form still closes.
                sp.Close(); //closes the serial port
            }
            catch (Exception) //closes the port irrespective of any errors
            {
            }
            Close(); //closes the form
        }

        //function to update sensor
        //reads the output from Scribbler and updates the object
        private void UpdateSensor()
        {
            if (sp == null)
                return;
            if (!sp.IsOpen)
                return;
            string inString = "";
            try
            {
                if (done) //checks for sensor monitor close
                {
                    return;
                }
                // With the 500 ms timeout, a silent port makes ReadLine throw. The catch returns
                // and leaves sen unchanged.
                inString = sp.ReadLine(); //reads the output from Scribbler
            }
            catch (Exception) //returns if there is an exception
            {
                return;
            }
            // Each line is a two-letter tag followed by a number. Lines of two characters or fewer
            // are ignored.
            if (inString.Length > 2)
                //checks if the read string contains any information or is empty
            {
                // If the number part is not an integer, val stays 0 and the tagged field is set to
                // 0.
                int val = 0;
                try
                {
                    val = Convert.ToInt32(inString.Substring(2));
                    //updates the sensor values based on the readings
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                // Unknown tags are dropped without changing sen.
                switch (inString.Substring(0, 2))
                {
                    case "NL":
                        sen.LineLeft = val;
                        break;
                    case "NR":
                        sen.LineRight = val;
                        break;
                    case "OL":
                        sen.ObsLeft = val;
                        break;
                    case "OR":
                        sen.ObsRight = val;
                        break;
                    case "LL":
                        sen.LightLeft = val;
                        break;
                    case "LR":
                        sen.LightRight = val;
                        break;
                    case "LC":
                        sen.LightCenter = val;
                        break;
                }
            }
        }

        //function to initialize the serial port
        private bool InitializePort()
        {
            // An empty string means no port was found.
            string COM = SCommand.IdentifyCOMPort(Program.StampEditorPath);
            //retrieves the COM number to which Scribbler is connected
            if (COM == "") //if not connected gives error
            {
                System.Windows.Forms.MessageBox.Show(
                    "Please verify that Scribbler is connected and turned on.", "SGPI",
                    System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }

            // 9600 baud, 8 data bits, no parity, one stop bit.
            sp = new System.IO.Ports.SerialPort(COM, 9600, System.IO.Ports.Parity.None,
                                                8, System.IO.Ports.StopBits.One);
            //initializes the new serial port with the above settings
            if (sp == null)
            {
                Close(); //closes the form if the port is not available
            }
            sp.ReadTimeout = 500; //sets the timeout to 500 milliseconds
            // Each sensor line ends with a carriage return.
            sp.NewLine = "\r"; //uses <cr> as the line terminator of the output string
            try
            {
                sp.Open(); //opens the COM port
            }
            catch (Exception exp) //closes the form if it is unable to open the port
            {
                Program.ErrorShow(exp); //calls function to show info regarding error
                return false;
            }
            return true;
        }

        //event on form load
        private void frmSensor_Load(object sender, EventArgs e)
        {
            Visible = true; //makes the form visible
            sen = new Sensor(); //initializes the global sensor reading object
            if (!InitializePort()) //calls function to initialize port and checks for errors on port
            {
                Close();
                return; //starts no worker for a form that is closing
            }
            bkw.WorkerReportsProgress = true; //enables background worker to report the progress
            bkw.WorkerSupportsCancellation = true;
            bkw.RunWorkerAsync(); //runs the background worker
        }

        //event on form close
        //close thread running background worker first, if any
        private void frmSensor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The worker loop stops after its current pass, and UpdateSensor checks this flag
            // before each read.
            done = true; //sets the form close flag to true
            try
            {
                // Closing by any path, not only the Close button, releases the port.
                if (sp != null)
                    sp.Close(); //closes the serial port
            }
            catch (Exception) //closes the form irrespective of any errors
            {
            }
        }

        //function for backgroundworker
        //updates the sensor reading object and reports the progress
        private void bkw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (!done)
            {
                // Seven reads per refresh, one for each tag in the switch. Arrival order is not
                // checked, so a pass may repeat some tags and miss others.
                for (int i = 0; i < 7; i++)
                    UpdateSensor();
                    //updates the sensor reading 7 times for the updated sensor values on form
                bkw.ReportProgress(0); //reports the progress to backgroundworker
            }
        }

        //event on backgroundworker progress
        //updates the sensor displays on the form
        private void bkw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // This runs on the UI thread, so the controls can be updated here.
            LoadSensorValues(); //calls the function to show the sensor values
        }
    }
}

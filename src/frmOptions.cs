/*
 * Lets the user view and edit the application's settings, which are held as static members of
 * Program. On load it reloads the stored settings and copies the three light thresholds and three
 * feature flags into text boxes and check boxes. Each threshold box is passed to
 * frmMain.Validate16bit whenever its text changes. Save copies the controls back into Program,
 * calls Program.SaveSettings and closes the form. Default only resets the controls, so nothing is
 * stored until Save is pressed, and Cancel closes without writing anything.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SGPI
{
    public class frmOptions : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label label3;
        private TextBox txtLightRight;
        private Label label2;
        private TextBox txtLightCenter;
        private Label label1;
        private TextBox txtLightLeft;
        private Button btnSave;
        private Button btnCancel;
        private CheckBox chkmode;
        private CheckBox chkMotor;
        /// <summary>
        /// This box is hidden at run time, but Load, Save and Default still read or set it, so its
        /// stored flag is kept as it was unless Default is pressed before saving.
        /// </summary>
        private CheckBox chkCondition;
        private Button btnDefault;

        public frmOptions()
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmOptions));
            this.groupBox1 = new GroupBox();
            this.label3 = new Label();
            this.txtLightRight = new TextBox();
            this.label2 = new Label();
            this.txtLightCenter = new TextBox();
            this.label1 = new Label();
            this.txtLightLeft = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.chkmode = new CheckBox();
            this.chkMotor = new CheckBox();
            this.chkCondition = new CheckBox();
            this.btnDefault = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtLightRight);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtLightCenter);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtLightLeft);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(141, 103);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Light Sensor Thresholds";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(17, 75);
            this.label3.Name = "label3";
            this.label3.Size = new Size(32, 13);
            this.label3.TabIndex = 20;
            this.label3.Tag = "Left";
            this.label3.Text = "Right";
            // 
            // txtLightRight
            // 
            this.txtLightRight.Location = new Point(60, 72);
            this.txtLightRight.MaxLength = 5;
            this.txtLightRight.Name = "txtLightRight";
            this.txtLightRight.Size = new Size(64, 20);
            this.txtLightRight.TabIndex = 21;
            this.txtLightRight.TextAlign = HorizontalAlignment.Right;
            this.txtLightRight.TextChanged += new EventHandler(this.txtLightRight_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(18, 48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(38, 13);
            this.label2.TabIndex = 18;
            this.label2.Tag = "Left";
            this.label2.Text = "Center";
            // 
            // txtLightCenter
            // 
            this.txtLightCenter.Location = new Point(61, 45);
            this.txtLightCenter.MaxLength = 5;
            this.txtLightCenter.Name = "txtLightCenter";
            this.txtLightCenter.Size = new Size(64, 20);
            this.txtLightCenter.TabIndex = 19;
            this.txtLightCenter.TextAlign = HorizontalAlignment.Right;
            this.txtLightCenter.TextChanged += new EventHandler(this.txtLightCenter_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 22);
            this.label1.Name = "label1";
            this.label1.Size = new Size(25, 13);
            this.label1.TabIndex = 1;
            this.label1.Tag = "Left";
            this.label1.Text = "Left";
            // 
            // txtLightLeft
            // 
            this.txtLightLeft.Location = new Point(61, 19);
            this.txtLightLeft.MaxLength = 5;
            this.txtLightLeft.Name = "txtLightLeft";
            this.txtLightLeft.Size = new Size(64, 20);
            this.txtLightLeft.TabIndex = 17;
            this.txtLightLeft.TextAlign = HorizontalAlignment.Right;
            this.txtLightLeft.TextChanged += new EventHandler(this.txtLightLeft_TextChanged);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(230, 122);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(81, 28);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save && Close";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(317, 122);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(69, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // chkmode
            // 
            this.chkmode.AutoSize = true;
            this.chkmode.Location = new Point(169, 34);
            this.chkmode.Name = "chkmode";
            this.chkmode.Size = new Size(165, 17);
            this.chkmode.TabIndex = 3;
            this.chkmode.Text = "Start Application in Edit Mode";
            this.chkmode.UseVisualStyleBackColor = true;
            // 
            // chkMotor
            // 
            this.chkMotor.AutoSize = true;
            this.chkMotor.Location = new Point(169, 60);
            this.chkMotor.Name = "chkMotor";
            this.chkMotor.Size = new Size(228, 17);
            this.chkMotor.TabIndex = 4;
            this.chkMotor.Text = "Enable Advanced Motor Control by Default";
            this.chkMotor.UseVisualStyleBackColor = true;
            // 
            // chkCondition
            // 
            this.chkCondition.AutoSize = true;
            this.chkCondition.Location = new Point(169, 86);
            this.chkCondition.Name = "chkCondition";
            this.chkCondition.Size = new Size(222, 17);
            this.chkCondition.TabIndex = 5;
            this.chkCondition.Text = "Enable Advanced Conditionals by Default";
            this.chkCondition.UseVisualStyleBackColor = true;
            this.chkCondition.Visible = false;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new Point(12, 122);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new Size(69, 28);
            this.btnDefault.TabIndex = 6;
            this.btnDefault.Text = "&Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(408, 167);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.chkCondition);
            this.Controls.Add(this.chkMotor);
            this.Controls.Add(this.chkmode);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.Load += new EventHandler(this.frmOptions_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //event on leftvalue change
        //validates that the value entered is a 16bit no.
        private void txtLightLeft_TextChanged(object sender, EventArgs e)
        {
            // TextChanged also fires when Load or Default assigns Text, so the values they set go
            // through the same check as typed input.
            frmMain.Validate16bit(txtLightLeft);
        }

        //event on centervalue change
        //validates that the value entered is a 16bit no.
        private void txtLightCenter_TextChanged(object sender, EventArgs e)
        {
            frmMain.Validate16bit(txtLightCenter);
        }

        //event on rightvalue change
        //validates that the value entered is a 16bit no.
        private void txtLightRight_TextChanged(object sender, EventArgs e)
        {
            frmMain.Validate16bit(txtLightRight);
        }

        //event on form load
        //shows the current application settings
        private void frmOptions_Load(object sender, EventArgs e)
        {
            // This has to run before the fields below are read, so the controls are filled from
            // freshly loaded settings.
            Program.LoadApplicationSettings();

            txtLightLeft.Text = Program.LeftLightT.ToString();//loads the threshold value for left light
            txtLightRight.Text = Program.RightLightT.ToString();//loads the threshold value for right light
            txtLightCenter.Text = Program.CenterLightT.ToString();//loads the threshold value for center light

            // Each stored flag maps to a checked or unchecked box, and Save applies the reverse
            // mapping.
            if (Program.EnableAdvancedMotor)
            {
                chkMotor.CheckState = CheckState.Checked;
            }
                //checks the mode of motor control; basic or advanced
            else
            {
                chkMotor.CheckState = CheckState.Unchecked;
            }

            if (Program.EnableAdvancedCond)
            {
                chkCondition.CheckState = CheckState.Checked;
            }
                //checks the mode of conditional; basic or advanced
            else
            {
                chkCondition.CheckState = CheckState.Unchecked;
            }

            if (Program.EnableEditMode)
            {
                chkmode.CheckState = CheckState.Checked;
            }
                //checks wether the edit mode is checked
            else
            {
                chkmode.CheckState = CheckState.Unchecked;
            }
        }

        //event on cancel click
        //closes the form
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button also carries DialogResult.Cancel, and the form uses it as CancelButton,
            // so pressing Escape leaves through the same path without touching Program.
            Close();
        }

        //events on save click
        //validates and saves the values in the application settings
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws on empty or non-numeric text, and nothing here catches it. If
            // a later line throws, the thresholds assigned before it have already changed Program,
            // but SaveSettings is not reached.
            Program.LeftLightT = Convert.ToInt32(txtLightLeft.Text);//saves left light threshold value
            Program.RightLightT = Convert.ToInt32(txtLightRight.Text);//saves right light threshold value
            Program.CenterLightT = Convert.ToInt32(txtLightCenter.Text); //saves center light threshold value

            if (chkmode.CheckState == CheckState.Checked) //saves the selection for edit mode
            {
                Program.EnableEditMode = true;
            }
            else
            {
                Program.EnableEditMode = false;
            }

            if (chkMotor.CheckState == CheckState.Checked) //saves the selection for advanced mode motor control
            {
                Program.EnableAdvancedMotor = true;
            }
            else
            {
                Program.EnableAdvancedMotor = false;
            }

            if (chkCondition.CheckState == CheckState.Checked) //saves the selection for advanced conditionals
            {
                Program.EnableAdvancedCond = true;
            }
            else
            {
                Program.EnableAdvancedCond = false;
            }

            // This is called only after all six values are assigned, so a single call writes the
            // complete set.
            Program.SaveSettings(); //saves the application settings
            Close();
        }

        //event on default values
        //sets the application settings to default
        private void btnDefault_Click(object sender, EventArgs e)
        {
            // All three thresholds are reset to the same value, 9900, and each assignment raises
            // TextChanged, so the value is validated like typed input.
            txtLightCenter.Text = "9900";
            txtLightLeft.Text = "9900";
            txtLightRight.Text = "9900";
            chkMotor.CheckState = CheckState.Unchecked;
            chkmode.CheckState = CheckState.Unchecked;
            chkCondition.CheckState = CheckState.Unchecked;
        }
    }
}

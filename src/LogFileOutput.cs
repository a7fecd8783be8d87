/*
 * Displays a text log file in a read-only box, either whole or filtered to the lines whose first
 * ten characters equal a chosen date string. The constructor stores the file path and starting
 * date, and on load the date picker is set from that date before LoadLog fills the box. LoadLog
 * runs again whenever the show-all box or the date picker changes. Each picker change replaces the
 * stored date with the picker's text, so filtering is a plain string match against the picker's
 * displayed format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


namespace SCCMBulkListProcessor
{
    /// <summary>
    /// Form class for SCCM Bulk List Processor log viewer
    /// </summary>
    public class LogFileOutput : Form
    {
        #region Globals

        /// <summary>
        /// Path reopened by every LoadLog call, so edits to the file show up on the next reload.
        /// </summary>
        String txtLogFilePath;
        /// <summary>
        /// Filter string matched against the first ten characters of each log line and also quoted
        /// in the no-data message.
        /// </summary>
        String logStartDateTime;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtLogOutputBox = new System.Windows.Forms.TextBox();
            this.btnCloseLog = new System.Windows.Forms.Button();
            this.chkShowAll = new System.Windows.Forms.CheckBox();
            this.chkWrapText = new System.Windows.Forms.CheckBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.grpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtLogOutputBox
            // 
            this.txtLogOutputBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.txtLogOutputBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLogOutputBox.ForeColor = System.Drawing.Color.White;
            this.txtLogOutputBox.HideSelection = false;
            this.txtLogOutputBox.Location = new System.Drawing.Point(8, 54);
            this.txtLogOutputBox.MaxLength = 200000;
            this.txtLogOutputBox.Multiline = true;
            this.txtLogOutputBox.Name = "txtLogOutputBox";
            this.txtLogOutputBox.ReadOnly = true;
            this.txtLogOutputBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLogOutputBox.Size = new System.Drawing.Size(677, 313);
            this.txtLogOutputBox.TabIndex = 3;
            this.txtLogOutputBox.WordWrap = false;
            // 
            // btnCloseLog
            // 
            this.btnCloseLog.Location = new System.Drawing.Point(8, 373);
            this.btnCloseLog.Name = "btnCloseLog";
            this.btnCloseLog.Size = new System.Drawing.Size(677, 23);
            this.btnCloseLog.TabIndex = 4;
            this.btnCloseLog.Text = "Close";
            this.btnCloseLog.UseVisualStyleBackColor = true;
            this.btnCloseLog.Click += new System.EventHandler(this.btnCloseLog_Click);
            // 
            // chkShowAll
            // 
            this.chkShowAll.AutoSize = true;
            this.chkShowAll.Location = new System.Drawing.Point(6, 19);
            this.chkShowAll.Name = "chkShowAll";
            this.chkShowAll.Size = new System.Drawing.Size(132, 17);
            this.chkShowAll.TabIndex = 0;
            this.chkShowAll.Text = "Show entire log history";
            this.chkShowAll.UseVisualStyleBackColor = true;
            this.chkShowAll.CheckedChanged += new System.EventHandler(this.chkShowAll_CheckedChanged);
            // 
            // chkWrapText
            // 
            this.chkWrapText.AutoSize = true;
            this.chkWrapText.Location = new System.Drawing.Point(163, 19);
            this.chkWrapText.Name = "chkWrapText";
            this.chkWrapText.Size = new System.Drawing.Size(72, 17);
            this.chkWrapText.TabIndex = 1;
            this.chkWrapText.Text = "Wrap text";
            this.chkWrapText.UseVisualStyleBackColor = true;
            this.chkWrapText.CheckedChanged += new System.EventHandler(this.chkWrapText_CheckedChanged);
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.label1);
            this.grpOptions.Controls.Add(this.dtpStartDate);
            this.grpOptions.Controls.Add(this.chkShowAll);
            this.grpOptions.Controls.Add(this.chkWrapText);
            this.grpOptions.Location = new System.Drawing.Point(8, 1);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(677, 47);
            this.grpOptions.TabIndex = 4;
            this.grpOptions.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(472, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "View logs dated:";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.CustomFormat = global::SCCMBulkListProcessor.Properties.Resources.String1;
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(563, 16);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(108, 20);
            this.dtpStartDate.TabIndex = 2;
            this.dtpStartDate.Value = new System.DateTime(2010, 5, 4, 0, 0, 0, 0);
            this.dtpStartDate.ValueChanged += new System.EventHandler(this.dtpStartDate_ValueChanged);
            // 
            // LogFileOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(694, 408);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.btnCloseLog);
            this.Controls.Add(this.txtLogOutputBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogFileOutput";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Log File Output";
            this.Load += new System.EventHandler(this.LogFileOutput_Load);
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TextBox txtLogOutputBox;
        private System.Windows.Forms.Button btnCloseLog;
        private System.Windows.Forms.CheckBox chkShowAll;
        private System.Windows.Forms.CheckBox chkWrapText;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.Label label1;
        
        /// <summary>
        /// Instantiate new instance of log viewer
        /// </summary>
        /// <param name="passedPath">FQP to log file</param>
        /// <param name="passedDateTime">Run date of selected log</param>
        public LogFileOutput(String passedPath, String passedDateTime)
        {
            InitializeComponent();
            txtLogFilePath = passedPath;
            logStartDateTime = passedDateTime;
        }

        /// <summary>
        ///Set start date controls values and call the log reader
        /// </summary>
        private void LogFileOutput_Load(object sender, EventArgs e)
        {
            // The passed date must have at least ten characters, or Substring throws here. If the
            // parsed date differs from the picker's current value, ValueChanged can fire and
            // reload before the explicit call below.
            dtpStartDate.Text = logStartDateTime.Substring(0, 10);
            LoadLog();
        }

        /// <summary>
        /// Method for closing the log viewer
        /// </summary>
        private void btnCloseLog_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch { }
        }

        #region Custom logic handling

        /// <summary>
        /// Reads in a log file from the default location and parses the content into the output textbox
        /// </summary>
        private void LoadLog()
        {
            try
            {
                // Clearing first is required because the filtered branch only appends, so without
                // it each reload would stack onto the previous output.
                txtLogOutputBox.Clear();
                
                //Local program vars
                String logtxt;
                String lineDate;

                // Show-all ignores the date and loads the whole file in one read.
                if (chkShowAll.Checked == true)
                {
                    StreamReader mylogFile = File.OpenText(txtLogFilePath);
                    logtxt = mylogFile.ReadToEnd();
                    txtLogOutputBox.Text = logtxt;
                    mylogFile.Close();
                }
                else
                {
                    StreamReader mylogFile = new StreamReader(txtLogFilePath);
                    while ((logtxt = mylogFile.ReadLine()) != null)
                    {
                        // Lines shorter than ten characters are skipped, which also keeps the
                        // Substring below from throwing.
                        if (logtxt.Length >= 10)
                        {
                            lineDate = logtxt.Substring(0, 10);
                            // Exact string equality, so a line matches only if it begins with the
                            // date written exactly as the filter string.
                            if (lineDate == logStartDateTime)
                            {
                                // ReadLine strips line endings, so one is added back to keep each
                                // entry on its own line.
                                txtLogOutputBox.AppendText(logtxt + "\r\n");
                            }
                        }
                    }
                    mylogFile.Close();
                }
                
                // Covers an empty file and a date with no matching lines, in both modes.
                if (txtLogOutputBox.Text == "")
                {
                    txtLogOutputBox.Text = "No log data was found occuring on " + logStartDateTime;
                }
                
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Error Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Toggels the enablement of the datepicker and reloads the log output per the show complete log flag
        /// </summary>
        private void chkShowAll_CheckedChanged(object sender, EventArgs e)
        {
            // The picker is disabled while showing everything because the date has no effect in
            // that mode.
            if (chkShowAll.Checked == true)
            {
                dtpStartDate.Enabled = false;
            }
            else
            {
                dtpStartDate.Enabled = true;
            }
            LoadLog();
        }

        /// <summary>
        /// Enables or disables textbox word wrapping per flag, set by checkbox
        /// </summary>
        private void chkWrapText_CheckedChanged(object sender, EventArgs e)
        {
            if (chkWrapText.Checked == true)
            {
                txtLogOutputBox.WordWrap = true;
            }
            else
            {
                txtLogOutputBox.WordWrap = false;
            }
        }

        /// <summary>
        /// Detects a change on the start date picker and reloads the log output
        /// </summary>
        private void dtpStartDate_ValueChanged(object sender, EventArgs e)
        {
            // The picker's text in its short display format becomes the new filter, replacing the
            // value passed to the constructor.
            logStartDateTime = dtpStartDate.Text;
            LoadLog();
        }

        #endregion

    }
}

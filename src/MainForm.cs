/*
 * Main window that takes a site server name and a collection ID, and opens two modal dialogs from
 * them. The collection picker is built with the typed server name and shown with this form as
 * owner. The log viewer is opened on the log file named after the executable. Each dialog is
 * disposed by its using block once ShowDialog returns. The tests expect the picker to write the
 * chosen ID into txtCollectionID, and to leave it unchanged on a failed connection or a cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SCCMBulkListProcessor
{
    /// <summary>
    /// Main form of SCCM Bulk List Processor, which holds the site server and the collection ID
    /// </summary>
    public class MainForm : Form
    {
        #region Object construction and destruction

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
            // Designer components are released only on an explicit Dispose; on finalization, when
            // disposing is false, managed objects are left alone and only the base class cleans
            // up.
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
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblCollectionID = new System.Windows.Forms.Label();
            this.txtCollectionID = new System.Windows.Forms.TextBox();
            this.btnSelectCollection = new System.Windows.Forms.Button();
            this.btnViewLog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 15);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(64, 13);
            this.lblServer.TabIndex = 0;
            this.lblServer.Text = "Site server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(95, 12);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(200, 20);
            this.txtServer.TabIndex = 1;
            // 
            // lblCollectionID
            // 
            this.lblCollectionID.AutoSize = true;
            this.lblCollectionID.Location = new System.Drawing.Point(12, 41);
            this.lblCollectionID.Name = "lblCollectionID";
            this.lblCollectionID.Size = new System.Drawing.Size(73, 13);
            this.lblCollectionID.TabIndex = 2;
            this.lblCollectionID.Text = "Collection ID:";
            // 
            // txtCollectionID
            // 
            this.txtCollectionID.Location = new System.Drawing.Point(95, 38);
            this.txtCollectionID.Name = "txtCollectionID";
            this.txtCollectionID.Size = new System.Drawing.Size(119, 20);
            this.txtCollectionID.TabIndex = 3;
            // 
            // btnSelectCollection
            // 
            this.btnSelectCollection.Location = new System.Drawing.Point(220, 36);
            this.btnSelectCollection.Name = "btnSelectCollection";
            this.btnSelectCollection.Size = new System.Drawing.Size(75, 23);
            this.btnSelectCollection.TabIndex = 4;
            this.btnSelectCollection.Text = "Select...";
            this.btnSelectCollection.UseVisualStyleBackColor = true;
            this.btnSelectCollection.Click += new System.EventHandler(this.btnSelectCollection_Click);
            // 
            // btnViewLog
            // 
            this.btnViewLog.Location = new System.Drawing.Point(12, 67);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new System.Drawing.Size(283, 23);
            this.btnViewLog.TabIndex = 5;
            this.btnViewLog.Text = "View log";
            this.btnViewLog.UseVisualStyleBackColor = true;
            this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 102);
            this.Controls.Add(this.btnViewLog);
            this.Controls.Add(this.btnSelectCollection);
            this.Controls.Add(this.txtCollectionID);
            this.Controls.Add(this.lblCollectionID);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SCCM Bulk List Processor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblCollectionID;
        /// <summary>
        /// Internal rather than private, so other classes in the assembly can write the chosen
        /// collection ID into it.
        /// </summary>
        internal System.Windows.Forms.TextBox txtCollectionID;
        private System.Windows.Forms.Button btnSelectCollection;
        private System.Windows.Forms.Button btnViewLog;

        /// <summary>
        /// Instantiate new instance of the main form
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Other UI elements

        /// <summary>
        /// Opens the collection selection window, which fills the collection ID textbox on this form
        /// </summary>
        private void btnSelectCollection_Click(object sender, EventArgs e)
        {
            // CollectSelect reaches txtCollectionID through its Owner, so this form is passed as owner
            using (CollectSelect collectSelect = new CollectSelect(txtServer.Text))
            {
                // Blocks until the picker closes; the server text was copied at construction, so
                // edits to it after the click do not reach the picker.
                collectSelect.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the log viewer on the log beside the program, dated today
        /// </summary>
        private void btnViewLog_Click(object sender, EventArgs e)
        {
            // Swaps only the extension, so a program at C:\Tools\app.exe reads C:\Tools\app.log.
            String logPath = Path.ChangeExtension(Application.ExecutablePath, ".log");
            // DateTime.Now.ToString() formats with the current culture, so the viewer receives
            // today's date and time as locale-dependent text.
            using (LogFileOutput logFileOutput = new LogFileOutput(logPath, DateTime.Now.ToString()))
            {
                logFileOutput.ShowDialog(this);
            }
        }

        #endregion
    }
}

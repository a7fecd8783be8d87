using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SCCMBulkListProcessor
{
    /// <summary>
    /// Form class for SCCM Bulk List Processor, which displays collections detered within an instance of MSCAPI
    /// </summary>
    public class CollectSelect : Form
    {
        #region Globals
        /// <summary>
        /// Server name passed to WqlConnectionManager.Connect when the form loads. Only the
        /// constructor sets it.
        /// </summary>
        String txtServer;
        #endregion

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
            this.grdCollections = new System.Windows.Forms.DataGridView();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdCollections)).BeginInit();
            this.SuspendLayout();
            // 
            // grdCollections
            // 
            this.grdCollections.AllowUserToAddRows = false;
            this.grdCollections.AllowUserToDeleteRows = false;
            this.grdCollections.AllowUserToResizeRows = false;
            this.grdCollections.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdCollections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdCollections.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdCollections.Location = new System.Drawing.Point(12, 12);
            this.grdCollections.MultiSelect = false;
            this.grdCollections.Name = "grdCollections";
            this.grdCollections.ReadOnly = true;
            this.grdCollections.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdCollections.RowHeadersVisible = false;
            this.grdCollections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdCollections.Size = new System.Drawing.Size(508, 435);
            this.grdCollections.TabIndex = 0;
            this.grdCollections.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grdCollections_MouseDoubleClick);
            this.grdCollections.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdCollections_KeyDown);
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.Location = new System.Drawing.Point(12, 453);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(508, 23);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "Use selected collection";
            this.btnSelect.UseVisualStyleBackColor = false;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(12, 480);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(508, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // CollectSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 515);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.grdCollections);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CollectSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Collection";
            this.Load += new System.EventHandler(this.CollectSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdCollections)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView grdCollections;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnCancel;

        public CollectSelect(String passedServer)
        {
            InitializeComponent();
            txtServer = passedServer;
        }

        #endregion

        #region Other UI elements

        /// <summary>
        /// Close the form, leaving the ID textbox as it was
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The main form's ID box keeps whatever value it already had.
            this.Close();
        }

        /// <summary>
        /// Populates the DataGridView with collection information upon the selection window loading
        /// </summary>
        private void CollectSelect_Load(object sender, EventArgs e)
        {
            try
            {
                //Ensure that the grid is visible to the user
                this.Refresh();

                //Instantiate the datatable
                System.Data.DataTable collectionTable = new System.Data.DataTable();

                //Add the collection name column
                DataColumn collectionColumn = new DataColumn();
                // Column order matters. finaliseSelection reads the ID from column index 1, so the
                // name column has to stay first.
                collectionColumn.ColumnName = "Collection Name";
                collectionTable.Columns.Add(collectionColumn);

                //Add the collection ID column
                collectionColumn = new DataColumn();
                collectionColumn.ColumnName = "ID";
                collectionTable.Columns.Add(collectionColumn);

                //Bind the newly created datatable to the grid
                grdCollections.DataSource = collectionTable;

                //Instantiate new DataRow for result processing
                System.Data.DataRow collectionRow;

                //Connect to the WQL provider
                SmsNamedValuesDictionary namedValues = new SmsNamedValuesDictionary();
                using (WqlConnectionManager wqlConnect = new WqlConnectionManager(namedValues))
                {
                    // This runs inside the try, so a failed connection goes to the catch below, which
                    // closes the form.
                    wqlConnect.Connect(txtServer);

                    //Send the query, placing the results into the new object
                    IResultObject queryCollects = wqlConnect.QueryProcessor.ExecuteQuery("Select Name, CollectionID from SMS_Collection");

                    //Populate the table and update the view as results are encountered
                    foreach (IResultObject queryCollection in queryCollects)
                    {
                        collectionRow = collectionTable.NewRow();
                        collectionRow["Collection Name"] = queryCollection["Name"].StringValue;
                        collectionRow["ID"] = queryCollection["CollectionID"].StringValue;
                        collectionTable.Rows.Add(collectionRow);
                        // Repaints after each row so the list grows visibly while results are still
                        // being enumerated.
                        grdCollections.Update();
                    }
                }
            }
            catch (Exception exception)
            {
                 MessageBox.Show(exception.Message, "Error Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing here leaves the main form's collection ID box unchanged.
                this.Close();
            }
        }

        /// <summary>
        /// Close the form, passing along the collection
        /// ID to the ID textbox on the main form
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            finaliseSelection();
        }

        /// <summary>
        /// Detects the keyPress of the Enter key while the grid has focus and finalises the selected collection accordingly
        /// </summary>
        private void grdCollections_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                finaliseSelection();
            }
        }

        /// <summary>
        /// Retrieves the collection ID from the currently active cell within the grid, populates the collection ID textbox on the main form, then closes instance
        /// </summary>
        private void finaliseSelection()
        {
            try
            {
                // Index 1 is the "ID" column. This throws when there is no current row or when
                // Owner is not a MainForm. The empty catch then leaves this form open and the main
                // form untouched. The form therefore has to be shown with a MainForm as owner, for
                // example through ShowDialog(owner).
                object collectNumber = grdCollections[1, grdCollections.CurrentRow.Index].Value;
                MainForm mainForm = (MainForm)this.Owner;
                mainForm.txtCollectionID.Text = collectNumber.ToString();
                this.Close();
            }
            catch
            {}
        }

        /// <summary>
        /// Finalises the selected collection upon a double click within the grid
        /// </summary>
        private void grdCollections_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            finaliseSelection();
        }

        #endregion
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Concurrent;
namespace FolderAnalyser
{
    partial class FolderAnalyser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderAnalyser));
            this.btnAddFolder = new System.Windows.Forms.Button();
            this.btnStartDeepScan = new System.Windows.Forms.Button();
            this.treeExtensions = new System.Windows.Forms.TreeView();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblFolderPath = new System.Windows.Forms.Label();
            this.lblPercentage = new System.Windows.Forms.Label();


            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Location = new System.Drawing.Point(12, 12);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(120, 35);
            this.btnAddFolder.TabIndex = 7;
            this.btnAddFolder.Text = "1. Select Folder";
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // btnStartDeepScan
            // 
            this.btnStartDeepScan.Enabled = false;
            this.btnStartDeepScan.Location = new System.Drawing.Point(140, 12);
            this.btnStartDeepScan.Name = "btnStartDeepScan";
            this.btnStartDeepScan.Size = new System.Drawing.Size(140, 35);
            this.btnStartDeepScan.TabIndex = 6;
            this.btnStartDeepScan.Text = "2. Start Deep Scan";
            this.btnStartDeepScan.Click += new System.EventHandler(this.btnStartDeepScan_Click);
            // 
            // treeExtensions
            // 
            this.treeExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeExtensions.CheckBoxes = true;
            this.treeExtensions.Location = new System.Drawing.Point(12, 60);
            this.treeExtensions.Name = "treeExtensions";
            this.treeExtensions.Size = new System.Drawing.Size(180, 283);
            this.treeExtensions.TabIndex = 5;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.Location = new System.Drawing.Point(200, 81);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(372, 262);
            this.dataGridView1.TabIndex = 4;
            // 
            // txtSummary
            // 
            this.txtSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSummary.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtSummary.Location = new System.Drawing.Point(12, 349);
            this.txtSummary.Multiline = true;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ReadOnly = true;
            this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSummary.Size = new System.Drawing.Size(560, 126);
            this.txtSummary.TabIndex = 3;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(291, 15);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(281, 10);
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Visible = false;
            // 
            // lblFolderPath
            // 
            this.lblFolderPath.AutoSize = true;
            this.lblFolderPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblFolderPath.Location = new System.Drawing.Point(198, 60);
            this.lblFolderPath.Name = "lblFolderPath";
            this.lblFolderPath.Size = new System.Drawing.Size(68, 15);
            this.lblFolderPath.TabIndex = 2;
            this.lblFolderPath.Text = "Path: None";
            // 
            // lblPercentage
            // 
            this.lblPercentage.AutoSize = true;
            this.lblPercentage.Location = new System.Drawing.Point(289, 30);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(21, 13);
            this.lblPercentage.TabIndex = 0;
            this.lblPercentage.Text = "0%";
            this.lblPercentage.Visible = false;
            
            // FolderAnalyser
            // 
            this.ClientSize = new System.Drawing.Size(584, 486);
            this.Controls.Add(this.lblPercentage);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblFolderPath);
            this.Controls.Add(this.txtSummary);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.treeExtensions);
            this.Controls.Add(this.btnStartDeepScan);
            this.Controls.Add(this.btnAddFolder);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FolderAnalyser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Folder Analyse  | Created By Dallelix Lanvito";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

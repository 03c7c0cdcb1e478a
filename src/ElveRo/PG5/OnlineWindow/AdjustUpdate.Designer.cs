namespace ElveRo.PG5.OnlineWindow
{
    partial class AdjustUpdate
    {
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

        private System.Windows.Forms.ToolStripMenuItem cmnuFilter;
        private Syncfusion.Windows.Forms.Grid.GridDataBoundGrid grAdjust;
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.ToolStripMenuItem cmnuColumns;
        private System.Windows.Forms.Button btHelp;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.ContextMenuStrip cmuAdjust;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuUser;
        private System.Windows.Forms.ToolStripMenuItem cmnuTimeStamp;
        private System.Windows.Forms.ToolStripMenuItem cmnuPosition;
        private System.Windows.Forms.Button btSelectall;
        private System.Windows.Forms.Button btClearAll;
        private System.Windows.Forms.CheckBox cbRemoveLog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label label4;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlList = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.grAdjust = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
            this.cmuAdjust = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuUser = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTimeStamp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btHelp = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.btSelectall = new System.Windows.Forms.Button();
            this.btClearAll = new System.Windows.Forms.Button();
            this.cbRemoveLog = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grAdjust)).BeginInit();
            this.cmuAdjust.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlList
            // 
            this.pnlList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlList.Controls.Add(this.label3);
            this.pnlList.Controls.Add(this.label2);
            this.pnlList.Controls.Add(this.grAdjust);
            this.pnlList.Location = new System.Drawing.Point(0, 41);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(793, 279);
            this.pnlList.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 258);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(682, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "To drop away this change list after the values updated  check the \'Remove Log File" +
                "\' checkbox else the new values will be appended to the list.";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 243);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(635, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Only the checked values will be updated. One adjust parameter can have several va" +
                "lues in the list, only one of them can be selected.";
            // 
            // grAdjust
            // 
            this.grAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grAdjust.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grAdjust.ContextMenuStrip = this.cmuAdjust;
            this.grAdjust.GridLineColor = System.Drawing.SystemColors.GrayText;
            this.grAdjust.Location = new System.Drawing.Point(12, 11);
            this.grAdjust.MinResizeColSize = 60;
            this.grAdjust.Name = "grAdjust";
            this.grAdjust.OptimizeInsertRemoveCells = true;
            this.grAdjust.ResizeRowsBehavior = Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.None;
            this.grAdjust.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
            this.grAdjust.Size = new System.Drawing.Size(770, 222);
            this.grAdjust.SmartSizeBox = false;
            this.grAdjust.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.DoubleClick;
            this.grAdjust.TabIndex = 4;
            this.grAdjust.Text = "adjustchange";
            this.grAdjust.ThemesEnabled = true;
            this.grAdjust.TransparentBackground = true;
            this.grAdjust.UseListChangedEvent = true;
            // 
            // cmuAdjust
            // 
            this.cmuAdjust.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuFilter,
            this.toolStripMenuItem1,
            this.cmnuColumns,
            this.deleteToolStripMenuItem});
            this.cmuAdjust.Name = "cmuAdjust";
            this.cmuAdjust.Size = new System.Drawing.Size(142, 76);
            // 
            // cmnuFilter
            // 
            this.cmnuFilter.Name = "cmnuFilter";
            this.cmnuFilter.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.cmnuFilter.Size = new System.Drawing.Size(141, 22);
            this.cmnuFilter.Text = "Filter";
            this.cmnuFilter.Click += new System.EventHandler(this.cmnuFilter_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(138, 6);
            // 
            // cmnuColumns
            // 
            this.cmnuColumns.BackColor = System.Drawing.SystemColors.Control;
            this.cmnuColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuUser,
            this.cmnuTimeStamp,
            this.cmnuPosition});
            this.cmnuColumns.Name = "cmnuColumns";
            this.cmnuColumns.Size = new System.Drawing.Size(141, 22);
            this.cmnuColumns.Text = "Columns";
            // 
            // cmnuUser
            // 
            this.cmnuUser.Name = "cmnuUser";
            this.cmnuUser.Size = new System.Drawing.Size(137, 22);
            this.cmnuUser.Text = "User";
            this.cmnuUser.Click += new System.EventHandler(this.cmnuUser_Click);
            // 
            // cmnuTimeStamp
            // 
            this.cmnuTimeStamp.Name = "cmnuTimeStamp";
            this.cmnuTimeStamp.Size = new System.Drawing.Size(137, 22);
            this.cmnuTimeStamp.Text = "Time stamp";
            this.cmnuTimeStamp.Click += new System.EventHandler(this.cmnuTimeStamp_Click);
            // 
            // cmnuPosition
            // 
            this.cmnuPosition.Name = "cmnuPosition";
            this.cmnuPosition.Size = new System.Drawing.Size(137, 22);
            this.cmnuPosition.Text = "Position";
            this.cmnuPosition.Click += new System.EventHandler(this.cmnuPosition_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Visible = false;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btHelp.Location = new System.Drawing.Point(12, 326);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(75, 23);
            this.btHelp.TabIndex = 1;
            this.btHelp.Text = "&Help";
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(651, 326);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(131, 23);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "&Apply changes";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btSelectall
            // 
            this.btSelectall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btSelectall.Location = new System.Drawing.Point(93, 326);
            this.btSelectall.Name = "btSelectall";
            this.btSelectall.Size = new System.Drawing.Size(75, 23);
            this.btSelectall.TabIndex = 4;
            this.btSelectall.Text = "&Select All";
            this.btSelectall.UseVisualStyleBackColor = true;
            this.btSelectall.Click += new System.EventHandler(this.btSelectall_Click);
            // 
            // btClearAll
            // 
            this.btClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btClearAll.Location = new System.Drawing.Point(174, 326);
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.Size = new System.Drawing.Size(75, 23);
            this.btClearAll.TabIndex = 5;
            this.btClearAll.Text = "&Clear All";
            this.btClearAll.UseVisualStyleBackColor = true;
            this.btClearAll.Click += new System.EventHandler(this.btClearAll_Click);
            // 
            // cbRemoveLog
            // 
            this.cbRemoveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRemoveLog.AutoSize = true;
            this.cbRemoveLog.Location = new System.Drawing.Point(455, 332);
            this.cbRemoveLog.Name = "cbRemoveLog";
            this.cbRemoveLog.Size = new System.Drawing.Size(106, 17);
            this.cbRemoveLog.TabIndex = 6;
            this.cbRemoveLog.Text = "&Remove Log File";
            this.cbRemoveLog.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(301, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "List of logged adjust parameter changes during online sessions";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(567, 326);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(78, 23);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click_1);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(676, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "The online value changes are logged when \'Log Online Changes\' are enabled. The se" +
                "lected changes can be saved back to the source code.";
            // 
            // AdjustUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(794, 361);
            this.ControlBox = false;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btClearAll);
            this.Controls.Add(this.btSelectall);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btHelp);
            this.Controls.Add(this.cbRemoveLog);
            this.Controls.Add(this.pnlList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 250);
            this.Name = "AdjustUpdate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Update Online Adjust Parameters";
            this.pnlList.ResumeLayout(false);
            this.pnlList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grAdjust)).EndInit();
            this.cmuAdjust.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
		
	}
}

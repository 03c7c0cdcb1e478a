using System;
using System.Windows.Forms;

namespace ElveRo.PG5.OnlineWindow
{
	partial class FboxUpdate
	{
		#region VARIABLES
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lbTop;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Label lbBottom;

		/*holds the languaging manager, which sets the language of the form and of it's controls*/
		public ElveRo.PG5.LanguageManagement.LanguageManager languageManager;

		/*holds the help manager, which provides global access to help files*/
		private ElveRo.PG5.HelpManagement.HelpManager helpMan;
		private System.Windows.Forms.ProgressBar prUpdate;

		#endregion

		#region VOIDS
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lbTop = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbBottom = new System.Windows.Forms.Label();
            this.prUpdate = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();

            this.lbTop.AutoSize = true;
            this.lbTop.Location = new System.Drawing.Point(12, 15);
            this.lbTop.Name = "lbTop";
            this.lbTop.Size = new System.Drawing.Size(317, 13);
            this.lbTop.TabIndex = 12;
            this.lbTop.Text = "Collecting information about the project, might take few seconds...";
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Location = new System.Drawing.Point(296, 63);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);

            this.lbBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbBottom.AutoSize = true;
            this.lbBottom.Location = new System.Drawing.Point(12, 67);
            this.lbBottom.Name = "lbBottom";
            this.lbBottom.Size = new System.Drawing.Size(269, 13);
            this.lbBottom.TabIndex = 14;
            this.lbBottom.Text = "'Update' button will start to update the selected libraries.";

            this.prUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.prUpdate.Location = new System.Drawing.Point(8, 31);
            this.prUpdate.Name = "prUpdate";
            this.prUpdate.Size = new System.Drawing.Size(363, 17);
            this.prUpdate.TabIndex = 15;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 98);
            this.Controls.Add(this.prUpdate);
            this.Controls.Add(this.lbBottom);
            this.Controls.Add(this.lbTop);
            this.Controls.Add(this.btCancel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FboxUpdate";
            this.ShowIcon = false;
            this.Text = "FBox Update";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
    }
}

/*
 * Progress window for an FBox library update. Callers set the heading with SetProgressTitle, push
 * position, message and severity through SetProgress, and close the window with CloseWhenReady.
 * Closing it any other way, with the close box or Escape, raises CancelledEvent. The Cancel button
 * sets Cancelled and raises the same event without closing the window. Window placement is
 * restored on Load and saved on every close.
 */
using Saialib52;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElveRo.PG5.OnlineWindow
{
	public partial class FboxUpdate : Form
	{
		public event CallbackDelegate ItemSelected;
		public event CallbackDelegate UpdateFBox;
		public event VoidFunction CancelledEvent;

		#region VARIABLES
        List<UpdLibraryObject> _list = new List<UpdLibraryObject>();
		/// <summary>
		/// Set only by CloseWhenReady, so FormClosing can tell a programmatic close from a user
		/// abort.
		/// </summary>
		private bool _bWaitToClose;
		/// <summary>
		/// Has the same signature as SetProgress and UpdateProgress.
		/// </summary>
		private delegate void UpdateDelegate(int state, string sMessage, FBoxUpdates.MessageType msg);
		private enum eUPDATE { 
			UPD_OK=0, 
			UPD_PLACE_ERROR, 
			UPD_CONNECT_ERROR, 
			UPD_ADJUST_ERROR, 
			UPD_IO_ERROR, 
			UPD_INVALID_PTR, 
			UPD_DIRECT_CONNECTION, 
			UPD_OUT_OF_MEMORY, 
			UPD_LIBRARY_MISSING ,
			UPD_NOTFOUND,
			UPD_MANUAL
		};
		#endregion

		#region CONSTRUCTORS

		public FboxUpdate()
		{
			// The controls must exist before SetLanguage can translate them.
			InitializeComponent();

			//Set the language before rest of the initialization
			SetLanguage();

			#region HELP
			helpMan = new ElveRo.PG5.HelpManagement.HelpManager();
			helpMan.HelpFiles = "sfup52_en.chm"; 
			#endregion

			this.FormClosing	+= new FormClosingEventHandler(FboxUpdate_FormClosing);
			this.Load += new EventHandler(FboxUpdate_Load);
			this.SizeChanged += new EventHandler(FboxUpdate_SizeChanged);

			// KeyPreview lets the form's KeyDown see keys before the focused control does.
			KeyPreview = true;
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(FboxUpdate_PreviewKeyDown);
			this.KeyDown += new KeyEventHandler(FboxUpdate_KeyDown);
		}

		void FboxUpdate_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				// Tab is handled here, cycling through tab stops and wrapping from the last
				// control back to the first.
				this.SelectNextControl(this.ActiveControl, true, true, true, true);
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Enter)
			{
				// Enter activates only a focused button; in any other control the key is left
				// unhandled.
				if (this.ActiveControl is System.Windows.Forms.Button)
				{
					(this.ActiveControl as System.Windows.Forms.Button).PerformClick();
					e.Handled = true;
				}
			}
		}

		void FboxUpdate_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
		}

		void FboxUpdate_SizeChanged(object sender, EventArgs e)
		{
		}

		void FboxUpdate_Load(object sender, EventArgs e)
		{
			SaiaLib.RestoreWindowPlacement(this, "Fupla", "UpdateProc", true);
		}

		void FboxUpdate_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Skipped after CloseWhenReady so that a finished update is not reported as cancelled.
			if (!_bWaitToClose && CancelledEvent != null)
				CancelledEvent();

			SaiaLib.SaveWindowPlacement(this, "Fupla", "UpdateProc");
		}
		public void CloseWhenReady()
		{
			_bWaitToClose = true;
			this.Close();
		}
		#endregion

		#region HELPFUNCTIONS
		/*************************************************************************/
		/*! \brief	Sets the language of the form and its controls, by using
		 *          the language manager.
		 *
		 *  \returns void
		 */
		/*************************************************************************/
		public void SetLanguage()
		{
			// Created on the first call only; later calls reuse it to reapply the language.
			if (languageManager == null)
			{
				languageManager = new ElveRo.PG5.LanguageManagement.LanguageManager(this);

			}

			// set the language of the form and all its controls
			languageManager.SetControlLanguage(this);

			SetColumnHeaderText();
		}

		public void SetColumnHeaderText()
		{
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			// Only flags the cancel and notifies listeners; the window stays open.
			Cancelled = true;
			if (CancelledEvent != null)
				CancelledEvent();
		}
		#endregion

		public bool Cancelled;

        public void UpdateProgress(int state, string sMessage, FBoxUpdates.MessageType msg)
        {
            _sMessage = sMessage;
        }
		private string _sMessage;
		private int _state;
		public void SetProgressTitle(string sTitle)
		{
			lbTop.Text = sTitle;

		}
		public void SetProgress(int state, string sMessage, FBoxUpdates.MessageType msg)
		{
			lbBottom.Text = sMessage;
			// Errors show in red, warnings in green, and anything else in the normal window text
			// color.
			if(msg == FBoxUpdates.MessageType.Error)
			{
				lbBottom.ForeColor = Color.Red;
			}
			else if(msg == FBoxUpdates.MessageType.Warning)
			{
				lbBottom.ForeColor = Color.Green;
			}
			else
			{
				lbBottom.ForeColor = SystemColors.WindowText;
			}
			// state must lie within the bar's range, 0 to 100 by default, or ProgressBar throws;
			// Refresh then repaints at once instead of waiting for the message loop.
			prUpdate.Value = state;
			this.Refresh();
		}
	}



}

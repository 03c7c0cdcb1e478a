/*
 * Supports WinForms tests by hosting a control in a shown form and pumping the message loop. It
 * reaches non-public members through reflection to fire handlers and simulate grid clicks.
 * CloseNextDialog must be armed before the call that opens a modal dialog, because that call
 * blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

static class TestHost
{
	public static Form Show(Control control)
	{
		Form form = new Form { Width = 1100, Height = 500 };
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		form.Show();
		Pump();
		return form;
	}

	public static void Pump()
	{
		for (int i = 0; i < 5; i++)
			Application.DoEvents();
	}

	public static T Field<T>(object obj, string sName)
	{
		// GetField returns null for an unknown name, so a misspelt field throws
		// NullReferenceException.
		return (T)obj.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
	}

	public static object Call(object obj, string sName, params object[] args)
	{
		return obj.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(obj, args);
	}

	public static void Click(object sender, string sHandler)
	{
		Call(sender, sHandler, sender, EventArgs.Empty);
	}

	public static void ClickCell(GridDataBoundGrid grid, int row, int col, int xOffset = -1)
	{
		Rectangle rect = grid.GetCellRect(row, col);
		// The click lands at the cell's vertical centre, for example X=100, Width=80 gives x=140
		// by default and x=105 with xOffset 5.
		Point pt = new Point(xOffset < 0 ? rect.X + rect.Width / 2 : rect.X + xOffset, rect.Y + rect.Height / 2);
		MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
		Call(grid, "OnMouseDown", e);
		Call(grid, "OnMouseUp", e);
		Pump();
	}

	public static void CloseNextDialog(Action<Form> inspect)
	{
		Timer timer = new Timer { Interval = 100 };
		timer.Tick += delegate
		{
			Form dialog = null;
			foreach (Form f in Application.OpenForms)
			{
				// If several modal forms are open, the last one listed wins.
				if (f.Modal)
					dialog = f;
			}
			if (dialog == null)
				return;
			// Stopping first keeps further ticks from firing while the callback runs.
			timer.Stop();
			timer.Dispose();
			inspect(dialog);
			// The callback may have closed the dialog already.
			if (dialog.Visible)
				dialog.Close();
		};
		timer.Start();
	}

	public static string UserDir
	{
		get { return Saialib52.SaiaLib.GetUserLocalAppDataDir(); }
	}

	public static void DeleteUserFile(string sName)
	{
		File.Delete(string.Format(@"{0}\{1}", UserDir, sName));
		File.Delete(Path.Combine(UserDir, sName));
	}
}

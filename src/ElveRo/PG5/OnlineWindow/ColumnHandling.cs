/*
 * Saves and restores the column widths of a data-bound grid in a one-line text file under the
 * user's local application data directory. SaveColumns builds that line with GetConfigString, and
 * LoadColumns hands it back through InitFromConfigString. Each entry is "MappingName:width" and
 * entries are comma-separated, so widths for A=80 and B=120 become "A:80,B:120". Any I/O or grid
 * exception is shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syncfusion.Windows.Forms.Grid;
using System.IO;
using System.Windows.Forms;
using Saialib52;

namespace ElveRo.PG5.OnlineWindow
{
    public class ColumnHandling
    {
        public static void SaveColumns(GridDataBoundGrid grid, string sFile)
        {
            string configFile = string.Format("{0}\\{1}", SaiaLib.GetUserLocalAppDataDir(), sFile);
            // The string is built before the try, so an exception from reading the grid is not
            // caught here.
            string sConfig = GetConfigString(grid);
            try
            {
                using (TextWriter writer = new StreamWriter(configFile))
                {
                    writer.WriteLine(sConfig);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Takes columns in the binder's internal column order, looks up each width by mapping name
        /// and removes the trailing comma. A grid with no columns yields "".
        /// </summary>
        public static string GetConfigString(GridDataBoundGrid grid)
        {
            StringBuilder sb = new StringBuilder();
            foreach (GridBoundColumn col in grid.Binder.InternalColumns)
            {
                sb.Append(
                  string.Format("{0}:{1},",
                                col.MappingName,
                                grid.Model.ColWidths[col.MappingName]));
            }
            if (sb.Length > 0)
                return sb.ToString().Remove(sb.ToString().Length - 1);
            else
                return "";
        }

        public static void LoadColumns(GridDataBoundGrid grid, string sFile)
        {
            string configFile = string.Format("{0}\\{1}", SaiaLib.GetUserLocalAppDataDir(), sFile);
            if (File.Exists(configFile))
            {
                string sconfig = "";
                try
                {
                    using (TextReader textreader = new StreamReader(configFile))
                    {
                        // Only the first line is read. An empty file makes this null, and the
                        // parser then leaves the grid unchanged.
                        sconfig = textreader.ReadLine();
                        textreader.Close();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
                // Runs even after a read failure. In that case sconfig is still "", whose single
                // empty entry is rejected without changing any width.
                InitFromConfigString(grid, sconfig);
            }
        }
        /// <summary>
        /// Applies entries in order and stops at the first one that lacks exactly one colon or has
        /// a non-integer width, returning false. Widths set before that entry stay applied.
        /// "A:80,B" sets A and then fails on B.
        /// </summary>
        private static bool InitFromConfigString(GridDataBoundGrid grid, string p_sInit)
        {
            bool b = true;
            if (p_sInit != null)
            {
                string[] exprs = p_sInit.Split(',');
                int iValue = 100;
                try
                {
                    foreach (string s in exprs)
                    {
                        string[] cols = s.Split(':');
                        if (cols.Length == 2 && int.TryParse(cols[1], out iValue))
                        {
                            grid.Model.ColWidths[cols[0]] = iValue;
                        }
                        else
                        {
                            b = false;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
            return b;
        }
    }
}

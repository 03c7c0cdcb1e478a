// Stand-in for the PG5 helper library (Saialib52, not available): the user's local data folder and window placements kept there.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Saialib52
{
    public static class SaiaLib
    {
        public static string GetUserLocalAppDataDir()
        {
            string sDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PG5");
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        private static string GetPlacementFile(string sSection, string sKey)
        {
            return Path.Combine(GetUserLocalAppDataDir(), string.Format("{0}.{1}.placement", sSection, sKey));
        }

        public static void SaveWindowPlacement(Form form, string sSection, string sKey)
        {
            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            File.WriteAllText(GetPlacementFile(sSection, sKey), string.Format("{0},{1},{2},{3}", r.X, r.Y, r.Width, r.Height));
        }

        public static void RestoreWindowPlacement(Form form, string sSection, string sKey, bool bRestoreSize)
        {
            string sFile = GetPlacementFile(sSection, sKey);
            if (!File.Exists(sFile))
                return;
            string[] values = File.ReadAllText(sFile).Split(',');
            int[] r = new int[4];
            if (values.Length != 4 || !int.TryParse(values[0], out r[0]) || !int.TryParse(values[1], out r[1]) || !int.TryParse(values[2], out r[2]) || !int.TryParse(values[3], out r[3]))
                return;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(r[0], r[1]);
            if (bRestoreSize)
                form.Size = new Size(r[2], r[3]);
        }
    }
}

/*
 * A dialog that compares an FBox definition from the library with the copy stored in a Fupla file,
 * plus helpers that look up an FBox's status and description in text files. GetChangeList parses
 * both texts into FBoxDefinition objects and compares their fields by title. It flags differing
 * fields on both sides and collects ChangeType values. When display is requested, it writes every
 * line into the left (library) or right (Fupla) box, with flagged lines in red. It then returns a
 * localized summary of the changes. The summary uses languageManager, which the constructor
 * creates through SetLanguage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;

namespace ElveRo.PG5.OnlineWindow
{
    public class FBoxCompare : Form
    {
        private IContainer components = null;
        private RichTextBox rtLib;
        private RichTextBox rtFup;
        private Label label1;
        private Label label2;

        /// <summary>
        /// Holds the FBox name given to AddLibraryObject, which also puts that name in the title
        /// bar.
        /// </summary>
        public string _sMacro = null;

        public LanguageManager languageManager;
        private HelpManager helpMan = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rtLib = new RichTextBox();
            this.rtFup = new RichTextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // rtLib
            // 
            this.rtLib.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.rtLib.Location = new Point(12, 33);
            this.rtLib.Name = "rtLib";
            this.rtLib.ReadOnly = true;
            this.rtLib.Size = new Size(344, 342);
            this.rtLib.TabIndex = 2;
            this.rtLib.Text = "";
            // 
            // rtFup
            // 
            this.rtFup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.rtFup.Location = new Point(362, 33);
            this.rtFup.Name = "rtFup";
            this.rtFup.ReadOnly = true;
            this.rtFup.Size = new Size(319, 342);
            this.rtFup.TabIndex = 3;
            this.rtFup.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(114, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Definition in the Library";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(578, 14);
            this.label2.Name = "label2";
            this.label2.Size = new Size(103, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Defined in Fupla File";
            // 
            // FBoxCompare
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(691, 387);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtFup);
            this.Controls.Add(this.rtLib);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(707, 426);
            this.Name = "FBoxCompare";
            this.ShowIcon = false;
            this.Text = "Compare FBox Definition";
            this.SizeChanged += new EventHandler(this.FBoxCompare_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void SetLanguage()
        {
            if (languageManager == null)
            {
                languageManager = new LanguageManager(this);
            }
            languageManager.SetControlLanguage(this);
            SetColumnHeaderText();
        }

        public void SetColumnHeaderText()
        {
        }

        /// <summary>
        /// InitializeComponent must run before SetLanguage so the controls exist when their texts
        /// are localized.
        /// </summary>
        public FBoxCompare()
        {
            InitializeComponent();
            SetLanguage();
            helpMan = new HelpManager();
            helpMan.HelpFiles = "sfup52_en.chm";
        }

        public void AddLibraryObject(string sMacro)
        {
            this._sMacro = sMacro;
            this.Text = sMacro;
        }

        /// <summary>
        /// Runs only for its display side effect and discards the summary string.
        /// </summary>
        public void DisplayDifferences(string sLib, string sFup)
        {
            GetChangeList(sFup, sLib, true);
        }

        /// <summary>
        /// Appends the text and a CRLF, selects just the appended range to color it, then collapses
        /// the selection. Earlier lines keep their colors.
        /// </summary>
        public void AddText(string sText, bool bDifferent, bool bLib)
        {
            RichTextBox rt = null;
            if (bLib)
                rt = this.rtLib;
            else
                rt = this.rtFup;
            int iStart = rt.TextLength;
            rt.AppendText(sText);
            rt.AppendText("\r\n");
            int iEnd = rt.TextLength;
            rt.Select(iStart, iEnd - iStart);
            rt.SelectionColor = bDifferent ? Color.Red : Color.Black;
            rt.SelectionLength = 0;
        }

        public enum ChangeType
        {
            None,
            Width,
            Face,
            FacePosi,
            Stretch,
            GiveStretch,
            AcceptName,
            AcceptRef,
            Init,
            AdjustLabel,
            AdjustType,
            AdjustFormat,
            AdjustRange,
            Input,
            Static,
            Dynamic,
            Const,
            Output,
            ParameterCount,
            ParameterOrder,
            ParameterType,
            ParameterLabel
        }

        /// <summary>
        /// Splits the width between the two boxes with a 5-pixel gap. At the minimum width 707 with
        /// rtLib.Left 12, each box is (707-12-20)/2 = 337 wide and rtFup starts at 354.
        /// </summary>
        private void FBoxCompare_SizeChanged(object sender, EventArgs e)
        {
            this.rtLib.Width = (this.Width - rtLib.Left - 20) / 2;
            this.rtFup.Left = rtLib.Left + rtLib.Width + 5;
            this.rtFup.Width = rtLib.Width;
        }

        /// <summary>
        /// Looks the FBox up in an ini-style file where "[...]" lines start sections and
        /// "name=newname" lines list FBoxes. The section of the first matching line sets the
        /// status. A name matched in an unlisted section does not stop the scan. If no mapped
        /// section contains the name, or no file exists, the result is Active. sNewMacro returns
        /// the replacement name, or the trimmed input name.
        /// </summary>
        public MacroStatus GetMacroStatus(string sSxg, string sMacro, ref string sNewMacro)
        {
            // cut off blanks and parameters
            int index = sMacro.IndexOf(' ');
            // "ABC 3 4" becomes "ABC". Without a space the whole string is kept.
            if (index > -1)
                sMacro = sMacro.Substring(0, index);
            sNewMacro = sMacro;

            // if the file isn't found, search in HEAVAC.SXG of the same folder
            if (!File.Exists(sSxg))
            {
                // The fallback keeps the directory of the missing file and only swaps the file
                // name.
                sSxg = Path.Combine(Path.GetDirectoryName(sSxg), "HEAVAC.SXG");
            }
            if (File.Exists(sSxg))
            {
                string sLine;
                string sSect = "";
                using (TextReader reader = new StreamReader(sSxg,Encoding.Default, true, 8192))
                {
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        // Section headers are recognized only at column 0, and the current section
                        // lasts until the next header.
                        if (sLine.StartsWith("["))
                            sSect = sLine.ToUpper().Trim();
                        else if (sLine.StartsWith(sMacro + "=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Scan new fbox name
                            sNewMacro = sLine.Substring(sMacro.Length+1).Trim();
                            // An empty right-hand side, as in "ABC=", keeps the original name.
                            if (string.IsNullOrEmpty(sNewMacro.Trim()))
                                sNewMacro = sMacro;
                            if (string.Compare(sSect, "[FBOX::REPLACED]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Replaced;
                            if (string.Compare(sSect, "[FBOX::DISABLED]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Disabled;
                            if (string.Compare(sSect, "[FBOX::OBSOLETE]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Obsoleted;
                            if (string.Compare(sSect, "[FBOX::RENAMED]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Renamed;
                            if (string.Compare(sSect, "[FBOX::MUSTBEREPLACED]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.MustBeReplaced;
                            if (string.Compare(sSect, "[FBOX::REMOVED]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Removed;
                            // This section is reported the same way as FBOX::REMOVED.
                            if (string.Compare(sSect, "[FBOX::BUES1TOBUES1++]", StringComparison.InvariantCultureIgnoreCase) == 0)
                                return MacroStatus.Removed;
                        }
                    }
                }
            }
            return MacroStatus.Active;
        }

        /// <summary>
        /// Finds the first line that equals sMacro ignoring case and returns the following lines up
        /// to the next line starting with "[" or ";;[". Lines starting with ";;" are left out, and
        /// each kept line ends with a newline. A missing file or name yields "".
        /// </summary>
        public string GetMacroDescr(string sMacro, string sFile)
        {
            StringBuilder sb = new StringBuilder();
            if (File.Exists(sFile))
            {
                bool bMacroFound = false;
                string sLine;
                using (TextReader reader = new StreamReader(sFile, Encoding.Default, true, 8192))
                {
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        if (bMacroFound)
                        {
                            if (sLine.StartsWith("[") ||
                                sLine.StartsWith(";;["))
                            {
                                bMacroFound = false;
                                break;
                            }
                            else if (!sLine.StartsWith(";;"))
                            {
                                sb.AppendLine(sLine);
                            }
                        }
                        else if (string.Compare(sLine, sMacro, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            bMacroFound = true;
                        }
                    }
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Compares the library definition sLib with the Fupla definition sFup, mainly by walking
        /// the library fields. Single-value fields are compared as whole strings ignoring case.
        /// Parameter lists are matched by label prefix, and adjust fields are compared attribute by
        /// attribute. Fields only in the library count when they are non-empty and not at their
        /// default. Fields only in the Fupla copy are shown in red but add no ChangeType. The
        /// result is "" when nothing changed.
        /// </summary>
        public string GetChangeList(string sFup, string sLib, bool bDisplay)
        {
            // Get definition of fbox in library and fupla file.
            FBoxDefinition libFBox = new FBoxDefinition(sLib);
            FBoxDefinition fupFBox = new FBoxDefinition(sFup);
            // default values not reported when a field exists only in the library
            Hashtable htSkip = new Hashtable();
            htSkip.Add("acceptname=", "0");
            htSkip.Add("aref=", "0");
            htSkip.Add("init=", "y");
            htSkip.Add("faceposi=","c");
            // Titles in Skip below are never compared. They only get marked as checked so they are
            // not flagged as extra on the Fupla side.
            List<ChangeType> changes = new List<ChangeType>();

            // definitions skipped
            string[] Skip = new string[] { "intnames=", "intrefs=", "vers=", "uname=",
                "posi=", "fam=", "ref=", "folder=", "picture=" };
            // A difference in one of these titles adds its own ChangeType. This add has no
            // duplicate check, so a title seen in several library fields can appear more than once
            // in the summary.
            Hashtable htSingleValues = new Hashtable();
            // single value definitions
            htSingleValues.Add("width=", ChangeType.Width);
            htSingleValues.Add("face=", ChangeType.Face);
            htSingleValues.Add("faceposi=", ChangeType.FacePosi);
            htSingleValues.Add("stretch=", ChangeType.Stretch);
            htSingleValues.Add("givestretch=", ChangeType.GiveStretch);
            htSingleValues.Add("acceptname=", ChangeType.AcceptName);
            htSingleValues.Add("aref=", ChangeType.AcceptRef);
            htSingleValues.Add("init=", ChangeType.Init);

            // Values of these titles are space-separated parameter lists. Their differences are
            // reported as ParameterCount, ParameterOrder, ParameterType or ParameterLabel rather
            // than by field kind.
            Hashtable htParameters = new Hashtable();
            htParameters.Add("in=", ChangeType.Input);
            htParameters.Add("out=", ChangeType.Output);
            htParameters.Add("c=", ChangeType.Const);
            htParameters.Add("d=", ChangeType.Dynamic);
            htParameters.Add("s=", ChangeType.Static);

            // compare from file
            foreach (FBoxDefinitionField field in libFBox._fields)
            {
                // Field skipped ?
                if (!Skip.Contains(field.sTitle))
                {
                    // Field exists in both fbox definitions ?
                    FBoxDefinitionField fupField = fupFBox.GetField(field.sTitle);
                    if (fupField != null)
                    {
                        // set field to checked. later used to identify definitions that doesn't exist in library.
                        fupField.bChecked = true;
                        // check singlevalues
                        if (htSingleValues.Contains(field.sTitle))
                        {
                            // Only these comparisons decide single-value changes. Case
                            // differences, such as "Y" against "y", are ignored.
                            if (string.Compare(field.sValue, fupField.sValue, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                changes.Add((ChangeType)htSingleValues[field.sTitle]);
                            }
                        }
                        // check parameter
                        else if (htParameters.Contains(field.sTitle))
                        {
                            bool bOrderChanged = false;
                            // Both lists are split on single spaces, so a different count is
                            // flagged here and each library entry is then searched for separately.
                            string[] libParams = field.sValue.Split(' ');
                            string[] fupParams = fupField.sValue.Split(' ');
                            // compare number of parameter
                            if (libParams.Length != fupParams.Length)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                changes.Add(ChangeType.ParameterCount);
                            }
                            for (int i = 0; i < libParams.Length; i++)
                            {
                                // search in function lib parameter in fupla parameter
                                int index = libParams[i].IndexOf('_');
                                // The prefix is the label up to and including the first '_'. For
                                // "En_B" the prefix is "En_" and the type part is "B". With no
                                // '_', the prefix is "" and matches the first Fupla entry.
                                string sPrefix = libParams[i].Substring(0, index + 1);
                                string sRight = libParams[i].Substring(index + 1);
                                // is parameter in function lib found in fupla file parameter ?
                                for (int j = 0; j < fupParams.Length; j++)
                                {
                                    // Only the first Fupla entry starting with the prefix is used.
                                    // A match at another position means the order changed, and
                                    // bOrderChanged limits that to one report per field.
                                    if (fupParams[j].StartsWith(sPrefix, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Parameter order different
                                        if (j != i && !bOrderChanged)
                                        {
                                            field.bDifferent = true;
                                            fupField.bDifferent = true;
                                            if (!changes.Contains(ChangeType.ParameterOrder))
                                                changes.Add(ChangeType.ParameterOrder);
                                            bOrderChanged = true;
                                        }
                                        // compare parameter type
                                        string sRight2 = fupParams[j].Substring(index + 1);
                                        // Strip off bubble properties
                                        int iEqual = sRight2.IndexOf('=');
                                        // The type part is cut at the same offset as the library
                                        // label, which fits because the Fupla entry starts with
                                        // the same prefix. Anything from an '=' on is dropped, so
                                        // "En_R=1" compares "R" against "B" and reports
                                        // ParameterType.
                                        if (iEqual > 0)
                                        {
                                            sRight2 = sRight2.Remove(iEqual);
                                        }
                                        if (string.Compare(sRight, sRight2, StringComparison.InvariantCultureIgnoreCase) != 0)
                                        {
                                            field.bDifferent = true;
                                            fupField.bDifferent = true;
                                            if (!changes.Contains(ChangeType.ParameterType))
                                            {
                                                changes.Add(ChangeType.ParameterType);
                                            }
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // Reaching the last Fupla entry without a prefix match
                                        // means the library label is missing from the Fupla list.
                                        if (j == fupParams.Length - 1)
                                        {
                                            field.bDifferent = true;
                                            fupField.bDifferent = true;
                                            if (!changes.Contains(ChangeType.ParameterLabel))
                                            {
                                                changes.Add(ChangeType.ParameterLabel);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //check adjust
                        else if (field.sTitle.StartsWith("av") || field.sTitle.StartsWith("variablesta"))
                        {
                            // Fields whose titles start with "av" or "variablesta" are adjust
                            // definitions. The checks run in the order static label, type, format,
                            // range. Only the first differing attribute is reported for each
                            // field.
                            AdjustValue a1 = field.GetAdjust();
                            AdjustValue a2 = fupField.GetAdjust();

                            if (String.Compare(a1.sStatic, a2.sStatic, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                if (!changes.Contains(ChangeType.AdjustLabel))
                                {
                                    changes.Add(ChangeType.AdjustLabel);
                                }
                            }
                            else if (String.Compare(a1.sType, a2.sType, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                if (!changes.Contains(ChangeType.AdjustType))
                                {
                                    changes.Add(ChangeType.AdjustType);
                                }
                            }
                            else if (String.Compare(a1.sFormat, a2.sFormat, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                if (!changes.Contains(ChangeType.AdjustFormat))
                                {
                                    changes.Add(ChangeType.AdjustFormat);
                                }
                            }
                            else if (String.Compare(a1.sRange, a2.sRange, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                field.bDifferent = true;
                                fupField.bDifferent = true;
                                if (!changes.Contains(ChangeType.AdjustRange))
                                {
                                    changes.Add(ChangeType.AdjustRange);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Field only exists in Library-Definition
                        if (!string.IsNullOrEmpty(field.sValue) && 
                            !(htSkip.ContainsKey(field.sTitle) && string.Compare(field.sValue, (string)htSkip[field.sTitle], StringComparison.InvariantCultureIgnoreCase)==0))
                        {
                            // Fields only in the library are highlighted on the left. Only
                            // single-value titles also add a ChangeType.
                            field.bDifferent = true;
                            if (htSingleValues.Contains(field.sTitle))
                                changes.Add((ChangeType)htSingleValues[field.sTitle]);
                        }
                    }
                }
                else
                {
                    // A skipped title is still marked checked on the Fupla side so it is not shown
                    // in red as an extra line.
                    FBoxDefinitionField fupField = fupFBox.GetField(field.sTitle);
                    if (fupField!=null)
                        fupField.bChecked = true;
                }
            }
            // skipped fields in Fupla-Definition count as checked
            foreach (FBoxDefinitionField field in fupFBox._fields)
            {
                // Marks skipped Fupla fields as checked even when the library has no field with
                // that title.
                if (Skip.Contains(field.sTitle))
                    field.bChecked = true;
            }
            // Lines are written in parse order for each side, so both boxes show their complete
            // definitions.
            if (bDisplay)
            {
                foreach (FBoxDefinitionField field in libFBox._fields)
                {
                    AddText(field.sLine, field.bDifferent, true);
                }
                foreach (FBoxDefinitionField field in fupFBox._fields)
                {
                    // A Fupla line is red when it differs or when no library field with the same
                    // title was compared against it.
                    AddText(field.sLine, field.bDifferent || !field.bChecked, false);
                }
            }
            // The summary is the "@ChangeList" message followed by each change's message,
            // separated by ", ". Width followed by ParameterOrder gives GetMessage("@ChangeList")
            // + GetMessage("@Width") + ", " + GetMessage("@ParameterOrder").
            if (changes.Count > 0)
            {
                // collect all fbox changes and build up comment
                StringBuilder sb = new StringBuilder();
                sb.Append(languageManager.GetMessage("@ChangeList"));
                for (int i = 0; i < changes.Count; i++)
                {
                    ChangeType c = changes[i];
                    sb.Append(languageManager.GetMessage(string.Format("@{0}", c)));
                    if (i < changes.Count - 1)
                        sb.Append(", ");
                }
                return sb.ToString();
            }
            else
            {
                return String.Empty;
            }
        }
        
    }
}

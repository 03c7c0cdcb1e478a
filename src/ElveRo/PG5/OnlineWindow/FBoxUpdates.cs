/*
 * Builds and drives a four-level tree (library, family, FBox, reference) of the function-box
 * instances in the project file named by FileName, checks them against their library definitions
 * and updates the libraries the user ticks. StartCollect runs the bwCollect worker, which raises
 * UpdateFboxEvent once per page while _list is filled through AddItem; when collection ends
 * uncancelled, StartCheck shows the tree and runs bwChecker, which compares versions and sets a
 * status per FBox. The Update button marks ticked libraries Selected and runs bwUpdater, which
 * raises UpdateFboxEvent per reference, and results come back through SetError. All three workers
 * share _list, the counters and the modeless progress window UpdateForm, which CreateProgress must
 * create before a worker's completion handler uses it.
 */
using Lanverex.PG5;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;

namespace ElveRo.PG5.OnlineWindow
{
    /// <summary>
    /// User control hosting a toolbar and a TreeListView; library nodes carry a checkbox in cell 1
    /// that selects them for update.
    /// </summary>
    public class FBoxUpdates : UserControl
    {
        #region Declarations

        /// <summary>
        /// Root of the tree data: each library's _list holds families, each family's _list holds
        /// FBox entries, and each FBox's _list holds references whose _Tag is the StFBox passed to
        /// AddItem.
        /// </summary>
        private List<UpdLibraryObject> _list = new List<UpdLibraryObject>();
        /// <summary>
        /// Open compare windows; compareToolStripMenuItem_Click activates an open one with the same
        /// macro name, and dlg_FormClosed removes closed ones.
        /// </summary>
        private List<FBoxCompare> _dlgList = new List<FBoxCompare>();

        /// <summary>
        /// Severity passed to the progress window; Error and Message are chosen in UpdateProgress
        /// from its bError flag.
        /// </summary>
        public enum MessageType
        {
            Message,
            Warning,
            Error
        }
        /// <summary>
        /// Names the four depths of the tree that ShowItems builds.
        /// </summary>
        public enum Levels
        {
            Library,
            Family,
            FBox,
            Reference
        }

        /// <summary>
        /// StFBox.UpdateStatus is cast to this enum and the member name, prefixed with "@", is the
        /// message key, so the order of members fixes which key each number maps to: 0 is UPD_OK
        /// and 8 is UPD_LIBRARY_MISSING.
        /// </summary>
        private enum eUPDATE
        {
            /// no error: ok
            UPD_OK,
            /// place error
            UPD_PLACE_ERROR,
            /// connect error
            UPD_CONNECT_ERROR,
            /// adjust error
            UPD_ADJUST_ERROR,
            /// io error
            UPD_IO_ERROR,
            /// invalid pointer
            UPD_INVALID_PTR,
            /// online and direct connection
            UPD_DIRECT_CONNECTION,
            /// out of memory
            UPD_OUT_OF_MEMORY,
            /// library not found
            UPD_LIBRARY_MISSING,
            /// macro and flg pair 
            UPD_NOTFOUND,
            /// update manual
            UPD_MANUAL
        }

        /// <summary>
        /// Raised as (id, mode): mode 2 with a page index during collection and -3 before it
        /// starts, mode 1 with an FBox ID during update; -1 ends a finished run and -2 a cancelled
        /// one.
        /// </summary>
        public event CallbackDelegate UpdateFboxEvent;

        /// <summary>
        /// Raised by GotoFBox with the FBoxID of the focused reference and 0.
        /// </summary>
        public event CallbackDelegate SelectFboxEvent;

        /// <summary>
        /// In this class type 0 carries normal messages and type 1 carries cancel or error
        /// messages.
        /// </summary>
        public delegate void StatusMessageDelegate(int type, string sMsg);
        public event StatusMessageDelegate StatusMessageEvent;

        /// <summary>
        /// Raised with (0, 0) by the Refresh button after the tree has been cleared.
        /// </summary>
        public event CallbackDelegate CollectEvent;

        private delegate void UpdateDelegate(int state, string sMessage, MessageType msg);

        public LanguageManagement.LanguageManager languageManager;
        private HelpManager helpMan;
        List<StFBox> FBoxList = new List<StFBox>();

        /// <summary>
        /// Keeps InitTreeList from adding the columns and event handlers a second time.
        /// </summary>
        private bool bInited = false;
        public string FileName;       // project file name
        /// <summary>
        /// Incremented once per reference by AddItem; bwUpdate_DoWork resets it and recounts only
        /// the references of Selected libraries to use as its progress divisor.
        /// </summary>
        private int UpdateCount;          // FBox reference count
        /// <summary>
        /// Incremented only when AddItem creates a new FBox entry; bw_DoWork divides by it for
        /// progress.
        /// </summary>
        private int UpdatedFBox;          // number of FBoxes
        /// <summary>
        /// References whose status is nonzero; reset by Refresh, InvalidateAndClear and at the
        /// start of bwUpdate_DoWork, and read by the completion handlers to pick their message.
        /// </summary>
        private int ErrorCount;
        /// <summary>
        /// Each worker is non-null only between its creation and its completion handler;
        /// CancelProcess cancels the first non-null one in the order checker, collect, updater.
        /// </summary>
        BackgroundWorker bwUpdater, bwCollect, bwChecker;

        /// <summary>
        /// Last message text, shown with each percentage reported by bw_ProgressChanged.
        /// </summary>
        private string _sMessage;

        private int _state;

        /// <summary>
        /// Set at the start of collect and update runs and cleared by the completion handlers.
        /// </summary>
        private bool _UpdateRunning;

        /// <summary>
        /// Set by CancelProcess and cleared when a collect or update run starts; completion
        /// handlers read it to choose their cancelled branch.
        /// </summary>
        public bool Cancelled;

        /// <summary>
        /// Modeless progress window; set to null in UpdateForm_FormClosed, so CreateProgress never
        /// makes a second one while one is open.
        /// </summary>
        FboxUpdate UpdateForm;

        private System.ComponentModel.IContainer components;
        private TreeListView tlFBoxList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btRefresh;
        private System.Windows.Forms.ToolStripButton btSelectAll;
        private System.Windows.Forms.ToolStripButton btClearAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btGoto;
        private System.Windows.Forms.ToolStripButton btUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ContextMenuStrip cmUpdate;
        private System.Windows.Forms.ToolStripMenuItem expandAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem compareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goToToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ImageList treeIconList;
        private System.Windows.Forms.ToolStripButton btHelp;


        #endregion

        #region Constructor

        /// <summary>
        /// SetLanguage runs after InitializeComponent because it applies texts to the controls that
        /// call creates.
        /// </summary>
        public FBoxUpdates()
        {
            InitializeComponent();

            SetLanguage();

            //Help
            helpMan = new HelpManager();
            // Default help file; the Info and Help handlers replace HelpFiles before showing help.
            helpMan.HelpFiles = "sfup52_en.chm"; //default value

            // let the parent handle the resizing
            SizeChanged += new EventHandler(FboxUpdate_SizeChanged);
            PreviewKeyDown += new PreviewKeyDownEventHandler(FboxUpdate_PreviewKeyDown);
            KeyDown += new KeyEventHandler(FboxUpdate_KeyDown);
        }
        #endregion

        #region user control event handlers

        private void FboxUpdate_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab moves to the next control, searching nested controls and wrapping at the end,
            // and is marked handled.
            if (e.KeyCode == Keys.Tab)
            {
                SelectNextControl(ActiveControl, true, true, true, true);
                e.Handled = true;
            }
            // Escape is swallowed so it is not passed on.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
            }
            // Enter presses a focused Button.
            if (e.KeyCode == Keys.Return && ActiveControl is Button)
            {
                (ActiveControl as Button).PerformClick();
                e.Handled = true;
            }
        }

        private void FboxUpdate_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }

        /// <summary>
        /// Fits column 4 to its header text whenever the control is resized.
        /// </summary>
        private void FboxUpdate_SizeChanged(object sender, EventArgs e)
        {
            // resize columns so reset header is right aligned
            if (tlFBoxList.Columns.Count > 4)
            {
            // The guard keeps this from indexing past the columns before enough of them exist.
            tlFBoxList.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.HeaderSize);
            }
        }

        /// <summary>
        /// Creates the language manager only on first call, so later calls reuse it and just
        /// reapply texts.
        /// </summary>
        public void SetLanguage()
        {
            if (languageManager == null)
                languageManager = new LanguageManager(this);
            languageManager.SetControlLanguage(this);
            SetColumnHeaderText();
        }
        public void SetColumnHeaderText()
        {
           
        }


        internal void Init()
        {
            InitTreeList();
        }
        /// <summary>
        /// Adds the Name, Existing Version, New Version and Status columns and the tree's event
        /// handlers; the Name column gets properties with widths 200 and 300.
        /// </summary>
        internal void InitTreeList()
        {
            if (!bInited)
            {
                ColumnHeader ch = tlFBoxList.Columns.Add("Name", 300);
                tlFBoxList.SetColumnProperties(ch.Index, false, 200, 300);
                tlFBoxList.Columns.Add("Existing Version", 100);
                tlFBoxList.Columns.Add("New Version", 100);
                tlFBoxList.Columns.Add("Status", 180);

                // The status icons at indexes 15 to 17 that AddChildNode uses come from this list.
                tlFBoxList.CellImageList = treeIconList;
                tlFBoxList.DoubleClick += new EventHandler(tlFBoxList_DoubleClick);
                tlFBoxList.ItemSelectionChanged +=new ListViewItemSelectionChangedEventHandler(tlFBoxList_ItemSelectionChanged);

                bInited = true;
            }
        }

        private void tlFBoxList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Goto is enabled only on reference nodes, the only ones GotoFBox acts on.
            btGoto.Enabled = (tlFBoxList.FocusedNode != null && tlFBoxList.FocusedNode.Tag is UpdFBoxReference);
        }
        #endregion

        // function to add Library nodes to tree list
        public TreeListView.Node AddChildNode(TreeListView.Node nd, UpdateObject tp, Levels level)
        {
            // the new child item is created and it is attached to the parent tree node
            TreeListView.Node child = nd.AddChildNode(tp._sName);
            // Tag is how GotoFBox, Info and Compare get back to the data object.
            child.Tag = tp;

            TreeListView.Node.Cell cell;

                // cell ends up holding the last cell added, so the icon below lands on the status
                // cell.
                cell = child.Cells.Add(tp._sUsedVersion);
            cell = child.Cells.Add(tp._sExistingVersion);
            cell = child.Cells.Add(tp._sStatus);

            // Error shows image 15 ("Error (1).png"), Warning 16 ("error.png") and OK 17
            // ("ok.png"); None gets no icon.
            if (tp._iState == UpdateObject.States.Error)
                cell.ImageIndex = 15;
            else if (tp._iState == UpdateObject.States.Warning)	
                cell.ImageIndex = 16;
            else if (tp._iState == UpdateObject.States.OK)	
                cell.ImageIndex = 17;
                   

            return child;
        }

        #region Fill tree

        /// <summary>
        /// Replaces the whole tree with one node carrying sMsg, used for placeholder states like
        /// "checking" or "refresh needed".
        /// </summary>
        private void AddStatusMessageToTree(string sMsg)
        {
            tlFBoxList.Nodes.RemoveAll();
            tlFBoxList.Items.Clear();
            tlFBoxList.BeginUpdate();
            tlFBoxList.Nodes.Add(sMsg);
            tlFBoxList.EndUpdate();
        }
        /// <summary>
        /// Rebuilds the tree from _list. Every library node gets a fresh checkbox, so checks made
        /// earlier are lost and callers reapply check and enable states after calling this.
        /// </summary>
        private void ShowItems()
        {
            tlFBoxList.Nodes.RemoveAll();
            tlFBoxList.Items.Clear();
            tlFBoxList.BeginUpdate();
            foreach (UpdLibraryObject lib in _list)
            {
                TreeListView.Node pn = tlFBoxList.Nodes.Add(lib._sName);
                pn.Tag = lib;

                // The checkbox goes into cell 1 of the library row and is what StartUpdateProc
                // reads to select libraries.
                TreeListView.Node.ButtBox buttBox = new TreeListView.Node.ButtBox();
                buttBox.Type = TreeListView.Node.ButtBox.ButtBoxType.Checkbox;
                buttBox.Left = true;
                pn.Cells[1].ButtBox = buttBox;

                foreach (UpdFamilyObject fam in lib._list)
                {
                    TreeListView.Node ch = pn.AddChildNode(fam._sName);
                    ch.Tag = fam;

                    foreach (UpdFBoxObject fbox in fam._list)
                    {
                        TreeListView.Node gch = AddChildNode(ch, fbox, Levels.FBox);

                        foreach (UpdFBoxReference reff in fbox._list)
                        {
                            AddChildNode(gch, reff, Levels.Reference);
                        }
                    }
                }
                pn.Expanded = true;
            }
            tlFBoxList.EndUpdate();
            // The tree is rebuilt, so column 4 is fitted to its header again.
            tlFBoxList.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.HeaderSize);
            ExpandAll();
        }

        /// <summary>
        /// Expands only the top-level library nodes.
        /// </summary>
        private void ExpandAll()
        {
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                tlFBoxList.ExpandNode(tlFBoxList.Nodes[i]);	
            }

        }
        #endregion

        #region context menu handlers
        /// <summary>
        /// Resets the data and counters, disables the buttons that need a checked list, shows a
        /// "checking" placeholder and asks the handler of CollectEvent to start a new collection.
        /// </summary>
        private void btRefresh_Click(object sender, EventArgs e)
        {
            _list.Clear();
            UpdateCount = 0;
            UpdatedFBox = 0;
            ErrorCount = 0;

            // buttons not used
            btUpdate.Enabled = btSelectAll.Enabled = btClearAll.Enabled = false;

            AddStatusMessageToTree(languageManager.GetMessage("@UPDATECHECK"));

            if (CollectEvent != null)
                CollectEvent(0, 0);
        
        }
        private void btGoto_Click(object sender, EventArgs e)
        {
            GotoFBox();
        }
        private void btUpdate_Click(object sender, EventArgs e)
        {
            // Cleared before starting so a cancel from an earlier run does not send this run into
            // its cancelled branch.
            Cancelled = false;
            if (_list.Count > 0)
            {
               // false selects the update title; if a progress window is already open it is reused
               // with its old title.
               CreateProgress(false);
               StartUpdateProc();
            }
        }
        private void tlFBoxList_DoubleClick(object sender, EventArgs e)
        {
            GotoFBox();
        }
        /// <summary>
        /// Expands every top-level node inside one BeginUpdate/EndUpdate pair and then forces a
        /// repaint.
        /// </summary>
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tlFBoxList.BeginUpdate();
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                tlFBoxList.ExpandNode(tlFBoxList.Nodes[i]);	
            }
            tlFBoxList.EndUpdate();
            tlFBoxList.Refresh();
            tlFBoxList.Update();
        }
        /// <summary>
        /// Collapses only the top-level nodes; deeper nodes keep their own expanded state.
        /// </summary>
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tlFBoxList.BeginUpdate();

            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                tlFBoxList.Nodes[i].Expanded = false;
            }
            tlFBoxList.EndUpdate();
            tlFBoxList.Refresh();
            tlFBoxList.Update();
        }

        /// <summary>
        /// Works only on reference nodes, whose _Tag AddItem set to the StFBox that carries the
        /// FBoxID.
        /// </summary>
        private void GotoFBox()
        {
            if (SelectFboxEvent != null && tlFBoxList.FocusedNode != null && tlFBoxList.FocusedNode.Tag != null && tlFBoxList.FocusedNode.Tag is UpdFBoxReference)
            {
                UpdFBoxReference fbox = tlFBoxList.FocusedNode.Tag as UpdFBoxReference;
                if (fbox != null)
                {
                    StFBox sfbox = (StFBox)fbox._Tag;
                    SelectFboxEvent(sfbox.FBoxID, 0);
                }
            }
        }

        /// <summary>
        /// Shows help for the focused row: library rows do nothing, family rows open the family
        /// help file, and FBox or reference rows open the topic of the FBox's macro.
        /// </summary>
        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sIndexFile, sSourceFile;
            TreeListView.Node nd = tlFBoxList.FocusedNode;
            if (nd != null)
            {

                // library
                if (nd.Tag is UpdLibraryObject)
                    return;

                // The help file name comes from key Help in section __Library of the family index
                // file; for library path L and family file F the index file is Path.Combine(L,
                // "F_en.idx").
                if (nd.Tag is UpdFamilyObject)
                {
                    // display family screen
                    // first find the file from the library path
                    sIndexFile = Path.Combine((nd.ParentNode.Tag as UpdLibraryObject)._sFile, (nd.Tag as UpdFamilyObject)._sFile + "_en.idx");
                    IniFile ini = new IniFile();
                    ini.Read(sIndexFile);
                    string sFile = ini.GetEntryValue("__Library", "Help");
                    helpMan.HelpFiles = Path.Combine((nd.ParentNode.Tag as UpdLibraryObject)._sFile, sFile);
                    helpMan.ShowContents();
                    return;
                }

                // fbox
                if (nd.Tag is UpdFBoxReference)
                    nd = nd.ParentNode;

                //Family
                sIndexFile = Path.Combine((nd.ParentNode.ParentNode.Tag as UpdLibraryObject)._sFile, (nd.ParentNode.Tag as UpdFamilyObject)._sFile + "_en.idx");
                sSourceFile = Path.Combine((nd.ParentNode.ParentNode.Tag as UpdLibraryObject)._sFile, (nd.ParentNode.Tag as UpdFamilyObject)._sFile + ".sxg");
                IniFile inIndex = new IniFile();
                inIndex.Read(sIndexFile);
                string sFileTemp = inIndex.GetEntryValue("__Library", "Help");
                helpMan.HelpFiles = Path.Combine((nd.ParentNode.ParentNode.Tag as UpdLibraryObject)._sFile, sFileTemp);
                // The macro name comes from the first reference, which exists because AddItem
                // always adds a reference right after creating an FBox entry.
                string sMacro = ((StFBox)((nd.Tag as UpdFBoxObject)._list[0] as UpdFBoxReference)._Tag).MacroName;
                string sNewMacro = String.Empty;
                FBoxCompare ck = new FBoxCompare();
                // GetMacroStatus writes the macro name found in the family's .sxg source file into
                // sNewMacro, which keys the index file lookups below.
                ck.GetMacroStatus(sSourceFile, sMacro, ref sNewMacro);

                // The macro section's .Topic entry is used first; when it is empty the keyword is
                // the family name and the macro's .Name entry, for example "Fam Name".
                string sMt = inIndex.GetEntryValue(sNewMacro, ".Topic");
                if (string.IsNullOrEmpty(sMt))
                    sMt = String.Format("{0} {1}", (nd.ParentNode.Tag as UpdFamilyObject)._sName, inIndex.GetEntryValue(sNewMacro, ".Name"));

                helpMan.ShowKeyword(sMt);
            }
        }

        /// <summary>
        /// Ticks every library not yet Updated; only library rows carry checkboxes.
        /// </summary>
        private void btSelectAll_Click(object sender, EventArgs e)
        {
            tlFBoxList.BeginUpdate();
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.Updated)
                    tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked = true;
            }
            tlFBoxList.EndUpdate();
            tlFBoxList.Update();

        }

        /// <summary>
        /// Unticks every library not yet Updated, leaving Updated ones as they are.
        /// </summary>
        private void btClearAll_Click(object sender, EventArgs e)
        {
            tlFBoxList.BeginUpdate();
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.Updated)
                    tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked = false;
            }
            tlFBoxList.EndUpdate();
            tlFBoxList.Update();

        }

        /// <summary>
        /// Shows the "FBox Update" topic from the help file in the folder of the running assembly.
        /// </summary>
        private void btHelp_Click(object sender, System.EventArgs e)
        {
            string sPath;
            sPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "sfup52_en.chm");
            helpMan.HelpFiles = sPath;
            helpMan.ShowTopic("FBox Update");

        }

        /// <summary>
        /// Raised by the progress window's cancel; sets Cancelled for the completion handlers and
        /// cancels only the first running worker found.
        /// </summary>
        private void CancelProcess()
        {
            Cancelled = true;
            if (bwChecker != null)
            {
                bwChecker.CancelAsync();
            }
            else if (bwCollect != null)
            {
                bwCollect.CancelAsync();
            }
            else if (bwUpdater != null)
            {
               bwUpdater.CancelAsync();
            }
        }

        private void cmUpdate_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Opens a compare window for the focused FBox, or for the parent FBox of a focused
        /// reference, or brings forward one already open for the same macro name
        /// (case-insensitive).
        /// </summary>
        private void compareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeListView.Node nd = tlFBoxList.FocusedNode;
            if (nd != null)
            {
                if (nd.Tag is UpdFBoxReference)
                    nd = nd.ParentNode;
                if (nd != null && nd.Tag is UpdFBoxObject)
                {
                    // single fbox
                    UpdFBoxObject fboxobj = nd.Tag as UpdFBoxObject;
                    UpdFBoxReference fboxref = fboxobj._list[0] as UpdFBoxReference;

                    // find running dlgs
                    foreach (FBoxCompare dlg in _dlgList)
                    {
                        if (String.Compare(dlg._sMacro, ((StFBox)fboxref._Tag).MacroName, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            dlg.Activate();
                            return;
                        }
                    }

                    // For macro name M and FBoxID 12 this gives "M 12", which is looked up as
                    // section "[M 12]" in the project file.
                    string sTopHead = String.Format("{0} {1}", ((StFBox)fboxref._Tag).MacroName, ((StFBox)fboxref._Tag).FBoxID);
                    string sFileFb = fboxobj._sFile;
                    FBoxCompare fb = new FBoxCompare();
                    // The library-side description is looked up in the FBox's .def file under the
                    // macro name the checker stored in _Tag.
                    string sMacTopHeadPrj = fb.GetMacroDescr(string.Format("[{0}]", (string)fboxobj._Tag), sFileFb);
                    string sMacTopHeadCur = fb.GetMacroDescr(String.Format("[{0}]", sTopHead), FileName);
                    fb.AddLibraryObject(((StFBox)fboxref._Tag).MacroName);
                    fb.DisplayDifferences(sMacTopHeadPrj, sMacTopHeadCur);
                    // Hooked so that a closed window leaves _dlgList and a later Compare opens a
                    // new one.
                    fb.FormClosed += new FormClosedEventHandler(dlg_FormClosed);
                    fb.Show();
                    _dlgList.Add(fb);
                }
            }
        }
        /// <summary>
        /// Drops the closed window so the lookup in compareToolStripMenuItem_Click no longer finds
        /// it.
        /// </summary>
        private void dlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            FBoxCompare dlg = sender as FBoxCompare;
            if (_dlgList.Contains(dlg))
            {
                _dlgList.Remove(dlg);
            }
        }
        #endregion

        #region Update primitives

        /// <summary>
        /// Same reset as Refresh, but shows a "refresh needed" placeholder and raises no
        /// CollectEvent.
        /// </summary>
        public void InvalidateAndClear()
        {
            _list.Clear();
            UpdateCount = 0;
            UpdatedFBox = 0;
            ErrorCount = 0;
            btUpdate.Enabled = btSelectAll.Enabled = btClearAll.Enabled = false;

            AddStatusMessageToTree(languageManager.GetMessage("@REFRESHNEEDED"));
        }

        /// <summary>
        /// Files one collected FBox instance into the tree, finding or creating its library, family
        /// and FBox entry by name (case-insensitive) and adding one reference. The library and
        /// family paths are overwritten on each call, so the last instance sets them.
        /// </summary>
        public void AddItem(StFBox fbox)
        {
            UpdLibraryObject lib = GetLibrary(fbox.Library);
            if (lib != null)
            {
                // path to the project lib

                lib._sFile = fbox.LibraryPath;

                // family
                UpdFamilyObject fam = GetFamily(lib, fbox.Family);
                if (fam != null)
                {
                    // path to the project family
                    fam._sFile = fbox.FamilyPath;

                    // remember the number of FBox entries
                    int iTotal = fam._list.Count;

                    // fbox
                    UpdFBoxObject fb = GetFBox(fam, fbox.Name);

                    // set macro path to the project fbox category - needed for goto
                    fb._sFile = String.Format("{0}.def", Path.Combine(lib._sFile, fam._sFile));


                    // check whether new entry created
                    if (fam._list.Count > iTotal)
                        UpdatedFBox++;

                    // update status
                    string sUpdate = ((eUPDATE)fbox.UpdateStatus).ToString();

                    if (fbox.UpdateStatus != 0)
                        ErrorCount++;

                    // reference
                    UpdFBoxReference ref1 = fb.AddObject(fbox.Position, fbox.Version.ToString(), fbox.LibVersion.ToString(), languageManager.GetMessage("@" + sUpdate));
                    if (fbox.UpdateStatus != 0)
                    // error
                        ref1._iState = UpdateObject.States.Error;
                    else
                        ref1._iState = UpdateObject.States.None;

                    UpdateCount++;

                    // store fbox series in reference
                    ref1._Tag = fbox;
                 
                }
            }
        }

        /// <summary>
        /// Records the result of updating one FBox. Every reference in the tree with a matching
        /// FBoxID is changed: nonzero codes set an error message and Error state and raise both
        /// ErrorCount and the library's _Error, while 0 sets "Updated" and OK, which makes
        /// bwUpdate_DoWork skip that reference on a later run.
        /// </summary>
        public void SetError(int fboxid, int iError)
        {
            foreach (UpdLibraryObject lib in _list)
            {
                foreach (UpdFamilyObject fam in lib._list)
                {
                    foreach (UpdFBoxObject fbox in fam._list)
                    {
                        foreach (UpdFBoxReference obj in fbox._list )
                        {
                            if ( ((StFBox)obj._Tag).FBoxID == fboxid )
                            {
                                string sUpdate = ((eUPDATE)iError).ToString();
                                if (iError != 0)	// check if there is an error
                                {
                                    obj._sStatus = languageManager.GetMessage("@" + sUpdate);
                                    obj._iState = UpdateObject.States.Error;
                                    ErrorCount++;
                                    lib._Error++;
                                }
                                else
                                {
                                    obj._sStatus = languageManager.GetMessage("@Updated");
                                    obj._iState = UpdateObject.States.OK;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the text; it is shown with the next percentage that bw_ProgressChanged
        /// reports.
        /// </summary>
        public void UpdateProgress(int state, string sMessage, MessageType msg)
        {
            _sMessage = sMessage;
        }

        #endregion

        #region helper functions

        /// <summary>
        /// Returns the library with this name, matched case-insensitively, or appends a new empty
        /// one to _list, so it never returns null.
        /// </summary>
        private UpdLibraryObject GetLibrary(string sLib)
        {
            foreach (UpdLibraryObject lib in _list)
            {
                if (String.Compare(lib._sName, sLib, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return lib;
            }
            UpdLibraryObject newlib = new UpdLibraryObject(sLib, "", "", "");
            _list.Add(newlib);
            return newlib;
        }

        /// <summary>
        /// Finds the family in lib by name (case-insensitive) or adds a new empty one through
        /// lib.AddObject.
        /// </summary>
        private UpdFamilyObject GetFamily(UpdLibraryObject lib, string sFamily)
        {
            // does entry exist?
            foreach (UpdFamilyObject fam in lib._list)
            {
                if (String.Compare(fam._sName, sFamily, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return fam;
            }

            UpdFamilyObject newfam = lib.AddObject(sFamily, "", "", "");

            return newfam;
        }

        /// <summary>
        /// Finds the FBox entry in fam by name (case-insensitive) or adds a new one; AddItem
        /// watches the list growing to count new entries.
        /// </summary>
        private UpdFBoxObject GetFBox(UpdFamilyObject fam, string sFBox)
        {
            // does entry exist?
            foreach (UpdFBoxObject fbox in fam._list)
            {
                if (String.Compare(fbox._sName, sFBox, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return fbox;
            }

            UpdFBoxObject newfbox = fam.AddObject(sFBox, "", "", "");

            return newfbox;
        }
        #endregion

        #region thread handlers
        /// <summary>
        /// Marks each ticked library that is not yet Updated as Selected and starts bwUpdater only
        /// if at least one was marked. Unticked libraries keep their earlier _Update value. It
        /// relies on UpdateForm having been created, as btUpdate_Click does first.
        /// </summary>
        public void StartUpdateProc()
        {
            // actually start the thread
            bool bFlag = false;
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.Updated
                    && tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked)
                {
                    UpdLibraryObject lo = (tlFBoxList.Nodes[i].Tag as UpdLibraryObject);
                    if (lo != null)
                    {
                        lo._Update = (tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked == true) ? UpdateObject.UpdateState.Selected : UpdateObject.UpdateState.None;
                        if (lo._Update == UpdateObject.UpdateState.Selected)
                            bFlag = true;
                    }
                }
            }

            if (bFlag)
            {
                _UpdateRunning = true;
                bwUpdater = new BackgroundWorker();
                bwUpdater.DoWork += new DoWorkEventHandler(bwUpdate_DoWork);
                bwUpdater.ProgressChanged += new ProgressChangedEventHandler(this.bw_ProgressChanged);
                bwUpdater.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwUpdate_RunWorkerCompleted);
                bwUpdater.WorkerReportsProgress = true;
                bwUpdater.WorkerSupportsCancellation = true;
                // The worker gets _list itself, so it reads the same objects the UI thread shows.
                bwUpdater.RunWorkerAsync(_list);
            }
            else
            {
                if (StatusMessageEvent != null)
                    StatusMessageEvent(0, languageManager.GetMessage("@NothingToUpdate"));
                // With nothing selected the user gets a status message, a system sound and the
                // progress window is closed.
                System.Media.SystemSounds.Hand.Play();
                UpdateForm.CloseWhenReady();
            }

        }

        // bwUpdater handlers

        private void bwUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            // now request updates from the compiler

            List<UpdLibraryObject> lalist = (List<UpdLibraryObject>)e.Argument;
            int iCount = 0;
            UpdateCount = 0;
            ErrorCount = 0;

            if (!String.IsNullOrEmpty(FileName) && UpdateFboxEvent != null && File.Exists(FileName))
            {
                // count total number of fboxes to be updated - for progress indicator
                foreach (UpdLibraryObject lib in lalist)
                {
                    if (lib._Update != UpdateObject.UpdateState.Selected)
                        continue;
                    foreach (UpdFamilyObject fam in lib._list)
                    {
                        foreach (UpdFBoxObject fb in fam._list)
                        {
                            UpdateCount += fb._list.Count;
                        }
                    }
                }
                foreach (UpdLibraryObject lib in lalist)
                {
                    if (lib._Update == UpdateObject.UpdateState.Selected)
                    {
                        // select all fbox entries in library
                        lib._Error = 0;
                        foreach (UpdFamilyObject fam in lib._list)
                        {
                            foreach (UpdFBoxObject fb in fam._list)
                            {
                                foreach (UpdFBoxReference fref in fb._list)
                                {
                                    // Cancellation is checked at every nesting level so the loops
                                    // unwind completely.
                                    if (bwUpdater.CancellationPending)
                                        break;

                                    iCount++;
                                    // The divisor is at least 1 here because this line only runs
                                    // for a reference that was counted; with 4 references the
                                    // third reports 100*3/4 = 75.
                                    bwUpdater.ReportProgress(100 * iCount / UpdateCount);

                                    // call Compiler through an event
                                    if (fref._iState != UpdateObject.States.OK)
                                        UpdateFboxEvent(((StFBox)fref._Tag).FBoxID, 1);
                                }
                                if (bwUpdater.CancellationPending)
                                    break;
                            }
                            if (bwUpdater.CancellationPending)
                                break;
                        }
                    }
                    if (bwUpdater.CancellationPending)
                        break;
                }

                // The closing event tells the handler whether the run was cancelled (-2) or
                // finished (-1).
                if (bwUpdater.CancellationPending)
                    UpdateFboxEvent(-2, 1);
                else
                    UpdateFboxEvent(-1, 1);
             }
        }
    
        /// <summary>
        /// Handles the end of an update run in one of three ways (cancelled, finished with errors,
        /// finished without errors) and then resets the library checkboxes.
        /// </summary>
        private void bwUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _UpdateRunning = false;
            bwUpdater = null;

            if (Cancelled)
            {
                // On cancel the tree is not rebuilt; only the select buttons are enabled again.
                UpdateForm.SetProgress(0, languageManager.GetMessage("@UpdateCancelled"), MessageType.Error);
                if (StatusMessageEvent != null)
                    StatusMessageEvent(1, languageManager.GetMessage("@UpdateCancelled"));
                UpdateForm.CloseWhenReady();

                // enable buttons
                btSelectAll.Enabled = btClearAll.Enabled = true;
            }
            else
            if (ErrorCount > 0)
            {
                // display errors
                UpdateForm.SetProgress(0, languageManager.GetMessage("@ErrorsFound"), MessageType.Error);
                if (StatusMessageEvent != null)
                    StatusMessageEvent(1, languageManager.GetMessage("@ErrorsFound"));
                UpdateForm.CloseWhenReady();

                // The tree is rebuilt so statuses written by SetError show, and libraries whose
                // _Update is not None are ticked again.
                ShowItems();

                // check only libs with errors
                for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
                {
                    if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.None)
                        tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked = true;
                }
                btSelectAll.Enabled = btClearAll.Enabled = true;
            }
            else
            {
                // Selected libraries become Updated; bMore records whether any library is still
                // left over, and only then are the select buttons enabled.
                bool bMore = false;
                foreach (UpdLibraryObject lib in _list)
                {
                    if (lib._Update == UpdateObject.UpdateState.Selected)
                        lib._Update = UpdateObject.UpdateState.Updated;
                    else
                        bMore = true;
                }
                btSelectAll.Enabled = btClearAll.Enabled = bMore;

                if (StatusMessageEvent != null)
                    StatusMessageEvent(0, languageManager.GetMessage("@Done"));
                UpdateForm.SetProgress(0, languageManager.GetMessage("@Done"), MessageType.Warning);
                UpdateForm.CloseWhenReady();
                ShowItems();

            }

            // i loops between 0 and count inc on top but < item@i so last number tested will be count-1
            for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
            {
                if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.Updated)
                {
                    tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked = false;
                    tlFBoxList.Nodes[i].Cells[1].ButtBox.Enabled = GetLibraryErrorCount(tlFBoxList.Nodes[i].Tag as UpdLibraryObject) == 0;
                }
            }
        }

        // bwCollector handlers

        public void StartCollect(int PageCount)
        {
            // set flag to prevent multiple processes
            _UpdateRunning = true;
            Cancelled = false;

            InitTreeList();
            AddStatusMessageToTree(languageManager.GetMessage("@UPDATECHECK"));

            bwCollect = new BackgroundWorker();
            bwCollect.DoWork += new DoWorkEventHandler(bwCollect_DoWork);
            bwCollect.ProgressChanged += new ProgressChangedEventHandler(this.bw_ProgressChanged);
            bwCollect.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCollect_RunWorkerCompleted);
            bwCollect.WorkerReportsProgress = true;
            bwCollect.WorkerSupportsCancellation = true;

            if (UpdateFboxEvent != null)
                UpdateFboxEvent(-3, 2);
            bwCollect.RunWorkerAsync(PageCount);
        }

        /// <summary>
        /// Raises UpdateFboxEvent(i, 2) for each page; with 4 pages the reported progress is 0, 25,
        /// 50 and 75. The PageCount &gt; 0 condition keeps the division from running with a zero
        /// divisor.
        /// </summary>
        private void bwCollect_DoWork(object sender, DoWorkEventArgs e)
        {
            // collects from the project file using the info in the compiler
            int PageCount = (int)e.Argument;
            if (!String.IsNullOrEmpty(FileName) && UpdateFboxEvent != null && PageCount > 0 && File.Exists(FileName))
            {
                for (int i = 0; i < PageCount; i++)
                {
                    if (bwCollect.CancellationPending)
                        break;
                    UpdateFboxEvent(i, 2);
                    bwCollect.ReportProgress((int)((double)100 * i / PageCount));
                }
                if (bwCollect.CancellationPending)
                    UpdateFboxEvent(-2, 2);
                else
                    UpdateFboxEvent(-1, 2);

            }
        }

        /// <summary>
        /// An uncancelled collection goes straight on to StartCheck; a cancelled one shows the
        /// "refresh needed" placeholder and closes the progress window right away.
        /// </summary>
        private void bwCollect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _UpdateRunning = false;
            bwCollect = null;

            if (!Cancelled)
                // start the check process
                StartCheck();
            else
            {
                AddStatusMessageToTree(languageManager.GetMessage("@REFRESHNEEDED"));
                UpdateForm.Close();
            }
        }

        // bwChecker handlers

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _UpdateRunning = false;

            if (Cancelled)
            {
                _list.Clear();
                btUpdate.Enabled = false;
                CloseUpdate();
            }
            else
            {
                // UpdateCount is the number of references AddItem added, so 0 means the collection
                // found nothing.
                if (UpdateCount == 0)
                {
                    btSelectAll.Enabled = btClearAll.Enabled = false;
                    btUpdate.Enabled = false;
                    AddStatusMessageToTree(languageManager.GetMessage("@NOLIST"));
                    UpdateForm.CloseWhenReady();
                }
                else
                {
                    if (ErrorCount > 0)
                    {
                        if (StatusMessageEvent != null)
                            StatusMessageEvent(1, languageManager.GetMessage("@ErrorsFound"));
                        UpdateForm.SetProgress(100, languageManager.GetMessage("@ErrorsFound"), MessageType.Error);
                    }
                    else
                    {
                        if (StatusMessageEvent != null)
                            StatusMessageEvent(0, languageManager.GetMessage("@UpdateLibs"));
                        UpdateForm.SetProgress(100, languageManager.GetMessage("@UpdateLibs"), MessageType.Message);
                    }
                    btUpdate.Enabled = btSelectAll.Enabled = btClearAll.Enabled = true;
                    ShowItems();
                    UpdateForm.CloseWhenReady();
                   // i loops between 0 and count inc on top but < item@i so last number tested will be count-1
                    for (int i = 0; i < tlFBoxList.Nodes.Count; i++)
                    {
                        // Same checkbox reset as after an update: untick each library not Updated,
                        // and allow ticking it only when none of its references reported a nonzero
                        // status during collection.
                        if ((tlFBoxList.Nodes[i].Tag as UpdLibraryObject)._Update != UpdateObject.UpdateState.Updated)
                        {
                            tlFBoxList.Nodes[i].Cells[1].ButtBox.Checked = false;
                            tlFBoxList.Nodes[i].Cells[1].ButtBox.Enabled = GetLibraryErrorCount(tlFBoxList.Nodes[i].Tag as UpdLibraryObject) == 0;
                        }
                    }
                }
            }
            bwChecker = null;

        }

        /// <summary>
        /// Counts references whose collected StFBox.UpdateStatus is nonzero; results recorded later
        /// by SetError are not counted. A null library counts as 0.
        /// </summary>
        private int GetLibraryErrorCount(UpdLibraryObject lib)
        {
            int iCount = 0;
            if (lib == null)
                return 0;
            foreach (UpdFamilyObject fam in lib._list)
            {
                foreach (UpdFBoxObject fbox in fam._list)
                {
                    foreach (UpdFBoxReference reff in fbox._list)
                    {
                        if (((StFBox)reff._Tag).UpdateStatus != 0)
                            iCount++;
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// Runs on the UI thread for all three workers and pairs the percentage with the last
        /// stored message.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateForm.SetProgress(e.ProgressPercentage, _sMessage, MessageType.Message);
        }

        /// <summary>
        /// Runs on the worker thread. For each FBox entry it gathers one sample reference per
        /// distinct version, compares each sample's description in the project file with the
        /// library definition, and stores the result as the FBox's status text and state.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            FBoxCompare fb = new FBoxCompare();

            List<UpdLibraryObject> lalist = (List<UpdLibraryObject>)e.Argument;

            int iCount = 0;
            // now request updates from the linker

            if (!String.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {

                foreach (UpdLibraryObject lib in lalist)
                {
                    if (bwChecker.CancellationPending)
                        break;

                    foreach (UpdFamilyObject fam in lib._list)
                    {
                        if (bwChecker.CancellationPending)
                            break;
                        foreach (UpdFBoxObject fb1 in fam._list)
                        {
                            if (bwChecker.CancellationPending)
                                break;
                            // first entry
                            List<string> slist = new List<string>();
                            // new version; series compare
                            List<int> vlist = new List<int>();
                            // The first reference is added before the loop; the Contains test then
                            // skips it and every later reference whose version is already listed,
                            // so versions 2, 2, 3 give two samples.
                            vlist.Add(((StFBox)fb1._list[0]._Tag).Version);
                            slist.Add(String.Format("{0} {1}", ((StFBox)fb1._list[0]._Tag).MacroName, ((StFBox)fb1._list[0]._Tag).FBoxID));
                            foreach (UpdFBoxReference fb2 in fb1._list)
                            {
                                if (!vlist.Contains(((StFBox)fb2._Tag).Version))
                                {
                                    vlist.Add(((StFBox)fb2._Tag).Version);
                                    slist.Add(String.Format("{0} {1}", ((StFBox)fb2._Tag).MacroName, ((StFBox)fb2._Tag).FBoxID));
                                }
                            }

                            iCount++;

                            // One step per FBox entry, divided by the number of entries AddItem
                            // created.
                            bwChecker.ReportProgress((int)(100d * iCount / UpdatedFBox));

                            // These paths join the library and family strings directly, with no
                            // separator added, so lib._sFile has to end with one for the file
                            // names to resolve.
                            string sFbPath = String.Format("{0}{1}.def", lib._sFile, fam._sFile);
                            string sSrcPath = String.Format("{0}{1}.sxg", lib._sFile, fam._sFile);

                            string sMacro = "";
                            foreach (string str in slist)
                            {
                                // The resolved macro name overwrites _Tag on each pass, so after
                                // the loop it holds the name found for the last distinct version.
                                MacroStatus stat = fb.GetMacroStatus(sSrcPath, str, ref sMacro);
                                // substitute version with macro name in fbref
                                fb1._Tag = sMacro;

                                string sMacPrj = fb.GetMacroDescr(String.Format("[{0}]", sMacro), sFbPath);
                                string sMacCur = fb.GetMacroDescr(String.Format("[{0}]", str), FileName);

                                if (stat != MacroStatus.Active)
                                {
                                    string sError = languageManager.GetMessage(String.Format("@{0}", stat.ToString()));
                                    // The translated text gets {0} the instance macro name, {1}
                                    // the resolved macro and {2} the list of changes.
                                    fb1._sStatus = String.Format(sError, ((StFBox)fb1._list[0]._Tag).MacroName, sMacro, fb.GetChangeList(sMacCur, sMacPrj, false));
                                }
                                else
                                    fb1._sStatus = fb.GetChangeList(sMacCur, sMacPrj, false);

                                // Any status text, error or change list, marks the FBox as
                                // Warning; an empty one leaves it None. Later samples overwrite
                                // earlier ones.
                                if (fb1._sStatus.Length > 0)
                                    fb1._iState = UpdateObject.States.Warning;
                                else
                                    fb1._iState = UpdateObject.States.None;
                            }
                        }
                    }
                }

            }
        }

        #endregion

        #region public functions

        /// <summary>
        /// Shows the collected tree, repaints it before the worker starts, opens or reuses the
        /// progress window with the collect title and runs bwChecker over _list.
        /// </summary>
        public void StartCheck()
        {

            // simply show the items,
            // then start the background process,
            // which will bring up the modeless dlg
            ShowItems();
            this.Refresh();
            CreateProgress(true);
            UpdateForm.SetProgress(0, languageManager.GetMessage("@CHECKMESSAGE"), MessageType.Message);
            // do the rest in a thread
            bwChecker = new BackgroundWorker();
            bwChecker.DoWork += new DoWorkEventHandler(bw_DoWork);
            bwChecker.ProgressChanged += new ProgressChangedEventHandler(this.bw_ProgressChanged);
            bwChecker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);
            bwChecker.WorkerReportsProgress = true;
            bwChecker.WorkerSupportsCancellation = true;
            bwChecker.RunWorkerAsync(_list);

        }

        /// <summary>
        /// Forwards progress to the window and returns the window's Cancelled flag so the caller
        /// can stop; returns false when no window is open.
        /// </summary>
        public bool UpdateProgress(int state, string sMessage, bool bError)
        {
            if (UpdateForm != null)
            {
                _sMessage = sMessage;
                UpdateForm.UpdateProgress(state, sMessage, (bError) ? MessageType.Error : MessageType.Message);
                return UpdateForm.Cancelled;
            }
            return false;
        }

        /// <summary>
        /// Starts a collection and always returns true.
        /// </summary>
        public bool CheckPages(int PageCount)
        {
            StartCollect(PageCount);
            return true;
        }

        /// <summary>
        /// Runs the check step, not the update itself.
        /// </summary>
        public void StartUpdate()
        {
            StartCheck();
        }

        /// <summary>
        /// Creates and shows the progress window only when none is open and returns whether it did.
        /// The owner is the main window of the current process if that handle belongs to a WinForms
        /// Form; otherwise parentform is null and the window has no owner.
        /// </summary>
        public bool CreateProgress(bool bCollect)
        {
            if (UpdateForm == null)
            {
                UpdateForm = new FboxUpdate();
                if (bCollect)
                    UpdateForm.SetProgressTitle(languageManager.GetMessage("@UPDATECHECK"));
                else
                    UpdateForm.SetProgressTitle(languageManager.GetMessage("@UPDATETITLE"));
                UpdateForm.ShowInTaskbar = false;
                IntPtr hWndParent = Process.GetCurrentProcess().MainWindowHandle;
                Form parentform = System.Windows.Forms.Control.FromHandle(hWndParent) as System.Windows.Forms.Form;
                UpdateForm.Show(parentform);
                // The window's update callbacks, its closing and its cancel are routed back into
                // this control.
                UpdateForm.UpdateFBox += new CallbackDelegate(this.UpdateForm_UpdateStarted);
                UpdateForm.FormClosed += new FormClosedEventHandler(UpdateForm_FormClosed);
                UpdateForm.CancelledEvent += new VoidFunction(UpdateForm_CancelledEvent);
                return true;
            }
            return false;
        }

        private void UpdateForm_CancelledEvent()
        {
            CancelProcess();
        }

        /// <summary>
        /// FileName must be set before the workers run, since each checks that this file exists.
        /// </summary>
        public bool ShowFBoxUpdateList(string sFile)
        {
            FileName = sFile;

            bool bRet = CreateProgress(true);

            return bRet;
        }

        /// <summary>
        /// Clearing the field lets CreateProgress build a new window next time and makes
        /// UpdateRunning return false.
        /// </summary>
        private void UpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {          
            UpdateForm = null;
        }

        /// <summary>
        /// Passes the progress window's update requests on to the handlers of UpdateFboxEvent
        /// unchanged.
        /// </summary>
        private void UpdateForm_UpdateStarted(int fbox, int index)
        {
            if (UpdateFboxEvent != null)
                UpdateFboxEvent(fbox, index);
        }


        /// <summary>
        /// Asks the window to close once it is ready, if one is open.
        /// </summary>
        public void CloseUpdate()
        {
            if (UpdateForm != null)
                UpdateForm.CloseWhenReady();
        }

        /// <summary>
        /// Reports whether the progress window is open, not the _UpdateRunning flag.
        /// </summary>
        public bool UpdateRunning()
        {
            return (UpdateForm != null);
        }
        #endregion

        /// <summary>
        /// The Help button's Click handler; shows topic "FBox_Update_List" from the help file in
        /// the folder of the running assembly.
        /// </summary>
        private void btHelp_Click_1(object sender, System.EventArgs e)
        {
            string sPath;
            sPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "sfup52.chm");
            helpMan.HelpFiles = sPath;
            helpMan.ShowTopic("FBox_Update_List");
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the context menu and the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar and tree and wires the button and menu handlers; the context menu's
        /// Goto shares btGoto_Click, and the image list keys at indexes 15 to 17 are the status
        /// icons used by AddChildNode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBoxUpdates));
            this.tlFBoxList = new TreeListView();
            this.cmUpdate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.compareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btSelectAll = new System.Windows.Forms.ToolStripButton();
            this.btClearAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btGoto = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btUpdate = new System.Windows.Forms.ToolStripButton();
            this.btHelp = new System.Windows.Forms.ToolStripButton();
            this.treeIconList = new System.Windows.Forms.ImageList(this.components);
            this.cmUpdate.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlFBoxList
            // 
            this.tlFBoxList.AllowDrop = true;
            this.tlFBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tlFBoxList.CellImageList = null;
            this.tlFBoxList.ContextMenuStrip = this.cmUpdate;
            this.tlFBoxList.DropHighlightBackBrush = System.Drawing.Color.MistyRose;
            this.tlFBoxList.DropHighlightCell = null;
            this.tlFBoxList.FocusRectangleColor = System.Drawing.Color.Black;
            this.tlFBoxList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlFBoxList.FullRowSelect = true;
            this.tlFBoxList.GridColor = System.Drawing.SystemColors.ButtonShadow;
            this.tlFBoxList.ListMode = false;
            this.tlFBoxList.Location = new System.Drawing.Point(0, 28);
            this.tlFBoxList.Name = "tlFBoxList";
            this.tlFBoxList.NoButtonColumn = false;
            this.tlFBoxList.OwnerDraw = true;
            this.tlFBoxList.SelectedCellFocusedBackColor = System.Drawing.Color.White;
            this.tlFBoxList.SelectedCellNotFocusedBackColor = System.Drawing.Color.LightSkyBlue;
            this.tlFBoxList.SelectedEditableCellBackColor = System.Drawing.Color.White;
            this.tlFBoxList.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.tlFBoxList.SelectionForeColor = System.Drawing.Color.White;
            this.tlFBoxList.Size = new System.Drawing.Size(845, 334);
            this.tlFBoxList.TabIndex = 2;
            this.tlFBoxList.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlFBoxList.TreeColor = System.Drawing.Color.Black;
            this.tlFBoxList.UseCompatibleStateImageBehavior = false;
            this.tlFBoxList.View = System.Windows.Forms.View.Details;
            // 
            // cmUpdate
            // 
            this.cmUpdate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.compareToolStripMenuItem,
            this.goToToolStripMenuItem,
            this.toolStripMenuItem2,
            this.infoToolStripMenuItem});
            this.cmUpdate.Name = "contextMenuStrip1";
            this.cmUpdate.Size = new System.Drawing.Size(153, 148);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.expandAllToolStripMenuItem.Text = "&Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.collapseAllToolStripMenuItem.Text = "&Collapse All";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // compareToolStripMenuItem
            // 
            this.compareToolStripMenuItem.Name = "compareToolStripMenuItem";
            this.compareToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.compareToolStripMenuItem.Text = "Compare...";
            this.compareToolStripMenuItem.Click += new System.EventHandler(this.compareToolStripMenuItem_Click);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            this.goToToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.goToToolStripMenuItem.Text = "&Goto";
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.btGoto_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(149, 6);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.infoToolStripMenuItem.Text = "&Info";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btRefresh,
            this.toolStripSeparator1,
            this.btSelectAll,
            this.btClearAll,
            this.toolStripSeparator2,
            this.btGoto,
            this.toolStripSeparator3,
            this.btUpdate,
            this.btHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(845, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btRefresh
            // 
            this.btRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btRefresh.Image")));
            this.btRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btRefresh.Name = "btRefresh";
            this.btRefresh.Size = new System.Drawing.Size(50, 22);
            this.btRefresh.Text = "&Refresh";
            this.btRefresh.Click += new System.EventHandler(this.btRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btSelectAll
            // 
            this.btSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btSelectAll.Enabled = false;
            this.btSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("btSelectAll.Image")));
            this.btSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.Size = new System.Drawing.Size(59, 22);
            this.btSelectAll.Text = "&Select All";
            this.btSelectAll.Click += new System.EventHandler(this.btSelectAll_Click);
            // 
            // btClearAll
            // 
            this.btClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btClearAll.Enabled = false;
            this.btClearAll.Image = ((System.Drawing.Image)(resources.GetObject("btClearAll.Image")));
            this.btClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.Size = new System.Drawing.Size(73, 22);
            this.btClearAll.Text = "Unselect &All";
            this.btClearAll.Click += new System.EventHandler(this.btClearAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btGoto
            // 
            this.btGoto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btGoto.Enabled = false;
            this.btGoto.Image = ((System.Drawing.Image)(resources.GetObject("btGoto.Image")));
            this.btGoto.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btGoto.Name = "btGoto";
            this.btGoto.Size = new System.Drawing.Size(37, 22);
            this.btGoto.Text = "&Goto";
            this.btGoto.Click += new System.EventHandler(this.btGoto_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btUpdate
            // 
            this.btUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btUpdate.Enabled = false;
            this.btUpdate.Image = ((System.Drawing.Image)(resources.GetObject("btUpdate.Image")));
            this.btUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(49, 22);
            this.btUpdate.Text = "&Update";
            this.btUpdate.Click += new System.EventHandler(this.btUpdate_Click);
            // 
            // btHelp
            // 
            this.btHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btHelp.Image = ((System.Drawing.Image)(resources.GetObject("btHelp.Image")));
            this.btHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(36, 22);
            this.btHelp.Text = "&Help";
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click_1);
            // 
            // treeIconList
            // 
            this.treeIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeIconList.ImageStream")));
            this.treeIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeIconList.Images.SetKeyName(0, "Unknown.ico");
            this.treeIconList.Images.SetKeyName(1, "Cfg.ico");
            this.treeIconList.Images.SetKeyName(2, "Nv.ico");
            this.treeIconList.Images.SetKeyName(3, "Nvi.ico");
            this.treeIconList.Images.SetKeyName(4, "Nvo.ico");
            this.treeIconList.Images.SetKeyName(5, "Prof.ico");
            this.treeIconList.Images.SetKeyName(6, "Flag.ico");
            this.treeIconList.Images.SetKeyName(7, "Reg.ico");
            this.treeIconList.Images.SetKeyName(8, "CfgSel.ico");
            this.treeIconList.Images.SetKeyName(9, "NvSel.ico");
            this.treeIconList.Images.SetKeyName(10, "NviSel.ico");
            this.treeIconList.Images.SetKeyName(11, "NvoSel.ico");
            this.treeIconList.Images.SetKeyName(12, "ProfSel.ico");
            this.treeIconList.Images.SetKeyName(13, "FlagSel.ico");
            this.treeIconList.Images.SetKeyName(14, "RegSel.ico");
            this.treeIconList.Images.SetKeyName(15, "Error (1).png");
            this.treeIconList.Images.SetKeyName(16, "error.png");
            this.treeIconList.Images.SetKeyName(17, "ok.png");
            // 
            // FBoxUpdates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.tlFBoxList);
            this.Name = "FBoxUpdates";
            this.Size = new System.Drawing.Size(845, 362);
            this.cmUpdate.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

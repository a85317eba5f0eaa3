/*
 * Main window for building and opening .fpm packages, which hold files that each carry view, save
 * and print rules plus access limits. The rules live in the ht table, keyed by file name with
 * extension, and each file is also shown as a row of listViewFilter1. Files enter through
 * tsbAdd_Click, which records all-allowed rules via SetFileDetails, or through OpenPackage, which
 * decrypts a package to a temp zip, reads its rules XML and rebuilds both the table and the rows.
 * The add, remove and edit paths here update the table and the row together, and SetRuleColumns
 * writes the rule text into a row. The tree lists the packages folder, and double-clicking a
 * package there opens it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using ListViewFilter;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using CustomDlg;

using java.util.zip;
using PrintScreen;
using ExplorerControl.AdvancedExplorerControl;

namespace BellaZa
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region "PInvoke"
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);
            /// <summary>
            /// The Auto charset here matches the LVCOLUMN struct's layout, so pszText is marshalled
            /// with the same character width as the SendMessage entry point that is chosen.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, ref LVCOLUMN lParam);
            [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "KillTimer")]
            private static extern int KillTimer(IntPtr hwnd, int nIDEvent);
            public const uint LVM_GETHEADER = 0x101F;
            public const uint HDM_SETIMAGELIST = 0x1208;
            public static int MessageId;
            #region "Constants"
                public const uint LVM_SETCOLUMN = 0x101A;
                public const uint LVCF_FMT = 0x00000001;
                public const uint LVCF_IMAGE = 0x00000010;
                public const int LVCFMT_IMAGE = 0x0800;
                public const byte BSF_IGNORECURRENTTASK = 0x02;
                public const byte BSF_POSTMESSAGE = 0x10;
                public const byte BSM_APPLICATIONS = 0x08;
            #endregion
            #region "structure"
                /// <summary>
                /// Sequential layout keeps the fields in declaration order, which the native column
                /// structure expects when it is passed by ref to SendMessage.
                /// </summary>
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
                public struct LVCOLUMN
                {
                    public uint mask;
                    public int fmt;
                    public int cx;
                    [MarshalAs(UnmanagedType.LPTStr)] public string pszText;
                    public int cchTextMax;
                    public int iSubItem;
                    public int iImage;
                    public int iOrder;
                };
            #endregion
        #endregion

        private TreeView treeView1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private ImageList FPMImageList;
        private ImageList LFPMImageList;
        private SaveFileDialog saveFileDialog1;
        private ToolStrip toolStrip2;
        private ToolStripButton tsbAdd;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripButton tsbOpen;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripButton tsbSave;
        private ToolStripSeparator toolStripSeparator32;
        private ToolStripButton tsbClear;
        private ToolStripSeparator toolStripSeparator33;
        private ToolStripButton tsbProperties;
        private ToolStripSeparator toolStripSeparator34;
        private ToolStripButton tsbPermissions;
        private ToolStripSeparator toolStripSeparator35;
        private ToolStripButton tsbMail;
        private ToolStripSeparator toolStripSeparator36;
        private ToolStripButton tsbExplorer;
        private ToolStripSeparator toolStripSeparator37;
        private ToolStripSplitButton tsbStyle;
        private ToolStripSeparator toolStripSeparator38;
        private ToolStripButton tsbHelp;
        private ToolStripMenuItem tsmiList1;
        private ToolStripSeparator toolStripSeparator52;
        private ToolStripMenuItem tsmiSmallIcons1;
        private ToolStripSeparator toolStripSeparator53;
        private ToolStripMenuItem tsmiDetails1;
        private ToolStripSeparator toolStripSeparator54;
        private ToolStripMenuItem tsmiLargeIcons1;
        private ToolStripSeparator toolStripSeparator1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsmiFile;
        private ToolStripMenuItem tsmiAdd;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsmiSave;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsmiExit;
        private ToolStripMenuItem tsmiEdit;
        private ToolStripMenuItem tsmiClear;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem tsmiSelectAll;
        private ToolStripMenuItem tsmiView;
        private ToolStripMenuItem tsmiList;
        private ToolStripMenuItem tsmiSmallIcons;
        private ToolStripMenuItem tsmiDetails;
        private ToolStripMenuItem tsmiLargeIcons;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsmiToolBars;
        private ToolStripMenuItem tsmiSToolbar;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsmiFileExplorer;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem tsmiStatusBar;
        private ToolStripMenuItem tsmiPermissions;
        private ToolStripMenuItem tsmiFilePermissions;
        private ToolStripMenuItem tsmiMail;
        private ToolStripMenuItem tsmiEMail;
        private ToolStripMenuItem tsmiHelp;
        private ToolStripMenuItem tsmiFileHelp;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tsmiActiveProduct;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem tsmiAboutFpm;
        private ToolStripMenuItem toolBoxToolStripMenuItem;
        private ToolStripMenuItem tsmnuItmStandardToolBar;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripMenuItem tsmnuItmFileExplorer;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripMenuItem tsmnuItmStatusBar;
        private ContextMenuStrip contextMenuStrip4;
        private ToolStripMenuItem tsmiClose;
        private ToolStripMenuItem tsmiSaveAs;
        private ToolStripMenuItem tsmiProperties;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsmiCheckForUpdates;
        private ToolStripMenuItem tsmiFeedbackOpt;
        private ToolStripMenuItem openToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem permissionsToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator31;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ContextMenuStrip contxtMnuStripLstViewer;
        private SplitContainer splitContainer1;
        private ToolStripButton tsbEdit;
        private ToolStripSeparator toolStripSeparator8;
        private ContextMenuStrip contxtMnuStripRefresh;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem tsmiRefresh;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton tsbNew;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton tsbtnCloseTree;
        private ToolStrip toolStrip3;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox tsTxtFpmName;
        private ToolStripLabel toolStripLabel4;
        private ToolStripLabel toolStripLabel5;
        private Panel panel1;
        private ToolStripMenuItem tsmiQuickRef;
        private StatusStrip statusStrip2;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private ToolStripStatusLabel toolStripStatusLabel5;
        private ToolStripStatusLabel toolStripStatusLabel6;
        private Panel panel2;
        private ImageList imageList1;
        public ListViewFilter.ListViewFilter listViewFilter1;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.ColumnHeader columnHeader19;
        private System.Windows.Forms.ColumnHeader columnHeader20;
        private System.Windows.Forms.ColumnHeader columnHeader21;
        private System.Windows.Forms.ColumnHeader columnHeader22;
        private System.Windows.Forms.ColumnHeader columnHeader23;
        private System.Windows.Forms.ColumnHeader columnHeader24;
        private System.Windows.Forms.ToolStripMenuItem tsmiNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.Timer timer2;
        /// <summary>
        /// Public so other code can read the timer id. KillTimer takes it with the window handle.
        /// </summary>
        public int TimerID;
        public string sPwd; //This is to store the FPM file Password
        ToolStripMenuItem tSMIPassword;
        private OpenFileDialog openFileDialog2;
        private ToolStripMenuItem deleteToolStripMenuItem;
        //These strings are used to store Directory & file names
        private string[] filNm;
        private string XMLFile;
        private ImageList folderTreeViewImageList;

        // These variables are used to get excel file data
        private Microsoft.Office.Interop.Excel.Application xlApp;
        private Microsoft.Office.Interop.Excel.Workbook aBook;
        private string[] s1;
        /// <summary>
        /// Static, so one instance is shared by every frmMain.
        /// </summary>
        private static frmFloatIcon frmFIcon;
        private static frmFileTransfer frmFTranfser;
        //Unzip Stuff
        private ZipFile m_CurrentFile;

        private ToolTip FnameTip;

        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetShortPathName")]
        private static extern uint GetShortPathName(string lpszLongPath,
   [System.Runtime.InteropServices.Out] System.Text.StringBuilder lpszShortPath, uint cchBuffer);

        public static string[] filenames;

        // Get count of files in the list viewer
        public static int lvCount;
        FilePermCls objFD;

        private Microsoft.Office.Interop.Word.Application _wordApp;
        private Microsoft.Office.Interop.Word.Document aDoc;

        private Microsoft.Office.Interop.PowerPoint.Application pptApp;
        private Microsoft.Office.Interop.PowerPoint.Presentation aPpt;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
	
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                
			}
            base.Dispose( disposing );
		}

        /// <summary>
        /// Holds a Win32 timer id.
        /// </summary>
        bool tlv2_mdown;
        string fsize;
        /// <summary>
        /// A fresh FilePermCls held by the form. The per-file rules are kept as separate objects in
        /// ht.
        /// </summary>
        FilePermCls FPC = new FilePermCls();
        // Seconds the open document has been viewed, counted by timer2.
        int secondsOpen;
        // Set when a document opens, so the end of its viewable time is announced once.
        bool msgFlg;
        KeyboardHook PntScrn;

        private void frmMain_Load(object sender, EventArgs e)
        {
            // ht must exist before TreeViewLoad and OpenPackage run below, because OpenPackage
            // clears and refills it.
            ht = new Hashtable();
            custNewFileDlg = new CustCtrlNewFileDlg();
            // The images are plain 16x16 bitmaps, so the busy and idle states look the same until
            // other images replace them.
            frmFIconInstance = new frmFloatIcon();
            // blank busy and idle images of toolStripLabel5
            bmBusy = new Bitmap(16, 16);
            bmIdle = new Bitmap(16, 16);
            toolStripLabel5.Image = bmIdle;
            // the header's sort images: 0 descending, 1 ascending (blank placeholders)
            imageList1.Images.Add(new Bitmap(16, 16));
            imageList1.Images.Add(new Bitmap(16, 16));
            // The packages folder is "Protected Documents" under the user's Personal folder.
            // Directory.CreateDirectory does nothing when the folder already exists, and creating
            // it first keeps DirectoryInfo.GetFiles in TreeViewLoad from throwing
            // DirectoryNotFoundException.
            strprotectdocpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Protected Documents";
            Directory.CreateDirectory(strprotectdocpath);
            // A random name without extension becomes this session's subfolder under
            // ImportedFiles. Save and open both build ZipAppPath from it, so one session keeps
            // using one folder.
            tempfilename = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            TreeViewLoad();
            // When blnopen is set, the package at realFilePath opens as the window loads. This
            // runs after TreeViewLoad, so the tree is filled either way.
            if (blnopen)
            {
                OpenPackage(realFilePath);
            }
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Only the first batch into an empty list changes these menus. The save commands are
            // enabled before any file is actually added, even if every chosen file is later
            // skipped as a duplicate.
            if (listViewFilter1.Items.Count == 0)
            {
                // as the drop handler does on the first row
                tSMIPassword.Enabled = false;
                tsmiSave.Enabled = tsbSave.Enabled = tsmiClose.Enabled = tsmiSaveAs.Enabled = true;
            }
            foreach (string path in openFileDialog1.FileNames)
            {
                FileInfo fi = new FileInfo(path);
                // Duplicates are found by name with extension, the same key SetFileDetails uses.
                // For example, adding C:\b\report.doc while report.doc is already listed asks
                // whether to replace it, even though the folder differs.
                if (ht.ContainsKey(fi.Name))
                {
                    // The confirm window compares the existing entry's modified date and size
                    // against the new file's full path.
                    FilePermCls FPCExisting = (FilePermCls)ht[fi.Name];
                    ConfirmWindow cwfm = new ConfirmWindow();
                    cwfm.PropFileExisting = FPCExisting.propFileMDate;
                    cwfm.PropFileReplace = fi.FullName;
                    cwfm.PropFileExistingSize = FPCExisting.propFileSize;
                    cwfm.ShowDialog();
                    if (!cwfm.blnReplace)
                    {
                        continue;
                    }
                    // The old row and its table entry are removed first, so the list never shows
                    // the name twice.
                    listViewFilter1.Items.Remove(FindItem(fi.Name));
                    ht.Remove(fi.Name);
                }
                // These twelve columns are the same text SetRuleColumns produces for the
                // all-allowed defaults that SetFileDetails sets: VIEW,SAVE,PRINT allowed, "-" in
                // the five limit columns, and "NO" for the password.
                ListViewItem itmFiles = new ListViewItem(new string[] { Path.GetFileNameWithoutExtension(fi.Name), fi.Extension, GetSizeNew(path), "0%", fi.CreationTime.ToString(), "VIEW,SAVE,PRINT", "-", "-", "-", "-", "-", "NO" });
                Icon theIcon = IconFromFileType(path);
                if (theIcon != null)
                {
                    // Each icon is added to both image lists together, so one index picks the
                    // matching image in the small and large views. When there is no icon, the row
                    // keeps the default image index.
                    FPMImageList.Images.Add(theIcon);
                    LFPMImageList.Images.Add(LargeIconFromFileType(path));
                    itmFiles.ImageIndex = FPMImageList.Images.Count - 1;
                }
                listViewFilter1.Items.Add(itmFiles);
                SetFileDetails(path);
            }
            // Recomputed after the loop, so the file commands turn on only if the list really
            // holds a row.
            EnableFileCommands(listViewFilter1.Items.Count > 0);
            UpdateTotalSize();
        }

        private void tsbClear_Click(object sender, EventArgs e)
        {
            // The selection is copied to an array first, because removing items while enumerating
            // SelectedItems changes the collection being enumerated.
            ListViewItem[] selected = new ListViewItem[listViewFilter1.SelectedItems.Count];
            listViewFilter1.SelectedItems.CopyTo(selected, 0);
            foreach (ListViewItem item in selected)
            {
                // The key is the name without extension plus the extension column. For example,
                // "report" and ".doc" give "report.doc", the name ht was filled with.
                ht.Remove(item.Text + item.SubItems[1].Text);
                item.Remove();
            }
            EnableFileCommands(listViewFilter1.Items.Count > 0);
            UpdateTotalSize();
            // The selection-changed handler is called directly so that controls depending on the
            // selection refresh after the rows are gone.
            listViewFilter1_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Writes the listed files and the rules into the package and encrypts it to its .fpm.
        /// </summary>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            // A new package takes its target name from the new-file dialog. An opened package
            // keeps the sfname that OpenPackage set.
            if (blnNewFile)
            {
                sfname = custNewFileDlg.FileDialog.FileName;
            }
            ZipAppPath = Application.StartupPath + "\\ImportedFiles\\" + tempfilename;
            Directory.CreateDirectory(ZipAppPath);
            ArrayList files = new ArrayList();
            // Only files whose source path still exists on disk are passed in. A listed file whose
            // source is gone is not re-added, but its existing entry is still kept by
            // IsEntryListed because its name is still in ht.
            foreach (FilePermCls file in ht.Values)
            {
                if (File.Exists(file.propFileFPath))
                {
                    files.Add(file.propFileFPath);
                }
            }
            // IsEntryListed decides, per existing entry, whether it stays. The paths are the files
            // to write, and the returned zip replaces CurrentFile.
            CurrentFile = ZipUtils.UpdateZipFile(CurrentFile, IsEntryListed, (string[])files.ToArray(typeof(string)));
            UpdateViews(objFD);
            tSMIPassword.Enabled = true;
            // The tree is reloaded so a package just written to the folder appears.
            TreeViewLoad();
        }

        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            treeView1.SelectedNode = (TreeNode)e.Item;
            // The node's text, which is the file name, is what a drop target receives, offered as
            // a copy.
            treeView1.DoDragDrop(treeView1.SelectedNode.Text, DragDropEffects.Copy);
        }

        // Mono's TreeView raises no ItemDrag: there the drag starts when the mouse moves with the
        // left button held on a node.
        private void treeView1_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = treeView1.GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Left && node != null && Type.GetType("Mono.Runtime") != null)
            {
                treeView1_ItemDrag(sender, new ItemDragEventArgs(e.Button, node));
            }
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string path = ShellOperations.GetFilePath(e.Node);
            // The root node is the folder itself, so the Parent check limits this to file nodes.
            // Because && short-circuits, OpenPackage runs only for files ending in ".fpm", and the
            // package is remembered only when it opened.
            if (e.Node.Parent != null && path.EndsWith(".fpm") && OpenPackage(path))
            {
                blnPackageClick = true;
                openfile = path;
            }
        }

        /// <summary>
        /// Decrypts the package, asks its open password when it has one, and lists its files and
        /// rules; false when the password is wrong, and nothing is opened.
        /// </summary>
        private bool OpenPackage(string path)
        {
            // The package name must contain a dot. The rules XML inside is named after it, so
            // "report.fpm" gives "report.tmp".
            string name = new FileInfo(path).Name;
            string xmlName = name.Substring(0, name.LastIndexOf(".")) + ".tmp";
            string zipPath = Path.GetTempFileName();
            // The decrypted zip goes to a new temp file, and its path is kept as tfname once the
            // open succeeds.
            CryptoHelp.DecryptFile(path, zipPath, string.Empty);
            ZipFile package = new ZipFile(zipPath);
            ZipAppPath = Application.StartupPath + "\\ImportedFiles\\" + tempfilename;
            ZipUtils.ExtractXmlFile(package, ZipAppPath, null, xmlName);
            string pwd = Decrypt(ReadOpenPasswdXMLFile(ZipAppPath + "\\" + xmlName));
            // A decrypted open password of "NO" means the package has none. Any other text must be
            // typed exactly, a case-sensitive compare.
            if (pwd != "NO")
            {
                OpenPassword objOpenPwdForm = new OpenPassword();
                objOpenPwdForm.label1.Text = "Enter Open Password :";
                objOpenPwdForm.Text = "Open Password for " + name;
                objOpenPwdForm.ShowDialog();
                if (objOpenPwdForm.OpenFormPWDText != pwd)
                {
                    MessageBox.Show("Sorry Enter correct password", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here leaves the list, ht and the current package as they were, so
                    // a failed open does not replace what is shown.
                    return false;
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(ZipAppPath + "\\" + xmlName);
            // The list and ht are cleared together so they stay in step before the package's files
            // are added.
            listViewFilter1.Items.Clear();
            ht.Clear();
            foreach (XmlNode node in doc.SelectNodes("XMLFPM/Files"))
            {
                FilePermCls file = new FilePermCls();
                // Each child element must be present, or indexing it gives null and InnerText
                // throws. The flag elements must hold "True" or "False" in any case, or bool.Parse
                // throws FormatException.
                file.propFileName = node["Name"].InnerText;
                file.propFileExt = node["Type"].InnerText;
                file.propFileSize = node["Size"].InnerText;
                file.propRatio = node["Ratio"].InnerText;
                file.propFileCDate = node["CreatedDate"].InnerText;
                file.propFileADate = node["AccessDate"].InnerText;
                file.propFileMDate = node["ModifiedDate"].InnerText;
                file.propFilePView = bool.Parse(node["VIEW"].InnerText);
                file.PropCBACCESS = bool.Parse(node["Accessible"].InnerText);
                file.PropCBACCESSDATE = node["AccessibleOn"].InnerText;
                file.propFileLADate = node["LastAccessed"].InnerText;
                file.propFilePExp = bool.Parse(node["Expiration"].InnerText);
                file.propFilePExpDate = node["ExpireDate"].InnerText;
                file.PropSetNViews = bool.Parse(node["blnNViews"].InnerText);
                file.propFilePNViews = node["NViews"].InnerText;
                file.propFilePMViews = node["MViews"].InnerText;
                file.PropCBSetHours = bool.Parse(node["blnhours"].InnerText);
                file.PropPtxtviewhours = node["Nhours"].InnerText;
                file.PropPtxtviewminuts = node["Nminutes"].InnerText;
                file.PropViewedSeconds = node["ExpiredTime"].InnerText;
                file.propFilePSave = bool.Parse(node["SAVE"].InnerText);
                file.propFilePPrint = bool.Parse(node["PRINT"].InnerText);
                file.propFilePPwd = bool.Parse(node["Password"].InnerText);
                // Only the password text is stored encoded. The other fields are read as plain
                // text.
                file.propFilePPwdText = Decrypt(node["PasswordText"].InnerText);
                file.propFileFPath = node["FilePath"].InnerText;
                // Keyed by the name with extension, the same key tsbClear and tsbPermissions build
                // from a row's first two columns.
                ht[file.propFileName] = file;
                // The rule columns start blank and are filled by SetRuleColumns from the flags
                // just read.
                ListViewItem item = new ListViewItem(new string[] { Path.GetFileNameWithoutExtension(file.propFileName), file.propFileExt, file.propFileSize, file.propRatio, file.propFileCDate, "", "", "", "", "", "", "" });
                SetRuleColumns(item, file);
                listViewFilter1.Items.Add(item);
            }
            // The package's state is set only after every file was read. An exception in the loop
            // leaves these from the previous package, while the rows and table already hold the
            // partly read files.
            Openpasswd = pwd;
            Editpasswd = Decrypt(doc.SelectSingleNode("XMLFPM/EditPasswd/EditPasswd").InnerText);
            tfname = zipPath;
            CurrentFile = package;
            sfname = path;
            blnNewFile = false;
            this.Text = name + " - CyviRex Permission Manager";
            tsTxtFpmName.Text = name;
            tsbAdd.Enabled = tsmiAdd.Enabled = tsbSave.Enabled = tsmiSave.Enabled = tSMIPassword.Enabled = true;
            EnableFileCommands(listViewFilter1.Items.Count > 0);
            return true;
        }

        /// <summary>
        /// Sets the selected file's rules in the permissions dialog.
        /// </summary>
        private void tsbPermissions_Click(object sender, EventArgs e)
        {
            // Exactly one row is required, so zero rows and multi-selection are both refused.
            if (listViewFilter1.SelectedItems.Count != 1)
            {
                MessageBox.Show("Select Single File to Proceed....", "CyviRex Permission Manager - Information ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            ListViewItem item = listViewFilter1.SelectedItems[0];
            FilePermCls file = (FilePermCls)ht[item.Text + item.SubItems[1].Text];
            // The dialog is given the entry from ht. The row is refreshed only on OK, from the
            // entry's state after the dialog.
            if (new frmPermissions(file).ShowDialog() == DialogResult.OK)
            {
                SetRuleColumns(item, file);
                listViewFilter1_SelectedIndexChanged(sender, e);
            }
        }

        /// <summary>
        /// Writes a file's rules into its row, in the text CreateDataTable1 reads back.
        /// </summary>
        private void SetRuleColumns(ListViewItem item, FilePermCls file)
        {
            // VIEW is always listed, followed by each allowed action. For example, save allowed
            // and print denied gives "VIEW,SAVE" here and "PRINT" in the denied column.
            item.SubItems[5].Text = "VIEW" + (file.propFilePSave ? ",SAVE" : "") + (file.propFilePPrint ? ",PRINT" : "");
            string denied = (file.propFilePSave ? "" : ",SAVE") + (file.propFilePPrint ? "" : ",PRINT");
            // The denied list is built with a leading comma that Substring(1) drops. When nothing
            // is denied the column shows "-".
            item.SubItems[6].Text = denied == string.Empty ? "-" : denied.Substring(1);
            item.SubItems[7].Text = file.PropCBACCESS ? file.PropCBACCESSDATE : "-";
            item.SubItems[8].Text = file.propFilePExp ? file.propFilePExpDate : "-";
            item.SubItems[9].Text = file.PropSetNViews ? file.propFilePNViews : "-";
            // The viewing time shows as hours:minutes, for example "2:30", built from the two text
            // fields as stored, with no padding.
            item.SubItems[10].Text = file.PropCBSetHours ? file.PropPtxtviewhours + ":" + file.PropPtxtviewminuts : "-";
            item.SubItems[11].Text = file.propFilePPwd ? "YES" : "NO";
        }

        /// <summary>
        /// These are the commands that need at least one file in the list.
        /// </summary>
        private void EnableFileCommands(bool enabled)
        {
            tsmiFilePermissions.Enabled = tsbPermissions.Enabled = permissionsToolStripMenuItem1.Enabled = enabled;
            tsmiClear.Enabled = tsbClear.Enabled = tsmiSelectAll.Enabled = enabled;
            tsbProperties.Enabled = tsmiProperties.Enabled = tsbMail.Enabled = enabled;
        }

        /// <summary>
        /// The match uses name plus extension, as in ht. Null is returned when no row matches.
        /// </summary>
        private ListViewItem FindItem(string fileName)
        {
            foreach (ListViewItem item in listViewFilter1.Items)
            {
                if (item.Text + item.SubItems[1].Text == fileName)
                {
                    return item;
                }
            }
            return null;
        }

        // The file at the node selected in the package tree
        private string GetExtension()
        {
            // These three helpers read the file behind the tree's selected node, so a node must be
            // selected.
            return new FileInfo(ShellOperations.GetFilePath(treeView1.SelectedNode)).Extension;
        }

        private string GetSize()
        {
            return GetSizeNew(ShellOperations.GetFilePath(treeView1.SelectedNode));
        }

        private string GetCreated()
        {
            return File.GetCreationTime(ShellOperations.GetFilePath(treeView1.SelectedNode)).ToString();
        }

        /// <summary>
        /// The file's size as "B", "KB" or "MB" text, rounded to two decimals.
        /// </summary>
        private string GetSizeNew(string path)
        {
            // Units are picked by 1024 steps. For example, 500 bytes gives "500 B", 1536 gives
            // "1.5 KB", and 2621440 gives "2.5 MB". The number is formatted with the current
            // culture.
            double size = new FileInfo(path).Length;
            if (size >= 1024 * 1024)
            {
                return Math.Round(size / 1024 / 1024, 2) + " MB";
            }
            if (size >= 1024)
            {
                return Math.Round(size / 1024, 2) + " KB";
            }
            return size + " B";
        }

        /// <summary>
        /// Records the file in ht under its file name, with every permission allowed and no rule set.
        /// </summary>
        private void SetFileDetails(string path)
        {
            FileInfo fi = new FileInfo(path);
            FilePermCls file = new FilePermCls();
            file.propFileName = fi.Name;
            file.propFileExt = fi.Extension;
            // The file starts with all three permissions allowed and every limit flag left at its
            // default, matching the row tsbAdd_Click builds.
            file.propFileSize = GetSizeNew(path);
            file.propRatio = "0%";
            file.propFileCDate = fi.CreationTime.ToString();
            file.propFileADate = fi.LastAccessTime.ToString();
            file.propFileMDate = fi.LastWriteTime.ToString();
            file.propFileFPath = fi.FullName;
            file.propFilePView = file.propFilePSave = file.propFilePPrint = true;
            // Setting by index replaces an entry with the same name instead of throwing the way
            // Hashtable.Add would.
            ht[fi.Name] = file;
        }

        private Icon IconFromFileType(string path)
        {
            // Icon.ExtractAssociatedIcon returns the icon the shell associates with the file.
            return Icon.ExtractAssociatedIcon(path);
        }

        // The large image list scales the same icon to its own size.
        private Icon LargeIconFromFileType(string path)
        {
            return IconFromFileType(path);
        }

        private void oPenWrdDoc(FilePermCls fileDetails)
        {
            // Each call starts a new Word instance. The close handler is attached before the
            // document opens, so closing it is always seen.
            _wordApp = new Microsoft.Office.Interop.Word.Application();
            _wordApp.DocumentBeforeClose += Application_DocumentBeforeClose;
            // The document opens from the session's extraction folder, so the file must already be
            // extracted there under its listed name.
            object fileName = ZipAppPath + "\\" + fileDetails.propFileName;
            aDoc = _wordApp.Documents.Open(ref fileName);
            PntScrn = new KeyboardHook();
            msgFlg = true;
        }

        private void oPenPPT(FilePermCls fileDetails)
        {
            // A new PowerPoint instance is started. The close and slide-show-end handlers are
            // attached before the presentation opens.
            pptApp = new Microsoft.Office.Interop.PowerPoint.Application();
            pptApp.PresentationClose += pptApp_PresentationClose;
            pptApp.SlideShowEnd += pptApp_SlideShowEnd;
            aPpt = pptApp.Presentations.Open(ZipAppPath + "\\" + fileDetails.propFileName);
            PntScrn = new KeyboardHook();
            msgFlg = true;
        }

        private void oPenXlWB(FilePermCls fileDetails)
        {
            // A new Excel instance is started, with its open and close handlers attached before
            // the workbook opens so both events fire for it.
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            xlApp.WorkbookOpen += xlApp_WorkbookOpen;
            xlApp.WorkbookBeforeClose += xlApp_WorkbookBeforeClose;
            aBook = xlApp.Workbooks.Open(ZipAppPath + "\\" + fileDetails.propFileName);
            PntScrn = new KeyboardHook();
            msgFlg = true;
        }

        // The password fields of the rules XML
        private string Encrypt(string text)
        {
            // The text goes through UTF-8 bytes, the transform and then Base64, so the result can
            // sit in XML text. Decrypt reverses each step in the opposite order.
            return Convert.ToBase64String(CryptoHelp.Transform(Encoding.UTF8.GetBytes(text), string.Empty, true));
        }

        private string Decrypt(string text)
        {
            // The input must be valid Base64, or Convert.FromBase64String throws FormatException.
            return Encoding.UTF8.GetString(CryptoHelp.Transform(Convert.FromBase64String(text), string.Empty, false));
        }

        private string ReadOpenPasswdXMLFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // SelectSingleNode returns null when the path is absent, and reading InnerText then
            // throws.
            return doc.SelectSingleNode("XMLFPM/OpenPasswd/OpenPasswd").InnerText;
        }

        /// <summary>
        /// Lists the packages folder: its files under one root node.
        /// </summary>
        private void TreeViewLoad()
        {
            treeView1.Nodes.Clear();
            // The root node is named after the folder. Only top-level files are listed, not
            // subfolders.
            TreeNode root = treeView1.Nodes.Add(new DirectoryInfo(strprotectdocpath).Name);
            foreach (FileInfo fi in new DirectoryInfo(strprotectdocpath).GetFiles())
            {
                root.Nodes.Add(fi.Name);
            }
            root.Expand();
        }

        /// <summary>
        /// After a package is deleted: when it was the one shown, the window shows none.
        /// </summary>
        private void DeleteRefresh()
        {
            // Nothing happens while the shown package still exists, or when none is shown.
            if (sfname != null && !File.Exists(sfname))
            {
                listViewFilter1.Items.Clear();
                ht.Clear();
                // Every open-state flag is cleared, so a later save is not treated as a new or
                // opened package.
                blnopen = blnPackageClick = blnNewFile = false;
                sfname = null;
                Text = "CyviRex Permission Manager";
                tsTxtFpmName.Text = string.Empty;
                tsbAdd.Enabled = tsmiAdd.Enabled = tsbSave.Enabled = tsmiSave.Enabled = tSMIPassword.Enabled = false;
                EnableFileCommands(false);
                UpdateTotalSize();
                // Called last, so controls tied to the selection see the empty list.
                listViewFilter1_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        // The selected file's entry
        private bool IsEntrySelected(ZipEntry entry)
        {
            // A row must be selected. The entry name is compared with the row's name plus
            // extension.
            return entry.getName() == listViewFilter1.SelectedItems[0].Text + listViewFilter1.SelectedItems[0].SubItems[1].Text;
        }

        // An entry of a file still listed; the rules XML and removed files are not kept.
        private bool IsEntryListed(ZipEntry entry)
        {
            // The entry stays only when ht holds its name. The rules XML is never a key, and
            // cleared files have been removed from ht.
            return ht.ContainsKey(entry.getName());
        }
    }
}

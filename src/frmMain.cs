using System;
using System.ComponentModel;
using System.Windows.Forms;
using ListViewFilter;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using CustomDlg;

using java.util.zip;

using LicenseDNA;
namespace BellaZa
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region "PInvoke"
            /// <summary>
            /// wParam and lParam are plain numbers here; a message that needs a pointer to a column
            /// record goes through the LVCOLUMN overload instead.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);
            /// <summary>
            /// This overload passes the column record by reference, so the struct is marshaled for
            /// the call and copied back afterwards. Its CharSet.Auto matches the one on LVCOLUMN,
            /// so the text field uses the same character width as the entry point chosen.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, ref LVCOLUMN lParam);
            [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "KillTimer")]
            private static extern int KillTimer(IntPtr hwnd, int nIDEvent);
            /// <summary>
            /// Sent to the list view, this returns the handle of its header control.
            /// HDM_SETIMAGELIST then goes to that header handle, not to the list view itself.
            /// </summary>
            public const uint LVM_GETHEADER = 0x101F;
            public const uint HDM_SETIMAGELIST = 0x1208;
            public static int MessageId;
            #region "Constants"
                /// <summary>
                /// Used with LVCOLUMN; only the fields whose LVCF_ bits are set in mask are read.
                /// </summary>
                public const uint LVM_SETCOLUMN = 0x101A;
                public const uint LVCF_FMT = 0x00000001;
                public const uint LVCF_IMAGE = 0x00000010;
                public const int LVCFMT_IMAGE = 0x0800;
                /// <summary>
                /// These three are flags for broadcast messages and are separate from the list-view
                /// constants above.
                /// </summary>
                public const byte BSF_IGNORECURRENTTASK = 0x02;
                public const byte BSF_POSTMESSAGE = 0x10;
                public const byte BSM_APPLICATIONS = 0x08;
            #endregion
            #region "structure"
                /// <summary>
                /// Sequential layout means the field order must stay exactly as in the native
                /// LVCOLUMN record. Reordering, adding or removing a field shifts every later
                /// offset.
                /// </summary>
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
                public struct LVCOLUMN
                {
                    /// <summary>
                    /// Combination of LVCF_ bits. For example LVCF_FMT | LVCF_IMAGE = 0x11 marks
                    /// only fmt and iImage to be applied.
                    /// </summary>
                    public uint mask;
                    public int cx;
                    [MarshalAs(UnmanagedType.LPTStr)] public string pszText;
                    public IntPtr hbm;
                    public int cchTextMax;
                    /// <summary>
                    /// Must include LVCFMT_IMAGE, with LVCF_FMT set in mask, for the header to show
                    /// the image given by iImage.
                    /// </summary>
                    public int fmt;
                    public int iSubItem;
                    /// <summary>
                    /// Zero-based index into the image list attached to the header, read only when
                    /// LVCF_IMAGE is set in mask.
                    /// </summary>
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
        /// Static, so one floating-icon form and one transfer form are shared by every frmMain
        /// instance.
        /// </summary>
        private static frmFloatIcon frmFIcon;
        private static frmFileTransfer frmFTranfser;
        //Unzip Stuff
        private ZipFile m_CurrentFile;

        private ToolTip FnameTip;

        /// <summary>
        /// Returns the length written, or the required size in characters when cchBuffer is too
        /// small, and zero on failure. cchBuffer should equal the StringBuilder capacity.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetShortPathName")]
        private static extern uint GetShortPathName(string lpszLongPath,
   [System.Runtime.InteropServices.Out] System.Text.StringBuilder lpszShortPath, uint cchBuffer);

        /// <summary>
        /// Static, so this array is shared by every frmMain instance rather than belonging to one
        /// window.
        /// </summary>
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

		/// <summary>
		/// InitializeComponent creates every control field above; they stay null until it has run,
		/// so code that touches controls must come after it.
		/// </summary>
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
				// components is only created when the designer adds a component that needs it, so
				// it can be null.
				if(components != null)
				{
					components.Dispose();
				}
                
			}
            // Called whether or not disposing is true, so the Form base class always gets to
            // release its window resources.
            base.Dispose( disposing );
		}
    }
}

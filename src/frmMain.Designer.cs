using System.Windows.Forms;

namespace BellaZa
{
    public partial class frmMain
    {
        private ToolStripMenuItem tsmiContactUs;

        /// <summary>
        /// Creates the window's controls, lays them out and wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList1 = new ImageList(this.components);
            this.FPMImageList = new ImageList(this.components);
            this.LFPMImageList = new ImageList(this.components);
            this.timer2 = new Timer(this.components);
            this.openFileDialog1 = new OpenFileDialog();

            this.FPMImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.FPMImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.LFPMImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.LFPMImageList.ImageSize = new System.Drawing.Size(32, 32);
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.Title = "Add Files";

            // menu
            this.tsmiNew = new ToolStripMenuItem("&New...", null, this.tsmiNew_Click);
            this.tsmiAdd = new ToolStripMenuItem("&Add Files...", null, this.tsbAdd_Click);
            this.tsmiSave = new ToolStripMenuItem("&Save", null, this.tsbSave_Click);
            this.tsmiSaveAs = new ToolStripMenuItem("Save &As...");
            this.tsmiClose = new ToolStripMenuItem("&Close");
            this.tsmiProperties = new ToolStripMenuItem("P&roperties");
            this.tsmiFile = new ToolStripMenuItem("&File", null, this.tsmiNew, this.tsmiAdd, this.tsmiSave, this.tsmiSaveAs, this.tsmiClose, this.tsmiProperties);
            this.tsmiClear = new ToolStripMenuItem("&Clear", null, this.tsbClear_Click);
            this.tsmiSelectAll = new ToolStripMenuItem("Select &All");
            this.tsmiEdit = new ToolStripMenuItem("&Edit", null, this.tsmiClear, this.tsmiSelectAll);
            this.tsmiFilePermissions = new ToolStripMenuItem("&File Permissions...", null, this.tsbPermissions_Click);
            this.tSMIPassword = new ToolStripMenuItem("Package &Password...", null, this.tSMIPassword_Click);
            this.tsmiPermissions = new ToolStripMenuItem("&Permissions", null, this.tsmiFilePermissions, this.tSMIPassword);
            this.tsmiQuickRef = new ToolStripMenuItem("&Quick Reference", null, this.tsmiQuickRef_Click);
            this.tsmiContactUs = new ToolStripMenuItem("&Contact Us", null, this.tsmiContactUs_Click);
            this.tsmiHelp = new ToolStripMenuItem("&Help", null, this.tsmiQuickRef, this.tsmiContactUs);
            this.menuStrip1 = new MenuStrip();
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.tsmiFile, this.tsmiEdit, this.tsmiPermissions, this.tsmiHelp });

            // toolbar
            this.tsbNew = new ToolStripButton("New", null, this.tsbNew_Click);
            this.tsbAdd = new ToolStripButton("Add", null, this.tsbAdd_Click);
            this.tsbSave = new ToolStripButton("Save", null, this.tsbSave_Click);
            this.tsbClear = new ToolStripButton("Clear", null, this.tsbClear_Click);
            this.tsbEdit = new ToolStripButton("Edit");
            this.tsbPermissions = new ToolStripButton("Permissions", null, this.tsbPermissions_Click);
            this.tsbProperties = new ToolStripButton("Properties");
            this.tsbMail = new ToolStripButton("Mail");
            this.toolStrip2 = new ToolStrip();
            this.toolStrip2.Items.AddRange(new ToolStripItem[] { this.tsbNew, this.tsbAdd, this.tsbSave, this.tsbClear, this.tsbEdit, this.tsbPermissions, this.tsbProperties, this.tsbMail });

            // package name, totals and busy image
            this.toolStripLabel2 = new ToolStripLabel("Package:");
            this.tsTxtFpmName = new ToolStripTextBox();
            this.tsTxtFpmName.Size = new System.Drawing.Size(200, 25);
            this.toolStripLabel4 = new ToolStripLabel("Total Files:  0, Total Size: 0 B");
            this.toolStripLabel5 = new ToolStripLabel();
            this.toolStrip3 = new ToolStrip();
            this.toolStrip3.Items.AddRange(new ToolStripItem[] { this.toolStripLabel2, this.tsTxtFpmName, this.toolStripLabel4, this.toolStripLabel5 });

            this.tsbSave.Enabled = this.tsmiSave.Enabled = this.tsbAdd.Enabled = this.tsmiAdd.Enabled = false;
            this.tsbEdit.Enabled = this.tsmiClose.Enabled = this.tsmiSaveAs.Enabled = this.tSMIPassword.Enabled = false;
            this.tsmiFilePermissions.Enabled = this.tsbPermissions.Enabled = false;
            this.tsmiClear.Enabled = this.tsbClear.Enabled = this.tsmiSelectAll.Enabled = false;
            this.tsbProperties.Enabled = this.tsmiProperties.Enabled = this.tsbMail.Enabled = false;

            // file list context menu
            this.openToolStripMenuItem1 = new ToolStripMenuItem("&Open", null, this.listViewFilter1_DoubleClick);
            this.deleteToolStripMenuItem1 = new ToolStripMenuItem("&Delete", null, this.tsbClear_Click);
            this.permissionsToolStripMenuItem1 = new ToolStripMenuItem("&Permissions...", null, this.tsbPermissions_Click);
            this.propertiesToolStripMenuItem = new ToolStripMenuItem("P&roperties");
            this.contxtMnuStripLstViewer = new ContextMenuStrip(this.components);
            this.contxtMnuStripLstViewer.Items.AddRange(new ToolStripItem[] { this.openToolStripMenuItem1, this.deleteToolStripMenuItem1, this.permissionsToolStripMenuItem1, this.propertiesToolStripMenuItem });

            // package tree
            this.toolStripLabel1 = new ToolStripLabel("Packages");
            this.toolStrip1 = new ToolStrip();
            this.toolStrip1.Items.Add(this.toolStripLabel1);
            this.treeView1 = new TreeView();
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.KeyUp += new KeyEventHandler(this.treeView1_KeyUp);
            this.treeView1.ItemDrag += new ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.MouseMove += new MouseEventHandler(this.treeView1_MouseMove);
            this.treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);

            // file list
            this.listViewFilter1 = new ListViewFilter.ListViewFilter();
            this.listViewFilter1.Dock = DockStyle.Fill;
            this.listViewFilter1.View = View.Details;
            this.listViewFilter1.FullRowSelect = true;
            this.listViewFilter1.HideSelection = false;
            this.listViewFilter1.AllowDrop = true;
            this.listViewFilter1.SmallImageList = this.FPMImageList;
            this.listViewFilter1.LargeImageList = this.LFPMImageList;
            this.columnHeader13 = new ColumnHeader { Text = "Name", Width = 150 };
            this.columnHeader14 = new ColumnHeader { Text = "Type", Width = 50 };
            this.columnHeader15 = new ColumnHeader { Text = "Size", Width = 70 };
            this.columnHeader16 = new ColumnHeader { Text = "Ratio", Width = 50 };
            this.columnHeader17 = new ColumnHeader { Text = "Created Date", Width = 130 };
            this.columnHeader18 = new ColumnHeader { Text = "Permissions Allowed", Width = 120 };
            this.columnHeader19 = new ColumnHeader { Text = "Permissions Denied", Width = 110 };
            this.columnHeader20 = new ColumnHeader { Text = "Accessible On", Width = 90 };
            this.columnHeader21 = new ColumnHeader { Text = "Expires On", Width = 90 };
            this.columnHeader22 = new ColumnHeader { Text = "No Of Views", Width = 80 };
            this.columnHeader23 = new ColumnHeader { Text = "Viewable Hours", Width = 90 };
            this.columnHeader24 = new ColumnHeader { Text = "Password Protected", Width = 110 };
            this.listViewFilter1.Columns.AddRange(new ColumnHeader[] { this.columnHeader13, this.columnHeader14, this.columnHeader15, this.columnHeader16, this.columnHeader17, this.columnHeader18, this.columnHeader19, this.columnHeader20, this.columnHeader21, this.columnHeader22, this.columnHeader23, this.columnHeader24 });
            this.listViewFilter1.ColumnClick += new ColumnClickEventHandler(this.listViewFilter1_ColumnClick);
            this.listViewFilter1.DoubleClick += new System.EventHandler(this.listViewFilter1_DoubleClick);
            this.listViewFilter1.DragDrop += new DragEventHandler(this.listViewFilter1_DragDrop);
            this.listViewFilter1.DragEnter += new DragEventHandler(this.listViewFilter1_DragEnter);
            this.listViewFilter1.MouseMove += new MouseEventHandler(this.listViewFilter1_MouseMove);
            this.listViewFilter1.SelectedIndexChanged += new System.EventHandler(this.listViewFilter1_SelectedIndexChanged);
            this.listViewFilter1.MouseClick += new MouseEventHandler(this.listViewFilter1_MouseClick);
            this.listViewFilter1.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewFilter1_ItemSelectionChanged);
            this.listViewFilter1.KeyUp += new KeyEventHandler(this.listViewFilter1_KeyUp);

            this.splitContainer1 = new SplitContainer();
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel2.Controls.Add(this.listViewFilter1);

            // status
            this.toolStripStatusLabel4 = new ToolStripStatusLabel("Ready");
            this.toolStripStatusLabel5 = new ToolStripStatusLabel("Selected files: 0, Size: 0 B");
            this.toolStripStatusLabel6 = new ToolStripStatusLabel();
            this.statusStrip2 = new StatusStrip();
            this.statusStrip2.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel4, this.toolStripStatusLabel5, this.toolStripStatusLabel6 });

            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip3);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip2);
            this.MainMenuStrip = this.menuStrip1;
            this.splitContainer1.SplitterDistance = 220;
            this.Text = "CyviRex Permission Manager";
            this.Load += new System.EventHandler(this.frmMain_Load);
        }
    }
}

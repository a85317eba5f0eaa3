/*
 * Creates new permission packages, shows the quick reference, copies the file list into a data
 * table, sorts its columns, and opens a listed file on double-click. tsbNew_Click loops over a
 * reused new-file dialog until the passwords check out or the user cancels. It then resets the
 * list and the shared table, starts an empty archive in a temp file and puts the package name in
 * the window title. The double-click handler picks a branch from the static and instance flags. It
 * reads the package name back from that title, looks the file up in ht by name plus type, asks for
 * its open password if one is set, extracts from CurrentFile and passes the record to fileOpen.
 * CreateDataTable1 rebuilds dataTable from the list view's sub-items in display order.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BellaZa;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.Win32;
using ExplorerControl.AdvancedExplorerControl;
using ListViewFilter;
using CustomDlg;
using System.Runtime;

namespace BellaZa
{
   public partial class frmMain : System.Windows.Forms.Form
    {
       #region Declarations


        /// <summary>
        /// Set by every double-click to the ImportedFiles folder under the startup path plus
        /// tempfilename. CreateDataTable1 copies it into FPMFilePath only when it differs from the
        /// empty string.
        /// </summary>
        string ZipAppPath;
        /// <summary>
        /// Set only in the open branch of the double-click handler, from openfile when
        /// blnPackageClick is set and from realFilePath otherwise.
        /// </summary>
        string sfname;
        /// <summary>
        /// Starting folder of the save dialog that tsbNew_Click shows.
        /// </summary>
        string strprotectdocpath;
        /// <summary>
        /// Source for sfname when the double-click handler runs with blnPackageClick set.
        /// </summary>
        string openfile;
        /// <summary>
        /// Set true once a new package is accepted. It selects the second double-click branch, but
        /// only while blnedit is false.
        /// </summary>
        bool blnNewFile;
        /// <summary>
        /// Set true when a new package is accepted in tsbNew_Click.
        /// </summary>
        bool blsavedlg;
        /// <summary>
        /// Holds the accepted open password, or the text "NO" when the package has none.
        /// </summary>
        string Openpasswd;
        /// <summary>
        /// Holds the accepted edit password, or "NO" when there is none. It is reset to empty when
        /// an accepted new package clears a non-empty list.
        /// </summary>
        string Editpasswd;
        /// <summary>
        /// Path of the temporary file that backs a newly created package's archive.
        /// </summary>
        string tfname;
        /// <summary>
        /// Last segment of ZipAppPath, the folder that double-clicked entries are extracted into.
        /// </summary>
        string tempfilename;
        /// <summary>
        /// Shown on toolStripLabel5 while a double-clicked file is being found and extracted.
        /// </summary>
        Bitmap bmBusy;
        /// <summary>
        /// Put back on toolStripLabel5 after the double-click work ends or throws.
        /// </summary>
        Bitmap bmIdle;

        /// <summary>
        /// Rebuilt by CreateDataTable1, which fills columns by name, so the table must already have
        /// every column that method writes.
        /// </summary>
        DataTable dataTable;
        /// <summary>
        /// Makes the third double-click branch run and take sfname from openfile. An accepted new
        /// package clears it only when the list had items.
        /// </summary>
        bool blnPackageClick;

        /// <summary>
        /// One dialog instance reused for every new package. tsbNew_Click resets its check boxes
        /// and password boxes before each use.
        /// </summary>
        CustomDlg.CustCtrlNewFileDlg custNewFileDlg;
        /// <summary>
        /// Archive that double-clicked entries are extracted from. tsbNew_Click replaces it with
        /// the archive built in the new temp file.
        /// </summary>
        private java.util.zip.ZipFile CurrentFile { get; set; }
        /// <summary>
        /// Static flags read by the double-click handler. blnedit is tested first, and blnopen is
        /// tested only after blnNewFile.
        /// </summary>
        public static bool blnedit,blnopen;
        /// <summary>
        /// Static path copied into sfname by the double-click open branch when blnopen is set and
        /// blnPackageClick is not.
        /// </summary>
        public static string realFilePath;
        /// <summary>
        /// Static table keyed by file name plus type text, with FilePermCls values. It is cleared
        /// when a new package is accepted over a non-empty list.
        /// </summary>
        public static Hashtable ht;
        #endregion

        /// <summary>
        /// Static; tsbNew_Click hides it each time the dialog returns OK, so it must be set before
        /// then or the catch reports the exception.
        /// </summary>
        public static frmFloatIcon frmFIconInstance
        {
            get;
            set;
        }

        #region Events

        /// <summary>
        /// Shows the new-file dialog in a loop until it is accepted with valid passwords or is not
        /// confirmed. Only an accepted dialog changes the package state.
        /// </summary>
        private void tsbNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Each new package starts from the same defaults: add-files on, both password
                // options off, all password boxes empty.
                custNewFileDlg.chboxAddDialog.Checked = true;
                custNewFileDlg.chboxpassDialog.Checked = false;
                custNewFileDlg.chkedtpass.Checked = false;
                this.custNewFileDlg.FileDialog.InitialDirectory = strprotectdocpath;
                this.custNewFileDlg.FileDialog.Title = "Save As";
                this.custNewFileDlg.FileDialog.Filter = "CyviRex Permission Manager (*.fpm) | *.fpm";

                ArrayList fpmFiles = new ArrayList();
                custNewFileDlg.chbkMaskPasswd.Checked = false;
                custNewFileDlg.txtEnterOpenPasswd.Text = string.Empty;
                custNewFileDlg.txtReEnterOpenPasswd.Text = string.Empty;

                custNewFileDlg.txtEnterEditPasswd.Text = string.Empty;
                custNewFileDlg.txtReEnterEditPasswd.Text = string.Empty;
                // Cleared here and set again only when an open or edit password is accepted.
                tSMIPassword.Checked = false;
                this.Focus();

                // blnDialogOk becomes true only through one of the two breaks below. Cancelling
                // leaves it false, so the block after the loop is skipped.
                bool blnDialogOk = false;
                bool blnEditPasswd = false;

                // Each continue shows the same dialog again. This code does not clear its boxes
                // between rounds, so typed values stay for the user to correct.
                while (this.custNewFileDlg.ShowDialog() == DialogResult.OK) 
                {
                    frmFIconInstance.Hide();

                    // With the open-password option on, an empty first box or a second box that
                    // differs shows an error and shows the dialog again. Only a non-empty matching
                    // pair goes on.
                    if (custNewFileDlg.chboxpassDialog.Checked == true)
                    {
                        if (custNewFileDlg.txtEnterOpenPasswd.Text != string.Empty)
                        {
                            if (custNewFileDlg.txtReEnterOpenPasswd.Text != custNewFileDlg.txtEnterOpenPasswd.Text)
                            {
                                MessageBox.Show("The open password you typed did not matched.Please type again", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                custNewFileDlg.txtReEnterOpenPasswd.Focus();
                                continue;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Please Enter Open Password to continue....", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }
                        // These are set before the edit password is checked, so they keep their
                        // values even if the edit check then sends the dialog round again.
                        tSMIPassword.Checked = true;
                        Openpasswd = custNewFileDlg.txtEnterOpenPasswd.Text;
                    }
                    else
                    {
                        // "NO" is the marker for no password; CreateDataTable1 tests the password
                        // column for the same text.
                        Openpasswd = "NO";
                    }
                    // With the edit-password option on, the only way out of the loop with
                    // acceptance is a non-empty matching pair, which sets both flags and breaks.
                    if (custNewFileDlg.chkedtpass.Checked == true)
                    {
                        if (custNewFileDlg.txtEnterEditPasswd.Text != string.Empty)
                        {
                            if (custNewFileDlg.txtReEnterEditPasswd.Text != custNewFileDlg.txtEnterEditPasswd.Text)
                            {
                                MessageBox.Show("The edit password you typed did not matched.Please type again", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                custNewFileDlg.txtReEnterEditPasswd.Focus();
                                continue;
                            }
                            else
                            {
                                blnEditPasswd = true;
                                blnDialogOk = true;
                                break;

                            }
                        }
                        else
                        {
                            MessageBox.Show("Please Enter Edit Password to continue....", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }
                    }
                    else
                    {
                        // With no edit password asked for, the dialog is accepted as soon as the
                        // open-password checks pass.
                        blnDialogOk = true;
                        break;
                    }
                }

                if (blnDialogOk)
                {
                    // The current list, passwords and the shared table are reset only once the
                    // dialog is accepted, so a refused or cancelled dialog keeps them. Openpasswd
                    // already holds the new package's value, set in the loop.
                    if (listViewFilter1.Items.Count > 0)
                    {
                        // The count is taken once because each RemoveAt(0) shrinks the collection;
                        // with 3 items the loop removes index 0 three times and the list ends
                        // empty.
                        int cnt = listViewFilter1.Items.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            listViewFilter1.Items.RemoveAt(0);
                        }
                        // These flags, the edit password and ht are reset only when the list had
                        // items; after an empty list they keep their earlier values.
                        blnedit = false;
                        blnopen = false;
                        Editpasswd = string.Empty;
                        blnPackageClick = false;

                        ht.Clear();

                    }
                    // The edit password is stored after the reset above, so clearing Editpasswd
                    // there cannot wipe the new value.
                    if (blnEditPasswd)
                    {
                        tSMIPassword.Checked = true;
                        Editpasswd = custNewFileDlg.txtEnterEditPasswd.Text;
                    }
                    else
                    {
                        Editpasswd = "NO";
                    }

                    // Used only for its Name, which becomes the window title and the toolbar name.
                    FileInfo objfinfo = new FileInfo(this.custNewFileDlg.FileDialog.FileName);
                    blsavedlg = true;
                    tsbSave.Enabled = true;
                    tsbEdit.Enabled = false;
                    tsbAdd.Enabled = true;
                    tsmiAdd.Enabled = true;
                    tsmiSave.Enabled = true;
                    tsmiClose.Enabled = true;

                    // Path.GetTempFileName creates a new empty file, and CurrentFile is set to the
                    // archive that ZipUtils builds at that path.
                    tfname = Path.GetTempFileName();
                    CurrentFile = ZipUtils.CreateEmptyZipFile(tfname);
                    // Lets the double-click handler use its new-file branch for this package when
                    // blnedit is false.
                    blnNewFile = true;
                    // The title is written as "<package name> - CyviRex Permission Manager", and
                    // the double-click handler reads the package name back from it by cutting at
                    // the last hyphen. If this format changes, that parsing changes with it.
                    this.Text = objfinfo.Name + " - CyviRex Permission Manager";
                    tsTxtFpmName.Text = objfinfo.Name;

                    // Runs the add-files handler at once with the same sender and arguments when
                    // the dialog's add option is still checked.
                    if (custNewFileDlg.chboxAddDialog.Checked == true)
                    {
                        tsbAdd_Click(sender, e);
                    }
                }
                this.Focus();
            }
            catch (Exception ex)
            {
                // Any exception in the dialog loop or the reset is reported as an information
                // message, and the handler returns.
                MessageBox.Show(ex.Message, "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
       
        /// <summary>
        /// Shows the quick-reference form modally, with its display check box set from the QRef
        /// value in the current user's registry.
        /// </summary>
        private void tsmiQuickRef_Click(object sender, EventArgs e)
        {
            string keyPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\st6unst#1\\Settings";
            string qrefstatus = string.Empty;
            // CreateSubKey opens the key, or creates it when it is absent, so key is not null when
            // GetValue is called.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
            qrefstatus = (string)key.GetValue("QRef");
            key.Close();
            QuickReference objQRef = new QuickReference();
            // Only the exact text "Enable" turns CBDisplay off. A missing value comes back as null
            // and, like any other text, falls to the else branch and turns it on.
            if (qrefstatus == "Enable")
            {
                objQRef.CBDisplay = false;
            }
            else
            {
                objQRef.CBDisplay = true;
            }
            objQRef.ShowInTaskbar = false;
            objQRef.ShowDialog();
        }
       
        /// <summary>
        /// Clears dataTable and adds one row per list item in the list's current order. It maps
        /// sub-items 0 to 11 to named columns and returns the same shared table instance.
        /// </summary>
        DataTable CreateDataTable1() 
        {
            dataTable.Rows.Clear();
            
            for (int j = 0; j < listViewFilter1.Items.Count; j++)
            {
                DataRow newRow = null;
                newRow = dataTable.NewRow();

                // Each item must have at least 12 sub-items; reading index 11 on a shorter item
                // throws.
                newRow["Name"] = this.listViewFilter1.Items[j].SubItems[0].Text;
                newRow["Type"] = this.listViewFilter1.Items[j].SubItems[1].Text;
                newRow["Size"] = this.listViewFilter1.Items[j].SubItems[2].Text;
                newRow["Ratio"] = this.listViewFilter1.Items[j].SubItems[3].Text;
                newRow["Created Date"] = this.listViewFilter1.Items[j].SubItems[4].Text;
                newRow["Permissions Allowed"] = this.listViewFilter1.Items[j].SubItems[5].Text;
                newRow["Permissions Denied"] = this.listViewFilter1.Items[j].SubItems[6].Text;
                newRow["Accessible On"] = this.listViewFilter1.Items[j].SubItems[7].Text;
                newRow["Expires On"] = this.listViewFilter1.Items[j].SubItems[8].Text;
                newRow["No Of Views"] = this.listViewFilter1.Items[j].SubItems[9].Text;
                newRow["Viewable Hours"] = this.listViewFilter1.Items[j].SubItems[10].Text;
                newRow["Password Protected"] = this.listViewFilter1.Items[j].SubItems[11].Text;
                // Only these five exact texts set Open, Save and Print. Any other text, such as
                // "SAVE,VIEW", leaves the three columns with their defaults.
                if (this.listViewFilter1.Items[j].SubItems[5].Text == "VIEW,SAVE,PRINT")
                {
                    newRow["Open"] = true;
                    newRow["Save"] = true;
                    newRow["Print"] = true;
                }
                else if (this.listViewFilter1.Items[j].SubItems[5].Text == "VIEW,SAVE")
                {
                    newRow["Open"] = true;
                    newRow["Save"] = true;
                    newRow["Print"] = false;

                }
                else if (this.listViewFilter1.Items[j].SubItems[5].Text == "VIEW,PRINT")
                {
                    newRow["Open"] = true;
                    newRow["Save"] = false;
                    newRow["Print"] = true;

                }
                else if (this.listViewFilter1.Items[j].SubItems[5].Text == "VIEW")
                {
                    newRow["Open"] = true;
                    newRow["Save"] = false;
                    newRow["Print"] = false;

                }
                else if (this.listViewFilter1.Items[j].SubItems[5].Text == "-")
                {
                    newRow["Open"] = false;
                    newRow["Save"] = false;
                    newRow["Print"] = false;

                }

                // A "-" in a column means the setting is absent, so its flag is false; any other
                // text makes it true. The same rule holds for the expiry, views and hours columns.
                if (this.listViewFilter1.Items[j].SubItems[7].Text == "-")
                    newRow["AccDate"] = false;
                else
                    newRow["AccDate"] = true;


                if (this.listViewFilter1.Items[j].SubItems[8].Text == "-")
                    newRow["ExpDate"] = false;
                else
                    newRow["ExpDate"] = true;

                if (this.listViewFilter1.Items[j].SubItems[9].Text == "-")
                    newRow["NoOfViews"] = false;
                else
                    newRow["NoOfViews"] = true;

                if (this.listViewFilter1.Items[j].SubItems[10].Text == "-")
                    newRow["Hours"] = false;
                else
                    newRow["Hours"] = true;

                // The password column uses "NO" rather than "-" as its absent marker, the same
                // marker tsbNew_Click stores.
                if (this.listViewFilter1.Items[j].SubItems[11].Text == "NO")
                    newRow["Passwordprotect"] = false;
                else
                    newRow["Passwordprotect"] = true;

                // FPMFilePath is filled only after ZipAppPath has been set. That happens on the
                // first double-click, Save or Open.
                if (this.ZipAppPath != string.Empty)
                    newRow["FPMFilePath"] = this.ZipAppPath;

                dataTable.Rows.Add(newRow);

            }
            return dataTable;

        }
  
        #endregion

        #region Properties
        #endregion

        #region Methods
        #endregion

       #region ListView Implementation

        /// <summary>
        /// Static and shared by all columns, so the order keeps alternating across columns.
        /// Clicking column 0 sorts it descending, and then clicking column 2 sorts that one
        /// ascending.
        /// </summary>
        static bool blasc = true;

        #region ListViewColumnSortingImplementation
        ///Implementation of the ListView column sorting in both ascending and descending order
        /// <summary>
        /// This is the sorting event when user clicks on the column header. This event sorts the column in descending and ascending order alternatively on every click.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">ColumnClickEventArgs</param>

        private void listViewFilter1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // With an empty list the click does nothing, and blasc keeps its value.
            if (listViewFilter1.Items.Count > 0)
            {
                #region descending
                if (blasc == true)
                {
                    listViewFilter1.Sorting = System.Windows.Forms.SortOrder.Descending;
                    blasc = false;
                    ListViewComparer comp = new ListViewComparer(e.Column, ListViewComparer.EnumSortOrder.Descending);
                    // Assigning the comparer sorts the list by the clicked column, in the order
                    // passed to ListViewComparer.
                    listViewFilter1.ListViewItemSorter = comp;

                    //***********Image manipulation on the col header in the listview column*******//
                    //Get the Header control of list view
                    IntPtr listViewHeader = SendMessage(listViewFilter1.Handle, LVM_GETHEADER, 0, 0);
                    //Assign image list to the listview header
                    SendMessage(listViewHeader, HDM_SETIMAGELIST, 0, (UInt32)imageList1.Handle);
                    // The descending arrow is image 0 of imageList1 and the ascending one is image
                    // 1. Only the clicked column's header gets the image; this code leaves other
                    // headers unchanged.
                    LVCOLUMN lvc = new LVCOLUMN();
                    // Only the LVCF_FMT and LVCF_IMAGE bits are set, so the control reads only
                    // fmt and iImage. The remaining fields are zeroed and ignored.
                    lvc.mask = LVCF_FMT | LVCF_IMAGE;
                    lvc.fmt = LVCFMT_IMAGE;  // image format     
                    lvc.iImage = 0;  // index no. in the image lists        
                    lvc.pszText = null;
                    lvc.cchTextMax = 0;
                    lvc.cx = 0;
                    lvc.iSubItem = 0;
                    lvc.iOrder = 0;
                  
                    // The column is addressed by the clicked index e.Column, the same index the
                    // comparer sorts on.
                    SendMessage(listViewFilter1.Handle, LVM_SETCOLUMN, (uint)e.Column, ref lvc);
                    //***********End of Image manipulation*******//
                }
                #endregion

                #region ascending
                else
                {
                    // Mirrors the descending branch with the order flipped and header image 1.
                    listViewFilter1.Sorting = System.Windows.Forms.SortOrder.Ascending;
                    blasc = true;
                    ListViewComparer comp1 = new ListViewComparer(e.Column, ListViewComparer.EnumSortOrder.Ascending);
                    listViewFilter1.ListViewItemSorter = comp1;
                    //**********Image manipulation on the col header in the listview column*******//
                    //Get the Header control of list view
                    IntPtr listViewHeader = SendMessage(listViewFilter1.Handle, LVM_GETHEADER, 0, 0);
                    //Assign image list to the listview header
                    SendMessage(listViewHeader, HDM_SETIMAGELIST, 0, (UInt32)imageList1.Handle);
                    LVCOLUMN lvc = new LVCOLUMN();
                    lvc.mask = LVCF_FMT | LVCF_IMAGE;
                    lvc.fmt = LVCFMT_IMAGE;  // image format     
                    lvc.iImage = 1;  // index no. in the image lists        
                    lvc.pszText = null;
                    lvc.cchTextMax = 0;
                    lvc.cx = 0;
                    lvc.iSubItem = 0;
                    lvc.iOrder = 0;
                  
                    SendMessage(listViewFilter1.Handle, LVM_SETCOLUMN, (uint)e.Column, ref lvc);
                    //***********End of Image manipulation*******//

                }
                #endregion

            }
        }
        #endregion

        #region ListView Item DoubleClick Event
        /// <summary>
        /// Opens the single selected list entry. The first branch runs when blnedit is set, the
        /// second for a new package, and the third for an opened package or package click. Each
        /// branch finds the entry's FilePermCls in ht, checks its open password if it has one,
        /// extracts from CurrentFile and calls fileOpen.
        /// </summary>
        private void listViewFilter1_DoubleClick(object sender, EventArgs e)
        {
            // Set before any branch is chosen, so it changes even when no branch runs.
            // CreateDataTable1 then starts writing it to FPMFilePath.
            ZipAppPath = Application.StartupPath + "\\ImportedFiles\\" + tempfilename;
            if (blnedit)
            {
                try
                {
                    if (listViewFilter1.Items.Count > 0)
                    {
                        if (listViewFilter1.SelectedIndices.Count == 1)
                        {
                            // Runs exactly once, because the selection count was just checked to
                            // be 1.
                            foreach (int Ind in listViewFilter1.SelectedIndices)
                            {
                                toolStripLabel5.Image = bmBusy;
                                // DoEvents lets the busy image paint before the lookup and
                                // extraction start.
                                Application.DoEvents();
                                string sfn = string.Empty;
                                string sfe = string.Empty;
                                // The lookup key joins the item text and its Type sub-item with no
                                // separator, so "report" and ".pdf" give "report.pdf".
                                sfn = this.listViewFilter1.Items[Ind].Text;
                                sfe = this.listViewFilter1.Items[Ind].SubItems[1].Text;
                                Cursor.Current = Cursors.WaitCursor;

                                // The cut is at the last hyphen, so a name that itself has hyphens
                                // still comes back whole. For "Q1-report.fpm - CyviRex Permission
                                // Manager" the result is "Q1-report.fpm " with a trailing space. A
                                // title with no hyphen makes Substring(0, -1) throw, and the catch
                                // below reports it.
                                FileInfo objinfo = new FileInfo(this.Text.Substring(0, this.Text.LastIndexOf("-")));// the current file which is opening

                                // ContainsKey only checks that the key exists. The record itself
                                // is then found by scanning the values for a propFileName equal to
                                // the same joined text.
                                if (ht.ContainsKey(sfn + sfe))
                                {
                                    foreach (object obj in ht.Values)
                                    {
                                        // objFD is left on the last value examined, which is the
                                        // matched record when fileOpen is called.
                                        objFD = (FilePermCls)obj;
                                        if (objFD.propFileName == sfn + sfe)
                                        {
                                            if (objFD.propFileName != string.Empty)
                                            {
                                                if (objFD.propFilePPwd == true)
                                                {
                                                    BellaZa.OpenPassword objOpenPwdForm = new OpenPassword();
                                                    objOpenPwdForm.label1.Text = "Enter Open Password :";
                                                    objOpenPwdForm.Text = "Open Password for " + objinfo.Name;
                                                    objOpenPwdForm.ShowDialog();
                                                    // On a wrong password the error is shown and the
                                                    // scan goes on without extracting. A right password
                                                    // extracts, opens the file and stops the scan.
                                                    if (objFD.propFilePPwdText == objOpenPwdForm.OpenFormPWDText)
                                                    {
                                                        // The selection is never empty here, so
                                                        // IsEntrySelected is always the filter passed, and
                                                        // ZipUtils gets it to choose which entries to
                                                        // extract into ZipAppPath.
                                                        ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod) null);

                                                        fileOpen(objFD);

                                                        break;
                                                    }
                                                    else
                                                    {
                                                        MessageBox.Show("Sorry Enter correct password", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }

                                                }
                                                else
                                                {
                                                    // A file without an open password is extracted and
                                                    // opened with no prompt.
                                                    ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod)null);

                                                    fileOpen(objFD);

                                                    break;

                                                }
                                            }
                                        }
                                    }
                                }
                                // The wait cursor and busy image are restored here, and after an
                                // exception by the catch below, which also shows the message.
                                Cursor.Current = Cursors.Arrow;
                                toolStripLabel5.Image = bmIdle;
                                Application.DoEvents();
                            }
                        }
                        else
                        {
                            // Shown for no selection or more than one; an empty list shows
                            // nothing.
                            MessageBox.Show("Please select only one file.", "CyviRex Permission Manager - Message ", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Cursor.Current = Cursors.Arrow;
                    toolStripLabel5.Image = bmIdle;
                    MessageBox.Show(ex.Message, "CyviRex Permission Manager - Message ", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if (blnNewFile == true)
            {
                // Same steps as the edit branch. It is reached only when blnedit is false and a
                // new package has been created.
                try
                {
                    if (listViewFilter1.Items.Count > 0)
                    {
                        if (listViewFilter1.SelectedIndices.Count == 1)
                        {
                            foreach (int Ind in listViewFilter1.SelectedIndices)
                            {
                                toolStripLabel5.Image = bmBusy;
                                Application.DoEvents();
                                string sfn = string.Empty;
                                string sfe = string.Empty;
                                sfn = this.listViewFilter1.Items[Ind].Text;
                                sfe = this.listViewFilter1.Items[Ind].SubItems[1].Text;
                                Cursor.Current = Cursors.WaitCursor;

                                // Same title parsing as the edit branch, so the same title format
                                // must hold for new packages.
                                FileInfo objinfo = new FileInfo(this.Text.Substring(0, this.Text.LastIndexOf("-")));// the current file which is opening

                                if (ht.ContainsKey(sfn + sfe))
                                {
                                    foreach (object obj in ht.Values)
                                    {
                                        objFD = (FilePermCls)obj;
                                        if (objFD.propFileName == sfn + sfe)
                                        {
                                            if (objFD.propFileName != string.Empty)
                                            {
                                                if (objFD.propFilePPwd == true)
                                                {
                                                    BellaZa.OpenPassword objOpenPwdForm = new OpenPassword();
                                                    objOpenPwdForm.label1.Text = "Enter Open Password :";
                                                    objOpenPwdForm.Text = "Open Password for " + objinfo.Name;
                                                    objOpenPwdForm.ShowDialog();
                                                    // Compares the typed text with the password stored
                                                    // on the record for this file, not with the
                                                    // package's Openpasswd.
                                                    if (objFD.propFilePPwdText == objOpenPwdForm.OpenFormPWDText)
                                                    {
                                                        ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod) null);

                                                        fileOpen(objFD);

                                                        break;
                                                    }
                                                    else
                                                    {
                                                        MessageBox.Show("Sorry Enter correct password", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }
                                                }
                                                else
                                                {
                                                    ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod) null);

                                                    fileOpen(objFD);

                                                    break;

                                                }
                                            }
                                        }
                                    }
                                }
                                Cursor.Current = Cursors.Arrow;
                                toolStripLabel5.Image = bmIdle;
                                Application.DoEvents();
                            }
                        }
                        else
                        {
                            MessageBox.Show("Please select only one file.", "CyviRex Permission Manager - Message ", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Cursor.Current = Cursors.Arrow;
                    toolStripLabel5.Image = bmIdle;
                    MessageBox.Show(ex.Message, "CyviRex Permission Manager - Message ", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if (blnopen == true || blnPackageClick == true)
            {
                // Reached when neither blnedit nor blnNewFile is set. Besides the common steps, it
                // records which package path is in use in sfname.
                try
                {
                    if (listViewFilter1.Items.Count > 0)
                    {
                        if (listViewFilter1.SelectedIndices.Count == 1)
                        {
                            foreach (int Ind in listViewFilter1.SelectedIndices)
                            {
                                toolStripLabel5.Image = bmBusy;
                                Application.DoEvents();
                                string sfn = string.Empty;
                                string sfe = string.Empty;
                                sfn = this.listViewFilter1.Items[Ind].Text;
                                sfe = this.listViewFilter1.Items[Ind].SubItems[1].Text;
                                Cursor.Current = Cursors.WaitCursor;

                                // If both flags are set, blnPackageClick wins and sfname comes
                                // from openfile.
                                if (blnPackageClick == true)
                                {
                                    sfname = openfile;
                                }
                                else if (blnopen == true)
                                {
                                    sfname = realFilePath;
                                }

                                FileInfo objinfo = new FileInfo(this.Text.Substring(0, this.Text.LastIndexOf("-")));// the current file which is opening

                                if (ht.ContainsKey(sfn + sfe))
                                {
                                    foreach (object obj in ht.Values)
                                    {
                                        objFD = (FilePermCls)obj;
                                        if (objFD.propFileName == sfn + sfe)
                                        {
                                            if (objFD.propFileName != string.Empty)
                                            {
                                                if (objFD.propFilePPwd == true)
                                                {
                                                    BellaZa.OpenPassword objOpenPwdForm = new OpenPassword();
                                                    objOpenPwdForm.label1.Text = "Enter Open Password :";
                                                    objOpenPwdForm.Text = "Open Password for " + objinfo.Name;
                                                    objOpenPwdForm.ShowDialog();
                                                    if (objFD.propFilePPwdText == objOpenPwdForm.OpenFormPWDText)
                                                    {
                                                        ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod) null);

                                                        // The extracted file's path is ZipAppPath, a
                                                        // backslash and the joined name, so "report.pdf"
                                                        // ends up under the ImportedFiles folder for
                                                        // tempfilename. Here it is set on the record only on
                                                        // the password path.
                                                        objFD.propFileFPath = ZipAppPath + "\\" + sfn + sfe;

                                                        fileOpen(objFD);

                                                        break;
                                                    }
                                                    else
                                                    {
                                                        MessageBox.Show("Sorry Enter correct password", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }
                                                }
                                                else
                                                {
                                                    // The no-password path in this branch calls fileOpen
                                                    // without setting propFileFPath here.
                                                    ZipUtils.ExtractZipFile(CurrentFile, ZipAppPath, listViewFilter1.SelectedItems.Count > 0 ? this.IsEntrySelected : (FilterEntryMethod) null);

                                                    fileOpen(objFD);

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                Cursor.Current = Cursors.Arrow;
                                toolStripLabel5.Image = bmIdle;
                                Application.DoEvents();
                            }

                        }
                        else
                        {
                            MessageBox.Show("Please select only one file.", "CyviRex Permission Manager - Message ", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                  
                    }
                }
                catch (Exception ex)
                {
                    // Like the other branches, this catch restores the cursor and idle image
                    // before showing the message.
                    Cursor.Current = Cursors.Arrow;
                    toolStripLabel5.Image = bmIdle;
                    MessageBox.Show(ex.Message, "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion
        #endregion
    }
}

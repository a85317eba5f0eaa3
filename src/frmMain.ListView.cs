/*
 * Handles the main form's file list. Dropping onto the list takes the file selected in the folder
 * tree, not the dragged data, and adds it as one row with a fixed column layout: base name,
 * extension, size, "0%", created time, permissions, five "-" placeholders and "NO". It also
 * handles duplicates, a replace prompt and closing an opened FPM file. The list's rows and the ht
 * records, keyed by base name plus extension, are read together to total sizes for the status bar.
 * Selecting rows fills the floating icon window with one record's permission summary. The form
 * fields fsize, FPC, blnopen and tlv2_mdown are shared across these handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using ListViewFilter;
using System.Drawing;
using System.Web;
using System.Web.Services;
using ExplorerControl.AdvancedExplorerControl;

namespace BellaZa
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Drop handler for the list. It works only on the tree's selected node, so what is added
        /// depends on the tree selection at the moment of the drop. It has two branches: one for
        /// when blnopen is set (a file is already open) and one for when it is not. Both refuse
        /// .fpm files and both clear tlv2_mdown. The size status line is refreshed at the end
        /// whatever happened.
        /// </summary>
        private void listViewFilter1_DragDrop(object sender, DragEventArgs e)
        {
            // The icon-index lookup is created new on each drop, so it keeps entries only for the
            // length of this one call.
            System.Collections.Specialized.ListDictionary idl = new System.Collections.Specialized.ListDictionary();
            ListViewItem itmFiles;
            // Nothing is added unless the selected node's path is an existing file; a folder or an
            // empty selection skips straight to the size refresh.
            if (File.Exists(ShellOperations.GetFilePath(treeView1.SelectedNode)))
            {
                # region "if the file  has already FPM extension"
                // blnopen set means an opened file is loaded in the list; adding a new file then
                // first requires closing it.
                if (blnopen)
                {
                    // Only the file name is used from here, to split off the base name shown in
                    // the first column.
                    FileInfo fi = new FileInfo(ShellOperations.GetFilePath(treeView1.SelectedNode));
                    // The base name is everything before the last dot, so "report.v2.docx" gives
                    // "report.v2"; a name without a dot is its own base name.
                    int len = fi.Name.LastIndexOf(".");
                    string clnName = len < 0 ? fi.Name : fi.Name.Substring(0, len);
                    // The extension is compared in lower case, so ".FPM" is caught by this test too.
                    if (fi.Extension.ToLower() != ".fpm")
                    {
                        // Choosing No leaves the list and the open file untouched, and nothing is
                        // added.
                        DialogResult dlgYN = MessageBox.Show("To create new FPM file you need to close Opened FPM file.\n        Do you want to close Opened FPM file?", "CyviRex Permission Manager - Message ", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (dlgYN == DialogResult.Yes)
                        {
                            
                            // Closing the open file starts here: every row is removed, then the
                            // title, buttons, records and the open flag are reset below.
                            if (listViewFilter1.Items.Count > 0)
                            {
                                int intCount = listViewFilter1.Items.Count;
                                for (int intI = 0; intI < intCount; intI++)
                                {
                                    // Removing index 0 as many times as the count taken beforehand
                                    // empties the list without the shifting indices skipping any
                                    // row.
                                    listViewFilter1.Items.RemoveAt(0);
                                }
                            }
                            // The title goes back to the bare application name and the
                            // clear/properties/select-all actions are disabled, since the list is
                            // now empty.
                            Text = "CyviRex Permission Manager";
                            tsbClear.Enabled = false;
                            tsbProperties.Enabled = false;
                            tsmiClear.Enabled = false;
                            tsmiSelectAll.Enabled = false;
                            // Dropping every ht record keeps the records in step with the
                            // now-empty list; otherwise size totals would look up stale entries.
                            ht.Clear();
                            blnopen = false;
                            // The row's text is the base name; the extension goes in the second
                            // column, so "a.txt" shows as "a" with ".txt" beside it.
                            itmFiles = new ListViewItem(clnName);
                            // With rows present, the new file is added only if no row already has
                            // the same base name and extension.
                            if (listViewFilter1.Items.Count> 0) 
                            { 
                                int iCount = 0;
                                bool blExists = false;
                                for (iCount = 0; iCount < listViewFilter1.Items.Count; iCount++)
                                {
                                     // A row counts as the same file only when both its text and
                                     // its extension column match; "a.txt" and "a.doc" are
                                     // different rows. The loop does not stop at the first match.
                                     if (listViewFilter1.Items[iCount].Text == clnName && listViewFilter1.Items[iCount].SubItems[1].Text == GetExtension())
                                     {
                                         blExists=true;
                                     }
                                }     
                                // The sub-items below must be appended in this order, because
                                // other handlers read columns by position: extension at 1, created
                                // time at 4.
                                if (blExists == false)
                                {
                                    itmFiles.SubItems.Add(GetExtension());
                                    itmFiles.SubItems.Add(GetSize());
                                    itmFiles.SubItems.Add("0%");
                                    itmFiles.SubItems.Add(GetCreated());
                                    itmFiles.SubItems.Add("VIEW,SAVE,PRINT");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("NO");

                                    // The row is added before its icon is set; setting ImageIndex
                                    // later still takes effect on the shown row.
                                    listViewFilter1.Items.Add(itmFiles);
                                    // The lookup is keyed by the row object, so an icon is fetched
                                    // for each new row.
                                    if (idl[itmFiles] == null)
                                    {
                                        // A small and a large icon are taken for the file; rows
                                        // get an icon only when the small one is found.
                                        Icon theIcon = IconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                        Icon theLIcon = LargeIconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                        if (theIcon != null)
                                        {
                                            // Both image lists get an image at the same time, so
                                            // one index points to the matching small and large
                                            // icon, whichever view is in use.
                                            FPMImageList.Images.Add(theIcon);
                                            LFPMImageList.Images.Add(theLIcon);
                                            // The new image's index is the count minus one; for
                                            // example, a list holding 4 images gets its 5th at
                                            // index 4.
                                            idl[itmFiles] = FPMImageList.Images.Count - 1;
                                        }
                                    }
                                    if (idl[itmFiles] != null)
                                        itmFiles.ImageIndex = (int)idl[itmFiles];
                                    // The dropped file's full path is passed on to SetFileDetails
                                    // once the row is in place.
                                    SetFileDetails(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                }
                                else
                                {
                                    // A name-and-extension match only shows this message; the
                                    // existing row stays as it was.
                                    MessageBox.Show(" File already exist. ", "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                            }
                            else
                            {
                                // First row of an empty list: it is added at once with the same
                                // column layout as above.
                                listViewFilter1.Items.Add(itmFiles);
                                itmFiles.SubItems.Add(GetExtension());
                                itmFiles.SubItems.Add(GetSize());
                                itmFiles.SubItems.Add("0%");
                                itmFiles.SubItems.Add(GetCreated());
                                itmFiles.SubItems.Add("VIEW,SAVE,PRINT");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("NO");
                                // These menu and toolbar actions are enabled only when the first
                                // row arrives; later drops leave them in whatever state they are
                                // in.
                                tsmiFilePermissions.Enabled = true;
                                // The password item is turned off, unlike every other item in this
                                // group.
                                tSMIPassword.Enabled = false;
                                tsmiSave.Enabled = true;
                                tsmiClear.Enabled = true;
                                tsmiSelectAll.Enabled = true;
                                tsbSave.Enabled = true;
                                tsbClear.Enabled = true;
                                tsbProperties.Enabled = true;
                                tsbPermissions.Enabled = true;
                                tsbMail.Enabled = true;
                                tsmiClose.Enabled=true;
                                tsmiSaveAs.Enabled=true;
                                tsmiProperties.Enabled=true;
                                permissionsToolStripMenuItem1.Enabled=true;
                                if (idl[itmFiles] == null)
                                {
                                    Icon theIcon = IconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                    Icon theLIcon = LargeIconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                    if (theIcon != null)
                                    {
                                        FPMImageList.Images.Add(theIcon);
                                        LFPMImageList.Images.Add(theLIcon);
                                        idl[itmFiles] = FPMImageList.Images.Count - 1;
                                    }
                                }
                                if (idl[itmFiles] != null)
                                    itmFiles.ImageIndex = (int)idl[itmFiles];
                                SetFileDetails(ShellOperations.GetFilePath(treeView1.SelectedNode));
                            }
                        }
                    }
                    else if (fi.Extension.ToLower() == ".fpm")
                    {
                        // .fpm files are refused in both branches, whatever the extension's case.
                        MessageBox.Show("Sorry! you can not add FPM file.", "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // The mouse-down flag is cleared after every drop in this branch, whether a
                    // row was added or not.
                    tlv2_mdown = false;
                }
            #endregion

                # region "if the file  is other than FPM extension"
                else
                {
                    // Branch with no opened file: the same base-name split as above, but no prompt
                    // to close anything first.
                    FileInfo fi = new FileInfo(ShellOperations.GetFilePath(treeView1.SelectedNode));
                    int len = fi.Name.LastIndexOf(".");
                    string clnName = len < 0 ? fi.Name : fi.Name.Substring(0, len);
                    if (fi.Extension.ToLower() != ".fpm")
                    {
                        itmFiles = new ListViewItem(clnName);
                        // A non-empty list is checked for a row with the same base name and
                        // extension; an empty list takes the first-row path further down.
                        if (listViewFilter1.Items.Count > 0)
                        {
                            int iCount = 0;
                            bool blExists = false;
                            for (iCount = 0; iCount < listViewFilter1.Items.Count; iCount++)
                            {
                                if (listViewFilter1.Items[iCount].Text == clnName && listViewFilter1.Items[iCount].SubItems[1].Text == GetExtension())
                                {
                                    blExists = true;
                                }
                            }
                            if (blExists == false)
                            {
                                // Same column order as the other branches, so column-position
                                // reads stay valid.
                                itmFiles.SubItems.Add(GetExtension());
                                itmFiles.SubItems.Add(GetSize());
                                itmFiles.SubItems.Add("0%");
                                itmFiles.SubItems.Add(GetCreated());
                                itmFiles.SubItems.Add("VIEW,SAVE,PRINT");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("-");
                                itmFiles.SubItems.Add("NO");

                                // Same icon steps as above; the new image index goes in both image
                                // lists.
                                listViewFilter1.Items.Add(itmFiles);
                                if (idl[itmFiles] == null)
                                {
                                    Icon theIcon = IconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                    Icon theLIcon = LargeIconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                    if (theIcon != null)
                                    {
                                        FPMImageList.Images.Add(theIcon);
                                        LFPMImageList.Images.Add(theLIcon);
                                        idl[itmFiles] = FPMImageList.Images.Count - 1;
                                    }
                                }
                                if (idl[itmFiles] != null)
                                    itmFiles.ImageIndex = (int)idl[itmFiles];
                                SetFileDetails(ShellOperations.GetFilePath(treeView1.SelectedNode));
                            }

                            # region"if file already exists"
                            else
                            {
                                // When ht holds no record under the full file name, a blank record
                                // is used, so the confirm window shows its default date and size.
                                FilePermCls FPCExisting = new FilePermCls();
                                // ht is keyed by the full file name, base name plus extension, as
                                // also built from row text plus column 1 elsewhere.
                                if (ht.ContainsKey(fi.Name))
                                {
                                    FPCExisting = ((FilePermCls)(ht[fi.Name]));
                                }
                                // The confirm window compares the existing record's modified date
                                // and size against the dropped file's path; ShowDialog blocks
                                // until it closes.
                                ConfirmWindow cwfm = new ConfirmWindow();
                                cwfm.PropFileExisting = FPCExisting.propFileMDate;
                                cwfm.PropFileReplace = fi.FullName;
                                cwfm.PropFileExistingSize = FPCExisting.propFileSize;
                                cwfm.ShowDialog();
                                // blnReplace reports the replace choice in the confirm window.
                                // Without it, the existing row is kept and nothing is added.
                                if (cwfm.blnReplace)
                                {
                                    // Replace removes the old row of that name and extension and
                                    // the old ht record, then builds the row from the dropped file
                                    // itself. The rows are walked backwards, so a removal skips none.
                                    int len1 = FPCExisting.propFileName.LastIndexOf(".");
                                    string clnName1 = len1 < 0 ? FPCExisting.propFileName : FPCExisting.propFileName.Substring(0, len1);
                                    ListViewItem itmFilesE = new ListViewItem(clnName1);
                                    for (iCount = listViewFilter1.Items.Count - 1; iCount >= 0; iCount--)
                                    {
                                        // Matching here uses fi.Extension exactly as it appears on
                                        // disk, while the duplicate test above compared with
                                        // GetExtension().
                                        if (listViewFilter1.Items[iCount].SubItems[0].Text == clnName1 && listViewFilter1.Items[iCount].SubItems[1].Text == fi.Extension)
                                        {
                                            listViewFilter1.Items[iCount].Remove();
                                        }
                                    }
                                    // Removing the old record by its stored name keeps ht from
                                    // holding a record for a row that no longer exists.
                                    ht.Remove(FPCExisting.propFileName);

                                    // The replacement row is built from the dropped file itself,
                                    // with size from GetSizeNew and time from CreationTime,
                                    // instead of the GetSize and GetCreated helpers.
                                    itmFiles.SubItems.Add(fi.Extension);
                                    itmFiles.SubItems.Add(GetSizeNew(fi.FullName));
                                    itmFiles.SubItems.Add("0%");
                                    itmFiles.SubItems.Add(fi.CreationTime.ToString());
                                    itmFiles.SubItems.Add("VIEW,SAVE,PRINT");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("-");
                                    itmFiles.SubItems.Add("NO");

                                    listViewFilter1.Items.Add(itmFiles);
                                    string ext = fi.Extension;
                                    // In this path the icon lookup is keyed by extension string
                                    // rather than by row, so each extension is fetched once per
                                    // call.
                                    if (idl[ext] == null)
                                    {
                                        Icon theIcon = IconFromFileType(fi.FullName);
                                        Icon theLIcon = LargeIconFromFileType(fi.FullName);
                                        if (theIcon != null)
                                        {
                                            FPMImageList.Images.Add(theIcon);
                                            LFPMImageList.Images.Add(theLIcon);
                                            idl[ext] = FPMImageList.Images.Count - 1;
                                        }
                                    }
                                    if (idl[ext] != null)
                                        itmFiles.ImageIndex = (int)idl[ext];
                                    // The replacing file's own full path is passed on here, not
                                    // the tree node's path.
                                    SetFileDetails(fi.FullName);
                                }
                            }

                            # endregion
                        }
                        else
                        {
                            // blsavedlg is cleared only on this path, where the first row goes
                            // into an empty list.
                            blsavedlg = false;
                            listViewFilter1.Items.Add(itmFiles);
                            itmFiles.SubItems.Add(GetExtension());
                            itmFiles.SubItems.Add(GetSize());
                            itmFiles.SubItems.Add("0%");
                            itmFiles.SubItems.Add(GetCreated());
                            itmFiles.SubItems.Add("VIEW,SAVE,PRINT");
                            itmFiles.SubItems.Add("-");
                            itmFiles.SubItems.Add("-");
                            itmFiles.SubItems.Add("-");
                            itmFiles.SubItems.Add("-");
                            itmFiles.SubItems.Add("-");
                            itmFiles.SubItems.Add("NO");
                            // Same first-row enabling of menu and toolbar items as in the other
                            // branch, including turning off the password item.
                            tsmiFilePermissions.Enabled = true;
                            tSMIPassword.Enabled = false;
                            tsmiSave.Enabled = true;
                            tsmiClear.Enabled = true;
                            tsmiSelectAll.Enabled = true;
                            tsbSave.Enabled = true;
                            tsbClear.Enabled = true;
                            tsbProperties.Enabled = true;
                            tsbPermissions.Enabled = true;
                            tsbMail.Enabled = true;
                            tsmiClose.Enabled = true;
                            tsmiSaveAs.Enabled = true;
                            tsmiProperties.Enabled = true;
                            permissionsToolStripMenuItem1.Enabled = true;
                            if (idl[itmFiles] == null)
                            {
                                Icon theIcon = IconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                Icon theLIcon = LargeIconFromFileType(ShellOperations.GetFilePath(treeView1.SelectedNode));
                                if (theIcon != null)
                                {
                                    FPMImageList.Images.Add(theIcon);
                                    LFPMImageList.Images.Add(theLIcon);
                                    idl[itmFiles] = FPMImageList.Images.Count - 1;
                                }
                            }
                            if (idl[itmFiles] != null)
                                itmFiles.ImageIndex = (int)idl[itmFiles];
                            SetFileDetails(ShellOperations.GetFilePath(treeView1.SelectedNode));
                        }
                    }
                    else if (fi.Extension.ToLower() == ".fpm")
                    {
                        // A dropped .fpm file only shows this message; nothing is added.
                        MessageBox.Show("Sorry! you can not add FPM file.", "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // The mouse-down flag is cleared here as in the other branch.
                    tlv2_mdown = false;
                }
            }
            #endregion 
            // Runs after every drop, even a refused one, so the status line always matches the
            // list.
            UpdateTotalSize();
        }

        /// <summary>
        /// Shows the number of listed files and their total size on disk.
        /// </summary>
        private void UpdateTotalSize()
        {
            // get total file size
            if (listViewFilter1.Items.Count > 0)
            {
                // The total is recomputed from disk on every call, using the path in each row's ht
                // record. A row without a record, or whose file is no longer there, adds nothing.
                double totalsize = 0.0;
                for (int iCount = 0; iCount < listViewFilter1.Items.Count; iCount++)
                {
                    FilePermCls FPC = new FilePermCls();
                    // Lookup key is the row text plus the extension column, e.g. "a" + ".txt"
                    // gives "a.txt", matching how records are keyed.
                    if (ht.ContainsKey(listViewFilter1.Items[iCount].Text + listViewFilter1.Items[iCount].SubItems[1].Text))
                    {
                        FPC = ((FilePermCls)(ht[listViewFilter1.Items[iCount].Text + listViewFilter1.Items[iCount].SubItems[1].Text]));
                    }
                    // A blank record's path is passed to File.Exists; a row without a record is
                    // skipped by the continue below.
                    string strFileName1 = FPC.propFileFPath;
                    if (!File.Exists(strFileName1))
                    {
                        continue;
                    }
                    FileInfo fle = new FileInfo(strFileName1);
                    totalsize = totalsize + fle.Length;

                }
                // Bytes become KB from 1024 upward and MB from 1048576 upward, rounded to two
                // places; for example, 1536 gives "1.5 KB" and 3145728 gives "3 MB".
                if (totalsize >= 1024)
                {
                    double totalsizeInKB = totalsize / 1024;
                    if (totalsizeInKB >= 1024)
                    {
                        double totalsizeInMB = Math.Round(totalsizeInKB / 1024, 2);
                        fsize = totalsizeInMB.ToString() + " MB";
                    }
                    else if (totalsizeInKB < 1024)
                    {
                        double totalsiseInKBT = Math.Round(totalsizeInKB, 2);
                        fsize = totalsiseInKBT.ToString() + " KB";

                    }
                }
                else if (totalsize < 1024)
                {
                    // Below 1024 the raw byte count is shown without rounding, e.g. "512 B".
                    fsize = totalsize.ToString() + " B";
                    
                }
                // fsize is a form field also written by the selection handler; whichever runs last
                // leaves its value there.
                toolStripLabel4.Text = "Total Files: " + listViewFilter1.Items.Count.ToString() + ", Total Size: "+ fsize;
            }
            else if (listViewFilter1.Items.Count == 0)
            {
                // With no rows the text is fixed and fsize is not touched.
                toolStripLabel4.Text = "Total Files:  0, Total Size: 0 B";
            }
        }

        /// <summary>
        /// The drag is accepted as a copy only when it carries text data; anything else shows the
        /// no-drop cursor and the drop handler is not reached.
        /// </summary>
        private void listViewFilter1_DragEnter(object sender, DragEventArgs e)
        {

            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else e.Effect = DragDropEffects.None;
        }

        private void listViewFilter1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!tlv2_mdown) return;
            if (e.Button == MouseButtons.Right)
            {
            }
        }

        /// <summary>
        /// Adds up the stored size text of the selected rows for the status bar and fills the
        /// floating icon window with a permission summary of a selected row's record.
        /// </summary>
        private void listViewFilter1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Running total of selected sizes in bytes, rebuilt from the size strings stored in
            // the records.
            Double SelectedFileSize = 0;
            if (listViewFilter1.SelectedIndices.Count > 0)
            {
                #region frmFloatIcon Code
                try
                {
                    // Any exception inside this loop or the label code is swallowed by the empty
                    // catch; the total keeps what was added before the failure.
                    foreach (int i in listViewFilter1.SelectedIndices)
                    {
                        if (ht.ContainsKey(listViewFilter1.Items[i].Text + listViewFilter1.Items[i].SubItems[1].Text))
                        {
                            // FPC is a form field, not a local: when a row has no record it keeps
                            // its earlier value, and that record is used for this row.
                            FPC = ((FilePermCls)(ht[listViewFilter1.Items[i].Text + listViewFilter1.Items[i].SubItems[1].Text]));
                        }
                        String FinalFileSize = String.Empty;
                        FinalFileSize = FPC.propFileSize;
                        Double FinalSize = 0;
                        // The MB and KB tests must come before the B test, because "MB" and "KB"
                        // both contain "B".
                        if (FinalFileSize.Contains("MB"))
                        {
                            // Removing the unit leaves a trailing space, which double.Parse
                            // accepts; "1.25 MB" gives 1.25 × 1024 × 1024 = 1310720 bytes.
                            FinalFileSize = FinalFileSize.Remove(FinalFileSize.Length - 2, 2);
                            FinalSize = ((double.Parse(FinalFileSize) * 1024) * 1024);
                        }
                        else if (FinalFileSize.Contains("KB"))
                        {
                            FinalFileSize = FinalFileSize.Remove(FinalFileSize.Length - 2, 2);
                            FinalSize = (double.Parse(FinalFileSize) * 1024);
                        }
                        else if (FinalFileSize.Contains("B"))
                        {
                            // Only the "B" is removed here, e.g. "512 B" parses as 512.
                            FinalFileSize = FinalFileSize.Remove(FinalFileSize.Length - 1, 1);
                            FinalSize = double.Parse(FinalFileSize);
                        }
                        SelectedFileSize = SelectedFileSize + FinalSize;
                    }
                    // After the loop FPC holds the record of the last selected row that had one,
                    // so the window describes that file only.
                    frmMain.frmFIconInstance.Permlbl.Visible = true;
                    // Names longer than 20 characters show their first 15 plus "..." and the
                    // extension, so a 25-character name is cut to 15.
                    if (FPC.propFileName.Length > 20)
                    {
                        frmMain.frmFIconInstance.Permlbl.Text = "File::" + FPC.propFileName.Substring(0,15) + "..." + FPC.propFileExt;
                    }
                    else
                    {
                        frmMain.frmFIconInstance.Permlbl.Text = "File::" + FPC.propFileName;
                    }
                    // Each set flag adds one line to the summary; with no flags set, only the file
                    // line shows.
                    string PermissionTooltip = string.Empty;
                    if (FPC.propFilePSave)
                    {
                        PermissionTooltip = Environment.NewLine + "Permissions Allowed::Save,Print";
                    }
                    if (FPC.PropCBACCESS)
                    {
                        PermissionTooltip = PermissionTooltip + Environment.NewLine + "Accessible Date::" + FPC.PropCBACCESSDATE;
                    }
                    if (FPC.propFilePExp)
                    {
                        PermissionTooltip = PermissionTooltip + Environment.NewLine + "Expiry Date::" + FPC.propFilePExpDate;
                    }
                    if (FPC.propFilePPwd)
                    {
                        PermissionTooltip = PermissionTooltip + Environment.NewLine + "Password::YES";
                    }
                    if (FPC.PropSetNViews)
                    {
                        PermissionTooltip = PermissionTooltip + Environment.NewLine + "No. of Views::" + FPC.propFilePNViews;
                    }
                    frmMain.frmFIconInstance.Permlbl.Text = frmMain.frmFIconInstance.Permlbl.Text + PermissionTooltip;
                    // The floating window is shown on every selection change that has at least one
                    // row selected.
                    frmMain.frmFIconInstance.Show();
                }
                catch { }
                finally { }
                #endregion

                // Same unit steps as the total size: 1310720 bytes is 1280 KB, which is 1024 or
                // more, so it shows as "1.25 MB".
                if (SelectedFileSize >= 1024)
                {
                    double totalsizeInKB = SelectedFileSize / 1024;
                    if (totalsizeInKB >= 1024)
                    {
                        double totalsizeInMB = Math.Round(totalsizeInKB / 1024, 2);
                        fsize = totalsizeInMB.ToString() + " MB";
                    }
                    else if (totalsizeInKB < 1024)
                    {
                        double totalsiseInKBT = Math.Round(totalsizeInKB, 2);
                        fsize = totalsiseInKBT.ToString() + " KB";
                    }
                }
                else if (SelectedFileSize < 1024)
                {
                    fsize = SelectedFileSize.ToString() + " B";
                }
                // The count is of selected rows, including any whose size could not be read.
                toolStripStatusLabel5.Text = "Selected files: " + listViewFilter1.SelectedIndices.Count.ToString()+ ", Size: " +fsize ;
            }
            else if (listViewFilter1.SelectedIndices.Count == 0)
            {
                // An empty selection resets the label, hides the floating window and gives focus
                // back to the main form.
                toolStripStatusLabel5.Text = "Selected files: " + 0 + ", Size: 0 B";
                frmFIconInstance.Hide();
                this.Focus();
            }
        }

        /// <summary>
        /// Right-click shows the list's context menu at the pointer, but only with exactly one row
        /// selected.
        /// </summary>
        private void listViewFilter1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Control.MousePosition is in screen coordinates, which is what this Show overload
                // takes.
                int xAxis = Control.MousePosition.X;
                int yAxis = Control.MousePosition.Y;
                if (listViewFilter1.SelectedItems.Count == 1)
                {
                    permissionsToolStripMenuItem1.Enabled = true;
                    contxtMnuStripLstViewer.Show(xAxis, yAxis);
                }
                else
                {
                    // Zero or several selected rows only show this message.
                    MessageBox.Show("Select Single File to Proceed....", "CyviRex Permission Manager - Information ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// The menu item reuses the toolbar button's handler.
        /// </summary>
        private void tsmiNew_Click(object sender, EventArgs e)
        {
            tsbNew_Click(sender, e);
        }

        /// <summary>
        /// With exactly one row selected, its name, created time (column 4) and extension (column
        /// 1) are copied into frmFloatIcon's static members.
        /// </summary>
        private void listViewFilter1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (listViewFilter1.SelectedItems.Count == 1)
            {
                try
                {
                    // FocusedItem can be null or differ from the selection; a failure here falls
                    // back to the first selected row below.
                    frmFloatIcon.LstViewerSItem = listViewFilter1.FocusedItem.Text;
                    frmFloatIcon.lstViewerItmCreateTime = listViewFilter1.FocusedItem.SubItems[4].Text;
                    frmFloatIcon.lstViewerItmExt = listViewFilter1.FocusedItem.SubItems[1].Text;
                }
                catch
                {
                    frmFloatIcon.LstViewerSItem = listViewFilter1.SelectedItems[0].Text;
                    frmFloatIcon.lstViewerItmCreateTime = listViewFilter1.SelectedItems[0].SubItems[4].Text;
                    frmFloatIcon.lstViewerItmExt = listViewFilter1.SelectedItems[0].SubItems[1].Text;
                }
            }
        }


        /// <summary>
        /// The address is handed to the shell, which opens it with the program registered for it.
        /// </summary>
        private void tsmiContactUs_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.docvendor.example");
        }

        /// <summary>
        /// The Delete key runs the same handler as the clear toolbar button, passing on this
        /// event's sender and arguments.
        /// </summary>
        private void listViewFilter1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                tsbClear_Click(sender, e);
            }
        }
    }
}

/*
 * Enforces per-file viewing rules for the entries of a package and writes usage back into it.
 * fileOpen checks an optional start date, a view count and a time budget. It opens .doc, .ppt and
 * .xls files through the Office helpers and starts timer2, and hands any other extension to the
 * shell. timer2_Tick counts viewing time into objFD and closes the Office document when the budget
 * runs out. The Word, Excel and PowerPoint close handlers stop the timer, add secondsOpen to the
 * stored total, call UpdateViews and delete files of that type. objFD, secondsOpen, msgFlg and
 * timer2 are the form state these steps share.
 */
namespace BellaZa
{
    using CustomDlg;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using java.util.zip;
    using ListViewFilter;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Win32;
    using PrintScreen;


    public partial class frmMain : Form
    {
        /// <summary>
        /// Decides whether a file may be opened and opens it. The outer split is on
        /// PropCBACCESSDATE. When it is empty, only the view-count and time rules apply. When it is
        /// set, the date rules come first, then the same count and time rules, and only that branch
        /// calls UpdateViews and assigns objFD. Every refusal shows a message and returns before
        /// any count is incremented. An exception, such as a FormatException from int.Parse on a
        /// non-numeric field, lands in the outer catch and is shown as a message.
        /// </summary>
        private void fileOpen(FilePermCls fileDetails)
        {
            try
            {
                // With no accessible-on date, the explorer.exe reference and the three date
                // differences are not used at all.
                if (fileDetails.PropCBACCESSDATE == string.Empty)
                {
                    // An empty propFilePNViews means there is no view-count limit for this file.
                    if (fileDetails.propFilePNViews == string.Empty)
                    {
                        // When both the hour and minute fields are empty there is no time limit,
                        // so the file opens without starting timer2.
                        if ((fileDetails.PropPtxtviewhours == string.Empty) && (fileDetails.PropPtxtviewminuts == string.Empty))
                        {
                            // The extension is taken from the last dot and upper-cased, so
                            // "Report.doc" and "REPORT.DOC" both give ".DOC", while ".docx" falls
                            // through to Process.Start. A name with no dot makes LastIndexOf
                            // return -1, and Substring then throws, which the outer catch reports.
                            if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                            {
                                this.oPenWrdDoc(fileDetails);
                            }
                            else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                            {
                                this.oPenPPT(fileDetails);
                            }
                            else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                            {
                                this.oPenXlWB(fileDetails);
                            }
                            else
                            {
                                // Other file types go to the shell's default handler; no timer is
                                // started, so no viewing time is counted for them.
                                Process.Start(fileDetails.propFileFPath);
                            }
                        }
                        else
                        {
                            // An empty viewed-seconds value is treated as zero so that int.Parse
                            // below succeeds.
                            if (fileDetails.PropViewedSeconds == string.Empty)
                            {
                                fileDetails.PropViewedSeconds = "00";
                            }
                            // The limit in seconds is hours*3600 + minutes*60. For hours "1",
                            // minutes "30" and viewed "4000", 5400 > 4000 and the file opens. If
                            // only one of the two fields is empty, int.Parse throws into the outer
                            // catch.
                            if (((int.Parse(fileDetails.PropPtxtviewhours) * 60) * 60) + (int.Parse(fileDetails.PropPtxtviewminuts) * 60) > int.Parse(fileDetails.PropViewedSeconds))
                            {
                                if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                {
                                    this.oPenWrdDoc(fileDetails);
                                    // timer2 is started only after the document has been opened,
                                    // and its ticks advance secondsOpen against this same limit.
                                    this.timer2.Enabled = true;
                                    this.timer2.Start();
                                }
                                else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                {
                                    this.oPenPPT(fileDetails);
                                    this.timer2.Enabled = true;
                                    this.timer2.Start();
                                }
                                else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                {
                                    this.oPenXlWB(fileDetails);
                                    this.timer2.Enabled = true;
                                    this.timer2.Start();
                                }
                                else
                                {
                                    Process.Start(fileDetails.propFileFPath);
                                }
                            }
                            else
                            {
                                // Once the stored seconds reach the limit, for example 5400 or
                                // more for 1h30m, the file is refused.
                                MessageBox.Show("Viewable Time Elapsed", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // propFilePMViews holds the number of views used so far; an empty value
                        // counts as zero.
                        if (fileDetails.propFilePMViews == string.Empty)
                        {
                            fileDetails.propFilePMViews = "0";
                        }
                        // Opening is allowed while the used views are below the maximum. With
                        // NViews "3" and MViews "2" the file opens and MViews becomes "3"; on the
                        // next attempt 3 < 3 fails and the open is refused.
                        if (int.Parse(fileDetails.propFilePMViews) < int.Parse(fileDetails.propFilePNViews))
                        {
                            if ((fileDetails.PropPtxtviewhours == string.Empty) && (fileDetails.PropPtxtviewminuts == string.Empty))
                            {
                                if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                {
                                    this.oPenWrdDoc(fileDetails);
                                }
                                else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                {
                                    this.oPenPPT(fileDetails);
                                }
                                else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                {
                                    this.oPenXlWB(fileDetails);
                                }
                                else
                                {
                                    Process.Start(fileDetails.propFileFPath);
                                }
                            }
                            else
                            {
                                if (fileDetails.PropViewedSeconds == string.Empty)
                                {
                                    fileDetails.PropViewedSeconds = "00";
                                }
                                if (((int.Parse(fileDetails.PropPtxtviewhours) * 60) * 60) + (int.Parse(fileDetails.PropPtxtviewminuts) * 60) > int.Parse(fileDetails.PropViewedSeconds))
                                {
                                    if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                    {
                                        this.oPenWrdDoc(fileDetails);
                                        this.timer2.Enabled = true;
                                        this.timer2.Start();
                                    }
                                    else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                    {
                                        this.oPenPPT(fileDetails);
                                        this.timer2.Enabled = true;
                                        this.timer2.Start();
                                    }
                                    else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                    {
                                        this.oPenXlWB(fileDetails);
                                        this.timer2.Enabled = true;
                                        this.timer2.Start();
                                    }
                                    else
                                    {
                                        Process.Start(fileDetails.propFileFPath);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Viewable Time Elapsed", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }

                            }
                            // The count is incremented only after a successful open; the
                            // time-limit refusal above returns before reaching here. In this
                            // branch the new count stays on fileDetails, since UpdateViews is
                            // called only in the access-date branch.
                            fileDetails.propFilePMViews = Convert.ToString((int.Parse(fileDetails.propFilePMViews) + 1));
                        }
                        else
                        {
                            MessageBox.Show("Exceeded Max.No.Of Views", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                else
                {
                    // The last-access time of explorer.exe under the SystemRoot folder is the
                    // reference date for all the date checks below.
                    string path = Environment.GetEnvironmentVariable("SystemRoot") + @"\explorer.exe";
                    FileInfo f = new System.IO.FileInfo(path);

                    // diff1 is the reference minus the last-accessed date, diff2 is the expiry
                    // minus the reference, and diff3 is the reference minus the accessible-on
                    // date. Each must be zero or more for the file to open.
                    System.TimeSpan diff1, diff2, diff3;

                    // With no last-accessed date, today is written in temporarily so
                    // DateTime.Parse has a value. The field is then cleared again, so the empty
                    // test in the permission check still sees it as empty.
                    if (fileDetails.propFileLADate == string.Empty)
                    {
                        fileDetails.propFileLADate = DateTime.Now.Date.ToString("MM/dd/yyyy");
                        diff1 = f.LastAccessTime.Date - DateTime.Parse(fileDetails.propFileLADate).Date;
                        fileDetails.propFileLADate = string.Empty;
                    }
                    else
                    {
                        diff1 = f.LastAccessTime.Date - DateTime.Parse(fileDetails.propFileLADate).Date;
                    }

                    // An empty expiry date is likewise replaced by today only for the subtraction.
                    // Because the reference must equal today to pass the next check, diff2 is then
                    // 0 and does not block.
                    if (fileDetails.propFilePExpDate == string.Empty)
                    {
                        fileDetails.propFilePExpDate = DateTime.Now.Date.ToString("MM/dd/yyyy");
                        diff2 = DateTime.Parse(fileDetails.propFilePExpDate).Date - f.LastAccessTime.Date;
                        fileDetails.propFilePExpDate = string.Empty;
                    }
                    else
                    {
                        diff2 = DateTime.Parse(fileDetails.propFilePExpDate).Date - f.LastAccessTime.Date;
                    }
                    // PropCBACCESSDATE is known to be non-empty in this branch, so it is parsed
                    // directly.
                    diff3 = f.LastAccessTime.Date - DateTime.Parse(fileDetails.PropCBACCESSDATE).Date;

                    // The reference date must be today, compared as MM/dd/yyyy strings; otherwise
                    // the file is refused with the incorrect-date message.
                    if (f.LastAccessTime.Date.ToString("MM/dd/yyyy") == DateTime.Now.Date.ToString("MM/dd/yyyy"))
                    {
                        // Example: accessible-on 03/01, last accessed 03/04, expiry 03/10 and
                        // reference 03/05 give diff3 = 4, diff1 = 1 and diff2 = 5, so the file
                        // opens. A reference of 03/11 gives diff2 = -1 and the days-limit message.
                        // An empty last-accessed date skips all three tests.
                        if ((fileDetails.propFileLADate == string.Empty) || ((diff1.Days >= 0) && (diff3.Days >= 0) && (diff2.Days >= 0)))
                        {
                            if (fileDetails.propFilePNViews == string.Empty)
                            {
                                if ((fileDetails.PropPtxtviewhours == string.Empty) && (fileDetails.PropPtxtviewminuts == string.Empty))
                                {
                                    if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                    {
                                        this.oPenWrdDoc(fileDetails);
                                    }
                                    else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                    {
                                        this.oPenPPT(fileDetails);
                                    }
                                    else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                    {
                                        this.oPenXlWB(fileDetails);
                                    }
                                    else
                                    {
                                        Process.Start(fileDetails.propFileFPath);
                                    }
                                }
                                else
                                {
                                    if (fileDetails.PropViewedSeconds == string.Empty)
                                    {
                                        fileDetails.PropViewedSeconds = "00";
                                    }
                                    if (((int.Parse(fileDetails.PropPtxtviewhours) * 60) * 60) + (int.Parse(fileDetails.PropPtxtviewminuts) * 60) > int.Parse(fileDetails.PropViewedSeconds))
                                    {
                                        if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                        {
                                            this.oPenWrdDoc(fileDetails);
                                            this.timer2.Enabled = true;
                                            this.timer2.Start();
                                        }
                                        else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                        {
                                            this.oPenPPT(fileDetails);
                                            this.timer2.Enabled = true;
                                            this.timer2.Start();
                                        }
                                        else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                        {
                                            this.oPenXlWB(fileDetails);
                                            this.timer2.Enabled = true;
                                            this.timer2.Start();
                                        }
                                        else
                                        {
                                            Process.Start(fileDetails.propFileFPath);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Viewable Time Elapsed", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (fileDetails.propFilePMViews == string.Empty)
                                {
                                    fileDetails.propFilePMViews = "0";
                                }
                                if (int.Parse(fileDetails.propFilePMViews) < int.Parse(fileDetails.propFilePNViews))
                                {
                                    if ((fileDetails.PropPtxtviewhours == string.Empty) && (fileDetails.PropPtxtviewminuts == string.Empty))
                                    {
                                        if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                        {
                                            this.oPenWrdDoc(fileDetails);
                                        }
                                        else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                        {
                                            this.oPenPPT(fileDetails);
                                        }
                                        else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                        {
                                            this.oPenXlWB(fileDetails);
                                        }
                                        else
                                        {
                                            Process.Start(fileDetails.propFileFPath);
                                        }
                                    }
                                    else
                                    {
                                        if (fileDetails.PropViewedSeconds == string.Empty)
                                        {
                                            fileDetails.PropViewedSeconds = "00";
                                        }
                                        // Only this path defaults empty hours to "00". An empty
                                        // minutes value with non-empty hours still throws into the
                                        // outer catch.
                                        if (fileDetails.PropPtxtviewhours == string.Empty)
                                        {
                                            fileDetails.PropPtxtviewhours = "00";
                                        }
                                        if (((int.Parse(fileDetails.PropPtxtviewhours) * 60) * 60) + (int.Parse(fileDetails.PropPtxtviewminuts) * 60) > int.Parse(fileDetails.PropViewedSeconds))
                                        {
                                            if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".DOC")
                                            {
                                                this.oPenWrdDoc(fileDetails);
                                                this.timer2.Enabled = true;
                                                this.timer2.Start();
                                            }
                                            else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".PPT")
                                            {
                                                this.oPenPPT(fileDetails);
                                                this.timer2.Enabled = true;
                                                this.timer2.Start();
                                            }
                                            else if (fileDetails.propFileName.Substring(fileDetails.propFileName.LastIndexOf('.')).ToUpper() == ".XLS")
                                            {
                                                this.oPenXlWB(fileDetails);
                                                this.timer2.Enabled = true;
                                                this.timer2.Start();
                                            }
                                            else
                                            {
                                                Process.Start(fileDetails.propFileFPath);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Viewable Time Elapsed", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            return;
                                        }
                                    }
                                    // As in the branch without an access date, the used-view count
                                    // rises by one only after a successful open.
                                    fileDetails.propFilePMViews = Convert.ToString((int.Parse(fileDetails.propFilePMViews) + 1));
                                }
                                else
                                {
                                    MessageBox.Show("Exceeded Max.No.Of Views", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }
                            }
                            // Today's date becomes the last-accessed date, which later opens
                            // compare through diff1.
                            fileDetails.propFileLADate = DateTime.Now.Date.ToString("MM/dd/yyyy");
                        }
                        else
                        {
                            // Reached when any of the three differences is negative. No view is
                            // counted and the last-accessed date is not updated.
                            MessageBox.Show("Reached Max.No.Of Days To View", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Incorrect System Date", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    // Any failure while writing the package back is swallowed, so objFD is still
                    // assigned below.
                    try
                    {
                        this.UpdateViews(fileDetails);
                    }
                    catch (Exception)
                    {

                    }

                    // objFD is the file record that timer2_Tick and the Office close handlers
                    // update when viewing ends.
                    this.objFD = fileDetails;

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "CyviRex Permission Manager - Message ", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Ending a slideshow runs the same cleanup and time accounting as closing the
        /// presentation.
        /// </summary>
        private void pptApp_SlideShowEnd(Presentation Pres)
        {
            this.pptApp_PresentationClose(Pres);
        }


        /// <summary>
        /// Rewrites the package's settings XML from the form's state and stores it back into the
        /// zip. The XML holds the encrypted open and edit passwords and one Files element per entry
        /// in ht. Each element carries that entry's dates, limits, used views, viewed seconds and
        /// encrypted per-file password. fileDetails itself is not read, so the values written are
        /// those of the objects held in ht.
        /// </summary>
        private void UpdateViews(FilePermCls fileDetails)
        {
            // The first UpdateZipFile call passes no entry filter and no files, and runs before
            // the XML is rebuilt.
            this.CurrentFile = ZipUtils.UpdateZipFile(CurrentFile, null, null);
            // The temporary file name is the form caption cut at its last dot: a caption
            // "Report.fpm" gives ZipAppPath\Report.tmp. A caption with no dot makes Substring
            // throw.
            FileInfo filexml = new FileInfo(this.Text.Substring(0, this.Text.LastIndexOf(".")));

            string saveby = ZipAppPath + @"\" + filexml + ".tmp";

            // A null encoding makes XmlTextWriter write UTF-8, and an existing file at this path
            // is overwritten.
            XmlTextWriter textWritter = new XmlTextWriter(saveby, null);

            textWritter.Formatting = System.Xml.Formatting.Indented;

            try
            {
                textWritter.WriteStartDocument();
                textWritter.WriteStartElement("XMLFPM");
                textWritter.WriteStartElement("OpenPasswd");
                textWritter.WriteElementString("OpenPasswd", Encrypt(Openpasswd));
                textWritter.WriteEndElement();
                textWritter.WriteStartElement("EditPasswd");
                textWritter.WriteElementString("EditPasswd", Encrypt(Editpasswd));
                textWritter.WriteEndElement();
                // FPC is a form field, so after the loop it refers to the last entry written. If a
                // value in ht is not a FilePermCls, the cast throws and the empty catch swallows
                // it; the finally block still ends the document.
                foreach (object eu in ht.Values)
                {
                    FPC = (FilePermCls)eu;
                    textWritter.WriteStartElement("Files");

                    textWritter.WriteElementString("Name", FPC.propFileName);
                    textWritter.WriteElementString("Type", FPC.propFileExt);
                    textWritter.WriteElementString("Size", FPC.propFileSize);
                    textWritter.WriteElementString("Ratio", FPC.propRatio);
                    textWritter.WriteElementString("CreatedDate", FPC.propFileCDate);
                    textWritter.WriteElementString("AccessDate", FPC.propFileADate);
                    textWritter.WriteElementString("ModifiedDate", FPC.propFileMDate);

                    textWritter.WriteElementString("VIEW", Convert.ToString(FPC.propFilePView));
                    textWritter.WriteElementString("Accessible", Convert.ToString(FPC.PropCBACCESS));
                    textWritter.WriteElementString("AccessibleOn", FPC.PropCBACCESSDATE);
                    textWritter.WriteElementString("LastAccessed", FPC.propFileLADate);
                    textWritter.WriteElementString("Expiration", Convert.ToString(FPC.propFilePExp));
                    textWritter.WriteElementString("ExpireDate", FPC.propFilePExpDate);
                    textWritter.WriteElementString("blnNViews", Convert.ToString(FPC.PropSetNViews));
                    textWritter.WriteElementString("NViews", FPC.propFilePNViews);
                    // MViews and ExpiredTime carry the counters that fileOpen and the close
                    // handlers update, so these are the values that persist between sessions.
                    textWritter.WriteElementString("MViews", FPC.propFilePMViews);
                    textWritter.WriteElementString("blnhours", Convert.ToString(FPC.PropCBSetHours));
                    textWritter.WriteElementString("Nhours", FPC.PropPtxtviewhours);
                    textWritter.WriteElementString("Nminutes", FPC.PropPtxtviewminuts);
                    textWritter.WriteElementString("ExpiredTime", FPC.PropViewedSeconds);
                    textWritter.WriteElementString("SAVE", Convert.ToString(FPC.propFilePSave));
                    textWritter.WriteElementString("PRINT", Convert.ToString(FPC.propFilePPrint));
                    textWritter.WriteElementString("Password", Convert.ToString(FPC.propFilePPwd));
                    textWritter.WriteElementString("PasswordText", Encrypt(FPC.propFilePPwdText));
                    textWritter.WriteElementString("FilePath", FPC.propFileFPath);

                    textWritter.WriteEndElement();

                }
                textWritter.WriteEndElement();
            }
            catch { }
            finally
            {
                // WriteEndDocument closes any element left open, so the file is still well-formed
                // when the loop stopped early.
                textWritter.WriteEndDocument();
                textWritter.Flush();
                textWritter.Close();
            }

            string[] xmlfile = { saveby };
            Cursor.Current = Cursors.WaitCursor;
            // The rewritten .tmp file is put into CurrentFile using IsEntryListed, and the result
            // becomes the new CurrentFile. CryptoHelp.EncryptFile then runs on tfname and sfname.
            this.CurrentFile = ZipUtils.UpdateZipFile(CurrentFile, IsEntryListed, xmlfile);
            CryptoHelp.EncryptFile(tfname, sfname, string.Empty);
            Cursor.Current = Cursors.Arrow;

        }


        /// <summary>
        /// Runs when a presentation closes or a slideshow ends. It removes the PntScrn hook and
        /// ends PowerPoint. It then stops timer2, adds this session's seconds to objFD, saves
        /// through UpdateViews and deletes .ppt and .pps files. A null Pres does nothing.
        /// </summary>
        private void pptApp_PresentationClose(Presentation Pres)
        {
            try
            {
                if (Pres != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.PntScrn.RemoveHook(true);
                    this.PntScrn.Dispose();
                    // Only the first POWERPNT process found is killed. With none running, prc[0]
                    // throws, and the outer catch skips the time accounting and file deletion.
                    Process[] prc = Process.GetProcessesByName("POWERPNT");
                    prc[0].Kill();
                    this.timer2.Stop();
                    this.timer2.Enabled = false;
                    // The session's secondsOpen is added to the stored total: a stored "120" and
                    // secondsOpen 30 give "150". An empty total takes secondsOpen as it is.
                    if (this.objFD.PropViewedSeconds == string.Empty)
                    {
                        objFD.PropViewedSeconds = secondsOpen.ToString();
                    }
                    else
                    {
                        objFD.PropViewedSeconds = Convert.ToString(int.Parse(objFD.PropViewedSeconds) + secondsOpen);
                    }
                    this.UpdateViews(objFD);
                    this.PntScrn.RemoveHook(true);
                    this.PntScrn.Dispose();
                    // The folders searched are the subfolders of ZipAppPath's parent. For
                    // ZipAppPath C:\a\b, every subfolder of C:\a, including b, is cleared of .ppt
                    // files.
                    string[] subDirs = Directory.GetDirectories(this.ZipAppPath.Substring(0, this.ZipAppPath.LastIndexOf("\\")));
                    foreach (string s in subDirs)
                    {
                        // Each folder has its own try, so one locked or inaccessible folder does
                        // not stop deletion in the others.
                        try
                        {
                            foreach (FileInfo fi in new DirectoryInfo(s).GetFiles("*.ppt"))
                            {
                                fi.Delete();
                            }
                        }
                        catch { }
                    }

                    // A second pass over the same folders removes .pps files.
                    foreach (string s in subDirs)
                    {
                        try
                        {
                            foreach (FileInfo fi in new DirectoryInfo(s).GetFiles("*.pps"))
                            {
                                fi.Delete();
                            }
                        }
                        catch { }
                    }
                    Cursor.Current = Cursors.Arrow;
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Runs before Excel closes a workbook. The command bars are re-enabled first, since
        /// xlApp_WorkbookOpen turned them off. Excel is then ended and the session's seconds are
        /// saved through UpdateViews before .xls files are deleted.
        /// </summary>
        private void xlApp_WorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook Wb, ref bool Cancel)
        {
            try
            {
                this.xlApp.Application.CommandBars["Worksheet Menu Bar"].Enabled = true;
                this.xlApp.Application.CommandBars["Standard"].Enabled = true;
                this.xlApp.Application.CommandBars["Formatting"].Enabled = true;
                // Three bars are re-enabled by name and one by index, whereas the open handler
                // disables Cell by name.
                this.xlApp.Application.CommandBars[29].Enabled = true;

                if (Wb != null)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    Process[] prc = Process.GetProcessesByName("EXCEL");

                    // Only the first EXCEL process is killed. If none is found, the exception
                    // skips everything below.
                    prc[0].Kill();

                    this.timer2.Stop();
                    this.timer2.Enabled = false;

                    if (objFD.PropViewedSeconds == string.Empty)
                    {
                        objFD.PropViewedSeconds = secondsOpen.ToString();
                    }
                    else
                    {
                        objFD.PropViewedSeconds = Convert.ToString(int.Parse(objFD.PropViewedSeconds) + secondsOpen);
                    }

                    this.UpdateViews(objFD);

                    // Setting Cancel to false lets the close go ahead.
                    Cancel = false;

                    // The PntScrn hook is removed only after the time has been saved.
                    this.PntScrn.RemoveHook(true);
                    this.PntScrn.Dispose();

                    string[] subDirs = Directory.GetDirectories(this.ZipAppPath.Substring(0, this.ZipAppPath.LastIndexOf("\\")));

                    foreach (string s in subDirs)
                    {
                        try
                        {
                            foreach (FileInfo fi in new DirectoryInfo(s).GetFiles("*.xls"))
                            {
                                fi.Delete();
                            }
                        }
                        catch { }
                    }

                    Cursor.Current = Cursors.Arrow;

                }




            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs before Word closes a document. It stops timer2, adds this session's seconds to
        /// objFD and saves through UpdateViews. It then removes the PntScrn hook and deletes .doc
        /// files in the subfolders of ZipAppPath's parent. A null Doc does nothing.
        /// </summary>
        private void Application_DocumentBeforeClose(Document Doc, ref bool Cancel)
        {

            try
            {


                if (Doc != null)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    Process[] prc = Process.GetProcessesByName("WINWORD");
                    // Process.Close only frees this Process object's resources and does not end
                    // Word, unlike the Kill used in the Excel and PowerPoint handlers. With no
                    // WINWORD process found, prc[0] throws and the rest is skipped.
                    prc[0].Close();

                    this.timer2.Stop();
                    this.timer2.Enabled = false;




                    if (objFD.PropViewedSeconds == string.Empty)
                    {
                        objFD.PropViewedSeconds = secondsOpen.ToString();
                    }
                    else
                    {
                        // This is the same accumulation as in the other handlers: a stored "60"
                        // plus secondsOpen 15 gives "75".
                        objFD.PropViewedSeconds = Convert.ToString(int.Parse(objFD.PropViewedSeconds) + secondsOpen);
                    }

                    this.UpdateViews(objFD);

                    Cancel = false;

                    this.PntScrn.RemoveHook(true);
                    this.PntScrn.Dispose();

                    string[] subDirs = Directory.GetDirectories(this.ZipAppPath.Substring(0, this.ZipAppPath.LastIndexOf("\\")));

                    foreach (string s in subDirs)
                    {
                        try
                        {
                            foreach (FileInfo fi in new DirectoryInfo(s).GetFiles("*.doc"))
                            {
                                fi.Delete();
                            }
                        }
                        catch { }
                    }

                    Cursor.Current = Cursors.Arrow;

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When a workbook opens, the main menu bar, the Standard and Formatting toolbars and the
        /// cell context menu are disabled. Errors such as a missing ActiveWorkbook are swallowed.
        /// </summary>
        private void xlApp_WorkbookOpen(Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            try
            {
                this.xlApp.ActiveWorkbook.Application.CommandBars["Worksheet Menu Bar"].Enabled = false;
                this.xlApp.ActiveWorkbook.Application.CommandBars["Standard"].Enabled = false;
                this.xlApp.ActiveWorkbook.Application.CommandBars["Formatting"].Enabled = false;
                this.xlApp.ActiveWorkbook.Application.CommandBars["Cell"].Enabled = false;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Counts viewing time for objFD while it is under its hours and minutes limit, and closes
        /// the open Office document once the limit is reached. Each tick under the limit adds one
        /// to secondsOpen and stores it as PropViewedSeconds, so from then on the comparison
        /// follows secondsOpen. Any exception, including int.Parse on an empty field, is swallowed
        /// and the timer keeps running.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                // Example: a 0-hour, 1-minute limit is 60. A viewed value of "59" still counts one
                // more tick, while "60" takes the close path.
                if (((int.Parse(objFD.PropPtxtviewhours) * 60) * 60) + (int.Parse(objFD.PropPtxtviewminuts) * 60) > int.Parse(objFD.PropViewedSeconds))
                {
                    secondsOpen++;
                    objFD.PropViewedSeconds = secondsOpen.ToString();
                }
                else
                {
                    object missing = System.Reflection.Missing.Value;

                    // msgFlg makes the warning show only once; secondsOpen is reset to 0 at that
                    // point.
                    if (msgFlg == true)
                    {
                        secondsOpen = 0;
                        msgFlg = false;
                        MessageBox.Show("Viewable Time Elapsed,Document Will Close now", "CyviRex Permission Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    // The timer is stopped before closing so that no further tick re-enters this
                    // path.
                    this.timer2.Stop();
                    this.timer2.Enabled = false;

                    // Each of aDoc, aBook and aPpt that is set is closed, then the first process
                    // of that Office application is killed. Missing.Value fills the optional COM
                    // arguments.
                    if (this.aDoc != null)
                    {
                        this.aDoc.Close(ref missing, ref missing, ref missing);
                        Process[] prc = Process.GetProcessesByName("WINWORD");
                        prc[0].Kill();
                    }

                    if (this.aBook != null)
                    {
                        this.aBook.Close(missing, missing, missing);
                        Process[] prc = Process.GetProcessesByName("EXCEL");
                        prc[0].Kill();
                    }

                    if (this.aPpt != null)
                    {
                        this.aPpt.Close();
                        Process[] prc = Process.GetProcessesByName("POWERPNT");
                        prc[0].Kill();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the package's open password from the .tmp XML extracted from CurrentFile and lets
        /// the user set or change it. The new value is kept only in Openpasswd. It reaches the
        /// package when UpdateViews next writes Encrypt(Openpasswd).
        /// </summary>
        private void tSMIPassword_Click(object sender, System.EventArgs e)
        {
            ZipUtils.ExtractXmlFile(CurrentFile, ZipAppPath, null, this.Text.Substring(0, this.Text.LastIndexOf(".")) + ".tmp");
            Openpasswd = Decrypt(ReadOpenPasswdXMLFile(ZipAppPath + @"\" + this.Text.Substring(0, this.Text.LastIndexOf(".")) + ".tmp"));

            // A decrypted value of "NO" is treated as no password set.
            if (Openpasswd == "NO")
            {
                if (MessageBox.Show("Do You Want to Set Password for Package ?", "Set Package Password", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    password p = new password();
                    p.Text = "Set Open Password For Package";
                    // The new password is taken only when the dialog returns OK; choosing Cancel
                    // or No leaves Openpasswd unchanged.
                    if (p.ShowDialog() == DialogResult.OK)
                    {
                        Openpasswd = p.txtnew.Text;
                    }

                }
            }
            else
            {
                if (MessageBox.Show("Do You Want to Change Existing Password for Package ?", "Confirm Password Change", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    password p = new password();
                    p.lblext.Visible = true;
                    p.txtpassext.Visible = true;
                    // ShowDialog's result is not checked here, so the existing-password comparison
                    // runs however the dialog was closed. The new value is accepted only when the
                    // typed existing password matches exactly.
                    p.ShowDialog();
                    if (Openpasswd == p.txtpassext.Text)
                    {
                        Openpasswd = p.txtnew.Text;
                    }
                    else
                    {
                        MessageBox.Show("Existing Password Doesnot Match", "Confirm Password Change", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                }

            }
        }

        /// <summary>
        /// Deletes the package file for the selected tree node when Delete is pressed, after
        /// confirmation. Nodes without a parent are ignored, so top-level nodes cannot be removed
        /// this way.
        /// </summary>
        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Parent != null)
                {
                    string fName;

                    // The extension is stripped only when the last dot is past position 0, so a
                    // name like ".hidden" is kept whole.
                    if (this.treeView1.SelectedNode.Text.LastIndexOf(".") > 0)
                    {
                        fName = this.treeView1.SelectedNode.Text.Substring(0, this.treeView1.SelectedNode.Text.LastIndexOf("."));
                    }
                    else
                    {
                        fName = this.treeView1.SelectedNode.Text;
                    }

                    if (MessageBox.Show("Are you sure you want to remove " + fName + ".fpm ?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The path is built from the user's Documents folder, the node's FullPath
                        // up to its last backslash, and fName with .fpm. A node "Report.xls" under
                        // "Packages" gives Documents\Packages\Report.fpm. File.Delete does not
                        // throw when the file is absent.
                        File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + this.treeView1.SelectedNode.FullPath.Substring(0, this.treeView1.SelectedNode.FullPath.LastIndexOf(@"\")) + @"\" + fName + ".fpm");
                        // TreeViewLoad and DeleteRefresh run only after a confirmed delete.
                        this.TreeViewLoad();
                        this.DeleteRefresh();
                    }
                    else
                    {
                        // Declining the delete returns focus to the form.
                        this.Focus();
                    }
                }
                else
                {

                }

            }
        }
    }
}

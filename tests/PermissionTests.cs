/*
 * Checks the rules a packaged document carries when it is opened: setting them through the
 * permissions dialog, a limit on views, expiry and a system-date check, a password prompt, a
 * viewing-time limit enforced by a timer, and counting a view when a viewer window closes. Package
 * builds and saves a one-file package whose record the rules have already changed, then selects
 * its row. Open double-clicks the list, and Window looks for the viewer by its title. Tests that
 * reopen the saved package show that counts and times recorded while viewing are written back into
 * it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BellaZa;
using Xunit;

namespace Tests
{
    public class PermissionTests
    {
        /// <summary>
        /// Looks for an open form whose title ends with " - " and the process name, so a null
        /// result means no viewer window of that kind is open.
        /// </summary>
        private static Form Window(string host)
        {
            foreach (Form f in Application.OpenForms)
                if (f.Text.EndsWith(" - " + host))
                    return f;
            return null;
        }

        /// <summary>A saved package of one file, whose record the rules change before it is saved.</summary>
        private static FilePermCls Package(MainWindow w, string file, Action<FilePermCls> rules)
        {
            // The package is named after the file without its extension, so "once.doc" is saved as
            // package "once".
            w.NewPackage(Path.GetFileNameWithoutExtension(file));
            w.Add(w.NewFile(file, 10));
            FilePermCls record = (FilePermCls)MainWindow.Records[file];
            rules(record);
            w.Get<ToolStripButton>("tsbSave").PerformClick();
            w.Select(0);
            return record;
        }

        private static void Open(MainWindow w)
        {
            // Calls the list's double-click handler directly, which opens the selected row.
            w.Call("listViewFilter1_DoubleClick", w.List, EventArgs.Empty);
        }

        /// <summary>
        /// Sets five rules in the dialog and reads the seven rule columns, subitems 5 to 11. Then a
        /// second pass through the other menu item turns off access, which must blank both date
        /// columns and clear the expiry date on the record.
        /// </summary>
        [Fact]
        public void PermissionsDialogSetsTheRecordAndTheRuleColumns()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("rules");
                w.Add(w.NewFile("r.doc", 10));
                w.Select(0);
                DateTime today = DateTime.Today;
                w.Click("OK", f =>
                {
                    frmPermissions p = (frmPermissions)f;
                    p.chkPrint.Checked = false;
                    // The chained assignment ticks all five checkboxes at once.
                    p.CBACCESS.Checked = p.chkExpiry.Checked = p.CBSetNViews.Checked = p.CBSetHours.Checked = p.chkPassword.Checked = true;
                    p.dtpAccess.Value = today;
                    p.dtpExpiry.Value = today.AddDays(5);
                    p.txtNViews.Text = "1";
                    p.Ptxtviewhours.Text = "0";
                    p.Ptxtviewminuts.Text = "1";
                    p.txtPassword.Text = "pw";
                });
                w.Get<ToolStripButton>("tsbPermissions").PerformClick();
                string[] columns = new string[7];
                for (int i = 0; i < 7; i++)
                    columns[i] = w.List.Items[0].SubItems[5 + i].Text;
                // Dates are written as MM/dd/yyyy, and 0 hours with 1 minute is shown as "0:1".
                Assert.Equal(new[] { "VIEW,SAVE", "PRINT", today.ToString("MM/dd/yyyy"), today.AddDays(5).ToString("MM/dd/yyyy"), "1", "0:1", "YES" }, columns);
                FilePermCls record = (FilePermCls)MainWindow.Records["r.doc"];
                Assert.False(record.propFilePPrint);
                Assert.Equal("pw", record.propFilePPwdText);
                Assert.Equal("1", record.PropPtxtviewminuts);

                w.Click("OK", f => ((frmPermissions)f).CBACCESS.Checked = false);
                w.Get<ToolStripMenuItem>("permissionsToolStripMenuItem1").PerformClick();
                Assert.Equal("-", w.List.Items[0].SubItems[7].Text);
                Assert.Equal("-", w.List.Items[0].SubItems[8].Text);
                Assert.Equal(string.Empty, record.propFilePExpDate);
            }
        }

        /// <summary>
        /// With one view allowed, the first open starts a single WINWORD process and records one
        /// view, and closing its window ends that process. The second open is refused. Reopening
        /// the saved package is refused as well, which shows the count was saved.
        /// </summary>
        [Fact]
        public void AFileWithOneViewOpensOnceAndIsThenRefused()
        {
            string package;
            using (MainWindow w = new MainWindow())
            {
                FilePermCls record = Package(w, "once.doc", r =>
                {
                    r.PropSetNViews = true;
                    r.propFilePNViews = "1";
                });
                package = w.Get<string>("sfname");
                Open(w);
                Assert.NotNull(Window("WINWORD"));
                Assert.Single(Process.GetProcessesByName("WINWORD"));
                Assert.Equal("1", record.propFilePMViews);
                Window("WINWORD").Close();
                Assert.Empty(Process.GetProcessesByName("WINWORD"));
                Open(w);
                Assert.Equal(new[] { "Exceeded Max.No.Of Views" }, w.Messages);
                Assert.Null(Window("WINWORD"));
            }
            using (MainWindow w = new MainWindow(package))
            {
                w.Select(0);
                Open(w);
                Assert.Equal(new[] { "Exceeded Max.No.Of Views" }, w.Messages);
            }
        }

        /// <summary>
        /// The expiry date is yesterday, so the first open is refused for expiry. Setting the last
        /// access time of explorer.exe under SystemRoot to two days ago, earlier than the recorded
        /// last access date of yesterday, makes the second open fail on the system date.
        /// </summary>
        [Fact]
        public void AnExpiredFileOrAWrongSystemDateIsRefused()
        {
            using (MainWindow w = new MainWindow())
            {
                string yesterday = DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy");
                Package(w, "old.doc", r =>
                {
                    r.PropCBACCESS = r.propFilePExp = true;
                    r.PropCBACCESSDATE = r.propFilePExpDate = yesterday;
                    r.propFileLADate = yesterday;
                });
                Open(w);
                File.SetLastAccessTime(Environment.GetEnvironmentVariable("SystemRoot") + "/explorer.exe", DateTime.Now.AddDays(-2));
                Open(w);
                Assert.Equal(new[] { "Reached Max.No.Of Days To View", "Incorrect System Date" }, w.Messages);
                Assert.Null(Window("WINWORD"));
            }
        }

        /// <summary>
        /// A file with no extension and no rules must give exactly one message and open no viewer.
        /// </summary>
        [Fact]
        public void AFileThatCannotBeOpenedSaysWhy()
        {
            using (MainWindow w = new MainWindow())
            {
                Package(w, "notes", r => { });
                Open(w);
                Assert.Single(w.Messages);
                Assert.Null(Window("WINWORD"));
            }
        }

        /// <summary>
        /// The wrong password "bad" shows one message and opens nothing. The right one, "pw", opens
        /// the viewer window.
        /// </summary>
        [Fact]
        public void APasswordProtectedFileRefusesAWrongPassword()
        {
            using (MainWindow w = new MainWindow())
            {
                Package(w, "secret.doc", r =>
                {
                    r.propFilePPwd = true;
                    r.propFilePPwdText = "pw";
                });
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtPassword").Text = "bad");
                Open(w);
                Assert.Equal(new[] { "Sorry Enter correct password" }, w.Messages);
                Assert.Null(Window("WINWORD"));
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtPassword").Text = "pw");
                Open(w);
                Assert.NotNull(Window("WINWORD"));
            }
        }

        /// <summary>
        /// 0 hours and 1 minute allow 60 seconds of viewing. With the timer ticking every 5 ms
        /// those seconds pass at once, the window is closed with a message and the process ends.
        /// Reopening shows 60 seconds recorded and refuses a further view.
        /// </summary>
        [Fact]
        public void TheTimerClosesADocumentWhenItsTimeIsUpAndTheTimeIsRecorded()
        {
            string package;
            using (MainWindow w = new MainWindow())
            {
                Package(w, "timed.doc", r =>
                {
                    r.PropCBSetHours = true;
                    r.PropPtxtviewhours = "0";
                    r.PropPtxtviewminuts = "1";
                });
                package = w.Get<string>("sfname");
                // sixty timer seconds pass quickly
                w.Get<Timer>("timer2").Interval = 5;
                Open(w);
                Assert.NotNull(Window("WINWORD"));
                w.Wait(() => Window("WINWORD") == null);
                Assert.Null(Window("WINWORD"));
                Assert.Equal(new[] { "Viewable Time Elapsed,Document Will Close now" }, w.Messages);
                Assert.Empty(Process.GetProcessesByName("WINWORD"));
            }
            using (MainWindow w = new MainWindow(package))
            {
                Assert.Equal("60", ((FilePermCls)MainWindow.Records["timed.doc"]).PropViewedSeconds);
                w.Select(0);
                Open(w);
                Assert.Equal(new[] { "Viewable Time Elapsed" }, w.Messages);
            }
        }

        /// <summary>
        /// Each entry is a file name and, after "|", the process expected to show it. Closing that
        /// process's window must end the process and record one view, which the reopened package
        /// shows.
        /// </summary>
        [Fact]
        public void ClosingAnExcelOrPowerPointWindowRecordsTheView()
        {
            foreach (string file in new[] { "sheet.xls|EXCEL", "slides.ppt|POWERPNT" })
            {
                string[] parts = file.Split('|');
                string package;
                using (MainWindow w = new MainWindow())
                {
                    Package(w, parts[0], r =>
                    {
                        r.PropSetNViews = true;
                        r.propFilePNViews = "5";
                    });
                    package = w.Get<string>("sfname");
                    Open(w);
                    Assert.Single(Process.GetProcessesByName(parts[1]));
                    Window(parts[1]).Close();
                    Assert.Null(Window(parts[1]));
                    Assert.Empty(Process.GetProcessesByName(parts[1]));
                }
                using (MainWindow w = new MainWindow(package))
                    Assert.Equal("1", ((FilePermCls)MainWindow.Records[parts[0]]).propFilePMViews);
            }
        }
    }
}

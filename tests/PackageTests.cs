/*
 * Drives the main window through the life of a package: creating one through its name and password
 * dialogs, saving and reopening it, refusing a wrong open password, changing that password,
 * deleting it from the tree and dropping a loose file onto an opened one. Each step first arranges
 * how the coming dialogs and message boxes are answered, then fires a menu item, a toolbar button
 * or a handler by name, and then checks the title, the list rows, the recorded messages and
 * private fields read through Get. Several tests save with one window and read back with a fresh
 * one, so the package file on disk is the only thing carried between them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BellaZa;
using Xunit;

namespace Tests
{
    public class PackageTests
    {
        /// <summary>
        /// Flattens each list item into its subitem texts, each followed by "|", so a row with
        /// subitems "a" and "txt" becomes "a|txt|". The rows are then joined with new lines, which
        /// lets a list captured before saving be compared with the list after reopening.
        /// </summary>
        private static string Rows(ListView list)
        {
            string[] rows = new string[list.Items.Count];
            for (int i = 0; i < rows.Length; i++)
                foreach (ListViewItem.ListViewSubItem sub in list.Items[i].SubItems)
                    rows[i] += sub.Text + "|";
            // Sorting makes the comparison ignore the order in which a reopened package lists its
            // files.
            Array.Sort(rows);
            return string.Join(Environment.NewLine, rows);
        }

        /// <summary>
        /// The answers are arranged in the order the dialogs will appear. The first new-package
        /// dialog is cancelled. The accepted one turns on the password but leaves it empty, which
        /// raises the first message. The second fills only the first password box, which raises the
        /// mismatch message. The third pass re-enters the password and succeeds.
        /// </summary>
        [Fact]
        public void NewRefusesAMissingOrMismatchedPasswordAndBringsTheDialogBack()
        {
            using (MainWindow w = new MainWindow())
            {
                // A cancelled new-package dialog must leave the untitled window title unchanged.
                w.Click("Cancel");
                w.Call("tsbNew_Click", w, EventArgs.Empty);
                Assert.Equal("CyviRex Permission Manager", w.Form.Text);

                w.Click("OK", f =>
                {
                    MainWindow.Control<TextBox>(f, "txtName").Text = "new";
                    MainWindow.Control<CheckBox>(f, "chboxAddDialog").Checked = false;
                    MainWindow.Control<CheckBox>(f, "chboxpassDialog").Checked = true;
                });
                w.Answer(f => f.DialogResult = DialogResult.OK);
                // The re-entry box stays empty here, so the dialog reports a mismatch and comes
                // back.
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtEnterOpenPasswd").Text = "a");
                w.Answer(f => f.DialogResult = DialogResult.OK);
                // Captures what the returned dialog still holds in its first password box, which
                // shows that a password typed before a mismatch is kept.
                string kept = null;
                w.Click("OK", f =>
                {
                    kept = MainWindow.Control<TextBox>(f, "txtEnterOpenPasswd").Text;
                    MainWindow.Control<TextBox>(f, "txtReEnterOpenPasswd").Text = "a";
                });
                // This run goes through the menu item rather than calling the handler by name.
                w.Get<ToolStripMenuItem>("tsmiNew").PerformClick();
                Assert.Equal(new[] { "Please Enter Open Password to continue....", "The open password you typed did not matched.Please type again" }, w.Messages);
                Assert.Equal("a", kept);
                // On success the title carries the name with ".fpm", the open password is stored,
                // the password menu item is ticked and adding files is enabled.
                Assert.Equal("new.fpm - CyviRex Permission Manager", w.Form.Text);
                Assert.Equal("a", w.Get<string>("Openpasswd"));
                Assert.True(w.Get<ToolStripMenuItem>("tSMIPassword").Checked);
                Assert.True(w.Get<ToolStripButton>("tsbAdd").Enabled);

                // a refused, then cancelled dialog keeps the package shown
                w.Add(w.NewFile("kept.txt", 1));
                // The passwords "x" and "y" differ, so the dialog is refused, and the Cancel that
                // follows must leave the current package, its one file and its password "a"
                // untouched.
                w.Click("OK", f =>
                {
                    MainWindow.Control<CheckBox>(f, "chboxpassDialog").Checked = true;
                    MainWindow.Control<TextBox>(f, "txtEnterOpenPasswd").Text = "x";
                    MainWindow.Control<TextBox>(f, "txtReEnterOpenPasswd").Text = "y";
                });
                w.Answer(f => f.DialogResult = DialogResult.OK);
                w.Click("Cancel");
                w.Call("tsbNew_Click", w, EventArgs.Empty);
                Assert.Single(w.List.Items);
                Assert.True(MainWindow.Records.ContainsKey("kept.txt"));
                Assert.Equal("a", w.Get<string>("Openpasswd"));

                // a failure while the new package takes its files is told
                string gone = w.NewFile("gone.txt", 1);
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtName").Text = "next");
                Action<Form> choose = MainWindow.Choose(gone);
                w.Answer(f =>
                {
                    choose(f);
                    File.Delete(gone);
                });
                w.Call("tsbNew_Click", w, EventArgs.Empty);
                Assert.Contains("gone.txt", w.Messages[w.Messages.Count - 1]);
            }
        }

        /// <summary>
        /// Saves a 100-byte and a 2048-byte file, adds rules to the second, saves again and reads
        /// the package back twice: once by path through the constructor and once by opening it from
        /// the tree.
        /// </summary>
        [Fact]
        public void SaveThenOpenRoundTripsTheFilesAndTheirRules()
        {
            string package, rows;
            using (MainWindow w = new MainWindow())
            {
                package = w.SavePackage("round", w.NewFile("a.txt", 100), w.NewFile("b.doc", 2048));
                Assert.Contains("round.fpm", StartTests.NodeTexts(w.Get<TreeView>("treeView1").Nodes[0]));
                // The first byte of the saved package must differ from 'P'.
                Assert.NotEqual((byte)'P', File.ReadAllBytes(package)[0]);
                FilePermCls b = (FilePermCls)MainWindow.Records["b.doc"];
                b.PropSetNViews = true;
                b.propFilePNViews = "3";
                b.propFilePPwd = true;
                b.propFilePPwdText = "pw";
                // Refreshes the list row of b.doc so the rows captured afterwards already show the
                // new rules.
                w.Call("SetRuleColumns", w.List.Items[1], b);
                w.Get<ToolStripMenuItem>("tsmiSave").PerformClick();
                rows = Rows(w.List);
            }
            using (MainWindow w = new MainWindow(package))
            {
                Assert.Equal("round.fpm - CyviRex Permission Manager", w.Form.Text);
                Assert.Equal(rows, Rows(w.List));
                // The rule columns run start date, expiry, views, time and password, so a file
                // with only three views and a password reads "-", "-", "3", "-", "YES".
                Assert.Contains("|-|-|3|-|YES|", rows);
                FilePermCls b = (FilePermCls)MainWindow.Records["b.doc"];
                Assert.Equal("pw", b.propFilePPwdText);
                Assert.Equal("3", b.propFilePNViews);
            }
            using (MainWindow w = new MainWindow())
            {
                w.OpenFromTree("round.fpm");
                Assert.Equal(2, w.List.Items.Count);
                // Opening from the tree must set the flag and the path of the opened package, and
                // that path lies under the "Protected Documents" folder.
                Assert.True(w.Get<bool>("blnPackageClick"));
                Assert.EndsWith("Protected Documents\\round.fpm", w.Get<string>("openfile"));
            }
        }

        /// <summary>
        /// The first window saves a package locked with "secret". A fresh window then answers the
        /// password prompt wrongly and must show nothing, and answering it correctly afterwards
        /// opens the one file.
        /// </summary>
        [Fact]
        public void AWrongOpenPasswordOpensNothing()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("locked", "secret");
                w.Add(w.NewFile("a.txt", 10));
                w.Get<ToolStripButton>("tsbSave").PerformClick();
            }
            using (MainWindow w = new MainWindow())
            {
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtPassword").Text = "wrong");
                w.OpenFromTree("locked.fpm");
                Assert.Equal(new[] { "Sorry Enter correct password" }, w.Messages);
                Assert.Empty(w.List.Items);
                Assert.Equal("CyviRex Permission Manager", w.Form.Text);
                w.Click("OK", f => MainWindow.Control<TextBox>(f, "txtPassword").Text = "secret");
                w.OpenFromTree("locked.fpm");
                Assert.Single(w.List.Items);
            }
        }

        /// <summary>
        /// Every password change first answers a Yes confirmation. The first change sets "p1" with
        /// no existing password. A change giving "bad" as the existing password is refused and
        /// keeps "p1". Giving "p1" lets the change to "p2" through.
        /// </summary>
        [Fact]
        public void PackagePasswordIsSetThenChangedOnlyAfterTheExistingOne()
        {
            using (MainWindow w = new MainWindow())
            {
                string package = w.SavePackage("pass", w.NewFile("a.txt", 10));
                ToolStripMenuItem item = w.Get<ToolStripMenuItem>("tSMIPassword");
                w.Reply(DialogResult.Yes);
                w.Click("OK", f => ((password)f).txtnew.Text = "p1");
                item.PerformClick();
                w.Get<ToolStripButton>("tsbSave").PerformClick();

                w.Reply(DialogResult.Yes);
                w.Click("OK", f =>
                {
                    ((password)f).txtpassext.Text = "bad";
                    ((password)f).txtnew.Text = "p2";
                });
                item.PerformClick();
                Assert.Equal("Existing Password Doesnot Match", w.Messages[w.Messages.Count - 1]);
                Assert.Equal("p1", w.Get<string>("Openpasswd"));

                w.Reply(DialogResult.Yes);
                w.Click("OK", f =>
                {
                    ((password)f).txtpassext.Text = "p1";
                    ((password)f).txtnew.Text = "p2";
                });
                item.PerformClick();
                Assert.Equal("p2", w.Get<string>("Openpasswd"));
            }
        }

        /// <summary>
        /// The package is still shown when it is deleted, so removing it must also empty the list
        /// and reset the title. Answering No keeps the file, and the same question is asked both
        /// times.
        /// </summary>
        [Fact]
        public void DeleteFromTheTreeRemovesThePackageAndTheWindowStopsShowingIt()
        {
            using (MainWindow w = new MainWindow())
            {
                string package = w.SavePackage("gone", w.NewFile("a.txt", 10));
                TreeView tree = w.Get<TreeView>("treeView1");
                tree.SelectedNode = w.Node("gone.fpm");
                w.Reply(DialogResult.No);
                w.Call("treeView1_KeyUp", tree, new KeyEventArgs(Keys.Delete));
                Assert.True(File.Exists(package));
                w.Reply(DialogResult.Yes);
                w.Call("treeView1_KeyUp", tree, new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { "Are you sure you want to remove gone.fpm ?", "Are you sure you want to remove gone.fpm ?" }, w.Messages);
                Assert.False(File.Exists(package));
                Assert.DoesNotContain("gone.fpm", StartTests.NodeTexts(tree.Nodes[0]));
                Assert.Empty(w.List.Items);
                Assert.Equal("CyviRex Permission Manager", w.Form.Text);
            }
        }

        /// <summary>
        /// Dropping onto a package opened by path must ask to close it first. The Yes answer leaves
        /// only the dropped file, listed without its extension and with one subitem for each of the
        /// 12 columns.
        /// </summary>
        [Fact]
        public void DragOntoAnOpenedPackageFirstClosesIt()
        {
            string package;
            using (MainWindow w = new MainWindow())
                package = w.SavePackage("opened", w.NewFile("a.txt", 10));
            // The loose file is written into the packages folder so the drop can find it, and it
            // is deleted after the window is disposed.
            File.WriteAllBytes(MainWindow.Packages + "/loose.txt", new byte[5]);
            using (MainWindow w = new MainWindow(package))
            {
                w.Reply(DialogResult.Yes);
                w.Drop("loose.txt");
                Assert.Equal("loose", w.List.Items[0].Text);
                Assert.Single(w.List.Items);
                Assert.Equal(12, w.List.Items[0].SubItems.Count);
                Assert.Equal("CyviRex Permission Manager", w.Form.Text);
                Assert.False(frmMain.blnopen);
            }
            File.Delete(MainWindow.Packages + "/loose.txt");
        }
    }
}

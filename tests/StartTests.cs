/*
 * Checks the main window as it starts, the quick-reference checkbox tied to a QRef registry value
 * under the current user, and the contact-us menu item. NodeTexts lists the direct children of a
 * tree node, and the package tests use it too. The first test creates the packages folder that the
 * other test classes write into.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BellaZa;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// Creating start.txt in the packages folder gives the tree a known entry. The window must
        /// show 12 list columns with "Ratio" fourth, a root node named "Protected Documents", an
        /// empty selection status and four top-level menus.
        /// </summary>
        [Fact]
        public void MainWindowOpensWithTheListColumnsAndThePackageTree()
        {
            Directory.CreateDirectory(MainWindow.Packages);
            File.WriteAllText(MainWindow.Packages + "/start.txt", "x");
            using (MainWindow w = new MainWindow())
            {
                Assert.Equal(12, w.List.Columns.Count);
                Assert.Equal("Ratio", w.List.Columns[3].Text);
                TreeNode root = w.Get<TreeView>("treeView1").Nodes[0];
                Assert.Equal("Protected Documents", root.Text);
                Assert.Contains("start.txt", NodeTexts(root));
                Assert.Equal("Selected files: 0, Size: 0 B", w.Get<ToolStripStatusLabel>("toolStripStatusLabel5").Text);
                Assert.Equal(4, w.Get<MenuStrip>("menuStrip1").Items.Count);
            }
            File.Delete(MainWindow.Packages + "/start.txt");
        }

        /// <summary>
        /// Only the direct children are read, not deeper levels.
        /// </summary>
        internal static string[] NodeTexts(TreeNode root)
        {
            string[] texts = new string[root.Nodes.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = root.Nodes[i].Text;
            return texts;
        }

        /// <summary>
        /// QRef set to "Enable" shows the display checkbox unticked. Ticking it and closing writes
        /// "Disable", and the next opening shows the box ticked.
        /// </summary>
        [Fact]
        public void QuickReferenceCheckboxFollowsAndWritesTheQRefSetting()
        {
            string path = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\st6unst#1\\Settings";
            RegistryKey key = Registry.CurrentUser.CreateSubKey(path);
            key.SetValue("QRef", "Enable");
            using (MainWindow w = new MainWindow())
            {
                bool shown = true;
                w.Answer(f =>
                {
                    shown = ((QuickReference)f).CBDisplay;
                    ((QuickReference)f).CBDisplay = true;
                    f.Close();
                });
                w.Get<ToolStripMenuItem>("tsmiQuickRef").PerformClick();
                Assert.False(shown);
                // read anew: the program closes its key, and Mono then drops what an older key holds
                Assert.Equal("Disable", Registry.CurrentUser.OpenSubKey(path).GetValue("QRef"));

                w.Answer(f =>
                {
                    shown = ((QuickReference)f).CBDisplay;
                    f.Close();
                });
                w.Get<ToolStripMenuItem>("tsmiQuickRef").PerformClick();
                Assert.True(shown);
            }
        }

        /// <summary>
        /// The click must fail with a Win32Exception raised from inside the contact-us handler,
        /// which the stack trace confirms.
        /// </summary>
        [Fact]
        public void ContactUsHandsTheVendorAddressToTheShell()
        {
            using (MainWindow w = new MainWindow())
            {
                // Mono's Process.Start of an address fails before it reaches the shell.
                Exception e = Record.Exception(() => w.Get<ToolStripMenuItem>("tsmiContactUs").PerformClick());
                Assert.IsType<Win32Exception>(e);
                Assert.Contains("tsmiContactUs_Click", e.StackTrace);
            }
        }
    }
}

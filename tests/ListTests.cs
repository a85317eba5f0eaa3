/*
 * Tests of the main window's file list, each run through a fresh MainWindow harness. A test
 * creates a new package, puts files in through the scripted Add file dialog or by a drop from the
 * package tree, and reads back the rows, MainWindow.Records, toolbar state and status labels.
 * Answers are queued in the order the program opens its dialogs, so a file dialog's answer comes
 * before the Yes or No for replacing a listed file. Sizes are expected in B, KB or MB with at most
 * two decimals, where 1 KB is 1024 bytes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BellaZa;
using Xunit;

namespace Tests
{
    public class ListTests
    {
        /// <summary>
        /// Gathers the texts of all subitems, including the name column at index 0, so a row can be
        /// compared as one array; a full row is expected to have 12 columns.
        /// </summary>
        private static string[] Row(ListViewItem item)
        {
            string[] texts = new string[item.SubItems.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = item.SubItems[i].Text;
            return texts;
        }

        [Fact]
        public void AddListsEachFileWithItsRecordAndTheTotal()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("add");
                string a = w.NewFile("a.txt", 100);
                w.Add(a, w.NewFile("b.doc", 2048));
                Assert.Equal(2, w.List.Items.Count);
                string[] row = Row(w.List.Items[0]);
                Assert.Equal(12, row.Length);
                // The name column holds the name without its extension, and the extension has its
                // own column with the dot; the fourth column is expected to read 0% for a new
                // file.
                Assert.Equal(new[] { "a", ".txt", "100 B", "0%" }, new[] { row[0], row[1], row[2], row[3] });
                Assert.Equal(File.GetCreationTime(a).ToString(), row[4]);
                // Covers columns 5 to 11, seven from index 5: the default permissions are view,
                // save and print, the next five columns read as a dash, and the last reads NO.
                Assert.Equal(new[] { "VIEW,SAVE,PRINT", "-", "-", "-", "-", "-", "NO" }, new ArraySegment<string>(row, 5, 7));
                // Records is keyed by file name with extension, not by path, and the record keeps
                // the full path the file was added from.
                FilePermCls record = (FilePermCls)MainWindow.Records["a.txt"];
                Assert.Equal(a, record.propFileFPath);
                Assert.True(record.propFilePSave && record.propFilePPrint);
                Assert.Equal(2, w.Get<ImageList>("FPMImageList").Images.Count);
                // 100 + 2048 = 2148 bytes, and 2148 / 1024 = 2.0977, shown as 2.1 KB.
                Assert.Equal("Total Files: 2, Total Size: 2.1 KB", w.Get<ToolStripLabel>("toolStripLabel4").Text);
                Assert.True(w.Get<ToolStripButton>("tsbPermissions").Enabled);
            }
        }

        [Fact]
        public void AddOfAListedFileIsRefusedOrReplaced()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("again");
                string a = w.NewFile("a.txt", 100);
                w.Add(a);
                object first = MainWindow.Records["a.txt"];
                File.WriteAllBytes(a, new byte[3000]);
                // The file dialog's answer is queued first and the No second, because the choice
                // of file comes before the question about replacing; the file grew on disk, so a
                // refused replace must still show 100 B.
                w.ChooseFiles(a);
                w.Click("No");
                w.Call("tsbAdd_Click", w, EventArgs.Empty);
                Assert.Same(first, MainWindow.Records["a.txt"]);
                Assert.Equal("100 B", w.List.Items[0].SubItems[2].Text);
                w.ChooseFiles(a);
                w.Click("Yes");
                w.Call("tsbAdd_Click", w, EventArgs.Empty);
                Assert.Single(w.List.Items);
                Assert.NotSame(first, MainWindow.Records["a.txt"]);
                // After the replace, one row remains with a new record, and 3000 / 1024 = 2.93 KB.
                Assert.Equal("2.93 KB", w.List.Items[0].SubItems[2].Text);
            }
        }

        [Fact]
        public void DragFromTheTreeAddsTheFileRefusesAPackageAndAsksBeforeReplacing()
        {
            // The tree lists the packages folder under the Personal folder, so the files to drop
            // are made there rather than in the harness's Dir, and they are deleted at the end.
            Directory.CreateDirectory(MainWindow.Packages);
            File.WriteAllBytes(MainWindow.Packages + "/drag.txt", new byte[10]);
            File.WriteAllBytes(MainWindow.Packages + "/other.fpm", new byte[10]);
            File.WriteAllBytes(MainWindow.Packages + "/noext", new byte[3]);
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("drag");
                w.Drop("drag.txt");
                Assert.Equal(new[] { "drag", ".txt", "10 B", "0%" }, new ArraySegment<string>(Row(w.List.Items[0]), 0, 4));
                Assert.Equal(12, w.List.Items[0].SubItems.Count);
                Assert.True(MainWindow.Records.ContainsKey("drag.txt"));
                Assert.Equal("Total Files: 1, Total Size: 10 B", w.Get<ToolStripLabel>("toolStripLabel4").Text);

                w.Drop("other.fpm");
                Assert.Equal("Sorry! you can not add FPM file.", w.Messages[0]);
                Assert.Single(w.List.Items);

                object first = MainWindow.Records["drag.txt"];
                w.Click("No");
                w.Drop("drag.txt");
                Assert.Same(first, MainWindow.Records["drag.txt"]);
                // After drag.doc is added, a Yes replace of drag.txt puts drag.doc first, so the
                // replaced row is taken out and added again at the end. Name and extension are
                // joined because both names read drag.
                w.Add(w.NewFile("drag.doc", 4));
                w.Click("Yes");
                w.Drop("drag.txt");
                Assert.Equal(new[] { "drag.doc", "drag.txt" }, new[] { w.List.Items[0].Text + w.List.Items[0].SubItems[1].Text, w.List.Items[1].Text + w.List.Items[1].SubItems[1].Text });
                Assert.NotSame(first, MainWindow.Records["drag.txt"]);
                Assert.Equal(12, w.List.Items[1].SubItems.Count);

                // a name without an extension, while a listed file is gone from its folder
                string moved = w.NewFile("moved.txt", 7);
                w.Add(moved);
                // moved.txt stays listed after its file is deleted. The expected 17 B is 10 + 4 +
                // 3 for drag.txt, drag.doc and noext, so the missing file still counts as a file
                // but adds no size.
                File.Delete(moved);
                w.Drop("noext");
                Assert.Equal(new[] { "noext", "" }, new ArraySegment<string>(Row(w.List.Items[3]), 0, 2));
                Assert.Equal("Total Files: 4, Total Size: 17 B", w.Get<ToolStripLabel>("toolStripLabel4").Text);
            }
            File.Delete(MainWindow.Packages + "/drag.txt");
            File.Delete(MainWindow.Packages + "/other.fpm");
            File.Delete(MainWindow.Packages + "/noext");
        }

        [Fact]
        public void RemoveTakesTheSelectedRowsAndTheirRecords()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("remove");
                w.Add(w.NewFile("a.txt", 100), w.NewFile("b.txt", 200), w.NewFile("c.txt", 300));
                // Rows 0 and 2 are selected and the Delete key's KeyUp is raised, so both go at
                // once and only b.txt is left; the selection label drops back to zero.
                w.Select(0, 2);
                w.Call("listViewFilter1_KeyUp", w.List, new KeyEventArgs(Keys.Delete));
                Assert.Equal("b", w.List.Items[0].Text);
                Assert.Single(w.List.Items);
                Assert.Equal(new[] { "b.txt" }, new System.Collections.ArrayList(MainWindow.Records.Keys).ToArray());
                Assert.Equal("Total Files: 1, Total Size: 200 B", w.Get<ToolStripLabel>("toolStripLabel4").Text);
                Assert.Equal("Selected files: 0, Size: 0 B", w.Get<ToolStripStatusLabel>("toolStripStatusLabel5").Text);

                w.Select(0);
                w.Get<ToolStripMenuItem>("tsmiClear").PerformClick();
                Assert.Empty(w.List.Items);
                Assert.Equal(0, MainWindow.Records.Count);
                Assert.False(w.Get<ToolStripButton>("tsbClear").Enabled);
                // After Clear, the label is expected with two spaces after "Total Files:", unlike
                // the one-space form after adding or removing.
                Assert.Equal("Total Files:  0, Total Size: 0 B", w.Get<ToolStripLabel>("toolStripLabel4").Text);
            }
        }

        [Fact]
        public void SelectionShowsCountSizeAndThePanel()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("select");
                w.Add(w.NewFile("a.txt", 1536), w.NewFile("b.txt", 3 * 1024 * 1024), w.NewFile("c.txt", 100));
                // 1536 / 1024 = 1.5 KB; 3145728 bytes is exactly 3 MB; anything under 1024 bytes
                // stays in B.
                Assert.Equal(new[] { "1.5 KB", "3 MB", "100 B" }, new[] { w.List.Items[0].SubItems[2].Text, w.List.Items[1].SubItems[2].Text, w.List.Items[2].SubItems[2].Text });
                ToolStripStatusLabel status = w.Get<ToolStripStatusLabel>("toolStripStatusLabel5");
                w.Select(0);
                Assert.Equal("Selected files: 1, Size: 1.5 KB", status.Text);
                Assert.True(frmMain.frmFIconInstance.Visible);
                // Selecting one row shows the floating panel with the file name and its
                // permissions; only Save and Print are named there, not view.
                Assert.Equal("File::a.txt" + Environment.NewLine + "Permissions Allowed::Save,Print", frmMain.frmFIconInstance.Permlbl.Text);
                Assert.Equal(w.List.Items[0].SubItems[4].Text, frmFloatIcon.lstViewerItmCreateTime);
                w.Select(0, 1, 2);
                // 1536 + 3145728 + 100 = 3147364 bytes, and 3147364 / 1048576 = 3.0015, which
                // shows as 3 MB at two decimals.
                Assert.Equal("Selected files: 3, Size: 3 MB", status.Text);
                w.Select(2);
                Assert.Equal("Selected files: 1, Size: 100 B", status.Text);
                w.Select();
                Assert.Equal("Selected files: 0, Size: 0 B", status.Text);
                Assert.False(frmMain.frmFIconInstance.Visible);
            }
        }

        [Fact]
        public void ColumnClickSortsAlternatelyOneWayThenTheOther()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("sort");
                // The files are added as b, a, c, an order that neither sort direction gives, so
                // each click visibly reorders the list.
                w.Add(w.NewFile("b.txt", 1), w.NewFile("a.txt", 1), w.NewFile("c.txt", 1));
                w.Call("listViewFilter1_ColumnClick", w.List, new ColumnClickEventArgs(0));
                string once = w.List.Items[0].Text + w.List.Items[1].Text + w.List.Items[2].Text;
                SortOrder first = w.List.Sorting;
                w.Call("listViewFilter1_ColumnClick", w.List, new ColumnClickEventArgs(0));
                string twice = w.List.Items[0].Text + w.List.Items[1].Text + w.List.Items[2].Text;
                // The direction of the first click is not assumed; whichever it is, the second
                // click must give the other order and flip Sorting.
                Assert.Equal(first == SortOrder.Descending ? "cba" : "abc", once);
                Assert.Equal(first == SortOrder.Descending ? "abc" : "cba", twice);
                Assert.NotEqual(first, w.List.Sorting);
            }
        }

        [Fact]
        public void RightClickShowsTheMenuForExactlyOneFile()
        {
            using (MainWindow w = new MainWindow())
            {
                w.NewPackage("menu");
                w.Add(w.NewFile("a.txt", 1), w.NewFile("b.txt", 1));
                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0);
                w.Select(0);
                w.Call("listViewFilter1_MouseClick", w.List, right);
                ContextMenuStrip menu = w.Get<ContextMenuStrip>("contxtMnuStripLstViewer");
                Assert.True(menu.Visible);
                menu.Close();
                w.Select(0, 1);
                w.Call("listViewFilter1_MouseClick", w.List, right);
                // With two rows selected, the right-click gives only this message, so the
                // single-row click before it must have shown no message box.
                Assert.Equal(new[] { "Select Single File to Proceed...." }, w.Messages);
            }
        }
    }
}

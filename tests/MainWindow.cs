/*
 * Wraps the program's main form for tests and answers its dialogs. The form is created with its
 * static open flags already set. A 20 ms Windows Forms timer, which also ticks inside a dialog's
 * own message loop, gives each newly shown modal form the next queued answer, or cancels the form
 * when nothing is queued. Helpers reach frmMain's private handlers and fields by reflection, make
 * zero-filled files in a temp folder for each instance, and queue answers, which must be queued
 * before the call that opens their dialog. Tests run one at a time because frmMain's flags and
 * records table are static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BellaZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The main window as the program starts it, with the test's answers to the dialogs it opens:
    /// each modal dialog that appears takes the next answer, and the texts of message boxes are kept.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        public readonly frmMain Form;
        /// <summary>
        /// Texts of message boxes in the order they were shown, plus the message of any answer that
        /// threw.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// A random folder under the temp path for each harness, holding NewFile's files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        /// <summary>
        /// Dialogs already answered, so a later tick does not answer one again while it is still
        /// closing. A form leaves the set when its visibility changes, so a dialog that is shown
        /// again is answered anew.
        /// </summary>
        private readonly HashSet<Form> answered = new HashSet<Form>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, including while ShowDialog runs its own
        /// loop, which is how a modal dialog gets answered.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 20 };

        public MainWindow(string package = null)
        {
            Directory.CreateDirectory(Dir);
            Directory.CreateDirectory(Packages);
            File.SetLastAccessTime(Environment.GetEnvironmentVariable("SystemRoot") + "/explorer.exe", DateTime.Now);
            // Set before the form is created; a null package leaves blnopen false and the path
            // null.
            frmMain.blnopen = package != null;
            frmMain.realFilePath = package;
            // Started before the form is created and shown, so dialogs opened during start-up are
            // answered too.
            timer.Tick += Tick;
            timer.Start();
            Form = new frmMain();
            Form.Show();
            // Lets the form's load and shown events, and any ticks, run.
            Application.DoEvents();
        }

        public static string Packages
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Protected Documents"; }
        }

        public ListView List
        {
            get { return Form.listViewFilter1; }
        }

        public static Hashtable Records
        {
            get { return frmMain.ht; }
        }

        public void Answer(Action<Form> answer)
        {
            answers.Enqueue(answer);
        }

        /// <summary>Answers the next dialog by clicking its button of that text.</summary>
        public void Click(string button, Action<Form> fill = null)
        {
            Answer(f =>
            {
                fill?.Invoke(f);
                FindButton(f, button).PerformClick();
            });
        }

        /// <summary>Answers the next message box with this result.</summary>
        public void Reply(DialogResult result)
        {
            Answer(f => f.DialogResult = result);
        }

        public object Call(string method, params object[] args)
        {
            try
            {
                // A misspelt name gives null from GetMethod and then a NullReferenceException. The
                // inner exception is rethrown so the test sees the handler's own failure rather
                // than the reflection wrapper.
                return typeof(frmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public T Get<T>(string field)
        {
            // A wrong field name gives a null FieldInfo and a NullReferenceException; a wrong T
            // gives an InvalidCastException.
            return (T)Field(typeof(frmMain), field).GetValue(Form);
        }

        public static T Control<T>(object owner, string field)
        {
            return (T)Field(owner.GetType(), field).GetValue(owner);
        }

        private static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public string NewFile(string name, int size)
        {
            string path = Path.Combine(Dir, name);
            // The file is zero-filled, and a second call with the same name overwrites it.
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        /// <summary>New package of this name in the packages folder, with no files and no edit password.</summary>
        public void NewPackage(string name, string openPassword = null)
        {
            // Queued before tsbNew_Click opens the new-package dialog. A null password leaves the
            // password box unchecked, and assigning null to the text boxes leaves them empty.
            Click("OK", f =>
            {
                Control<TextBox>(f, "txtName").Text = name;
                Control<CheckBox>(f, "chboxAddDialog").Checked = false;
                Control<CheckBox>(f, "chboxpassDialog").Checked = openPassword != null;
                Control<TextBox>(f, "txtEnterOpenPasswd").Text = Control<TextBox>(f, "txtReEnterOpenPasswd").Text = openPassword;
            });
            Call("tsbNew_Click", this, EventArgs.Empty);
        }

        /// <summary>Saves a new package of these files and returns its path.</summary>
        public string SavePackage(string name, params string[] files)
        {
            NewPackage(name);
            Add(files);
            Get<ToolStripButton>("tsbSave").PerformClick();
            // The path is assumed, not read back: the packages folder, the name and .fpm.
            return Packages + "/" + name + ".fpm";
        }

        /// <summary>The package tree's node of this file.</summary>
        public TreeNode Node(string text)
        {
            TreeNode root = Get<TreeView>("treeView1").Nodes[0];
            // Looks under the tree's first root node; an unknown text gives index -1, and
            // Nodes[-1] throws ArgumentOutOfRangeException.
            return root.Nodes[Array.IndexOf(StartTests.NodeTexts(root), text)];
        }

        public void OpenFromTree(string package)
        {
            TreeNode node = Node(package);
            Call("treeView1_NodeMouseDoubleClick", node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>Drops the tree's node of this file onto the list, as a drag from the tree does.</summary>
        public void Drop(string node)
        {
            Get<TreeView>("treeView1").SelectedNode = Node(node);
            // Copy is the allowed effect and None the starting one, so the assert checks that
            // DragEnter itself set Copy before the drop is sent.
            DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.Text, node), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            Call("listViewFilter1_DragEnter", List, e);
            Assert.Equal(DragDropEffects.Copy, e.Effect);
            Call("listViewFilter1_DragDrop", List, e);
        }

        /// <summary>Adds the files through the Add command's file dialog.</summary>
        public void Add(params string[] paths)
        {
            ChooseFiles(paths);
            Call("tsbAdd_Click", this, EventArgs.Empty);
        }

        /// <summary>Answers the next file dialog with these files.</summary>
        public void ChooseFiles(params string[] paths)
        {
            Answer(Choose(paths));
        }

        /// <summary>The answer to a file dialog that chooses these files.</summary>
        public static Action<Form> Choose(params string[] paths)
        {
            return f =>
            {
                // Only the dialog's top-level controls are searched. The editable combo box gets
                // the names quoted and joined by spaces, so a and b give "a" "b"; drop-down lists
                // are left alone.
                foreach (Control c in f.Controls)
                {
                    ComboBox box = c as ComboBox;
                    if (box != null && box.DropDownStyle != ComboBoxStyle.DropDownList)
                        box.Text = "\"" + string.Join("\" \"", paths) + "\"";
                }
                FindButton(f, "Open").PerformClick();
            };
        }

        public void Select(params int[] rows)
        {
            // Clearing first means only these rows end up selected, and no rows selects none;
            // DoEvents then lets the selection handlers run.
            List.SelectedIndices.Clear();
            foreach (int row in rows)
                List.Items[row].Selected = true;
            Application.DoEvents();
        }

        public void Wait(Func<bool> done)
        {
            // Pumps messages until done returns true or 20 seconds pass; a timeout returns without
            // failing.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
                Application.DoEvents();
        }

        /// <summary>
        /// Searches depth-first and the first match wins. It returns null when no button has this
        /// text, so PerformClick in Click throws, and Tick records that as a message.
        /// </summary>
        private static Button FindButton(Control owner, string text)
        {
            foreach (Control c in owner.Controls)
            {
                if (c is Button && c.Text == text)
                    return (Button)c;
                Button inner = FindButton(c, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private void Tick(object sender, EventArgs e)
        {
            // Loops over a copy, because answering can close forms and change OpenForms during the
            // loop.
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                if (!f.Modal || !f.Visible || answered.Contains(f))
                    continue;
                answered.Add(f);
                Form shown = f;
                f.VisibleChanged += delegate { answered.Remove(shown); };
                // A form type with a field named msgbox_text is treated as a message box, and its
                // text is kept.
                FieldInfo text = Field(f.GetType(), "msgbox_text");
                if (text != null)
                    Messages.Add((string)text.GetValue(f));
                try
                {
                    if (answers.Count > 0)
                        answers.Dequeue()(f);
                    else
                        f.DialogResult = DialogResult.Cancel;
                }
                catch (Exception failure)
                {
                    // an answer not for this dialog: it is cancelled and the test fails on what follows
                    Messages.Add(failure.Message);
                    f.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public void Dispose()
        {
            // Closes every open form, dialogs included, stops the timer, and resets the static
            // blnopen so the next test's form starts with it false.
            foreach (Form f in new ArrayList(Application.OpenForms))
                f.Close();
            timer.Stop();
            frmMain.blnopen = false;
            Form.Dispose();
            Application.DoEvents();
        }
    }
}

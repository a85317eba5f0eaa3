/*
 * Collects the settings for a new package: its name and folder, optional open and edit passwords,
 * and two options. The owner can set FileDialog.InitialDirectory before showing the form, and
 * OnShown copies it into an empty folder box. Browse passes name and folder through FileDialog and
 * back. OK merges them into FileDialog.FileName with the .fpm extension. The password boxes follow
 * their checkboxes through one shared handler.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CustomDlg
{
    /// <summary>
    /// The new-package dialog: the package's name and folder, with FileDialog as its Save As
    /// dialog, optional open and edit passwords typed twice, and the add-files and mask options.
    /// OK leaves the chosen path in FileDialog.FileName.
    /// </summary>
    public class CustCtrlNewFileDlg : Form
    {
        /// <summary>
        /// Public so the owner can preset InitialDirectory and read FileName after OK.
        /// </summary>
        public SaveFileDialog FileDialog = new SaveFileDialog();
        public TextBox txtName = new TextBox();
        public TextBox txtFolder = new TextBox();
        public CheckBox chboxAddDialog = new CheckBox();
        public CheckBox chboxpassDialog = new CheckBox();
        public TextBox txtEnterOpenPasswd = new TextBox();
        public TextBox txtReEnterOpenPasswd = new TextBox();
        public CheckBox chkedtpass = new CheckBox();
        public TextBox txtEnterEditPasswd = new TextBox();
        public TextBox txtReEnterEditPasswd = new TextBox();
        public CheckBox chbkMaskPasswd = new CheckBox();
        private Button btnBrowse = new Button();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public CustCtrlNewFileDlg()
        {
            Text = "New Package";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 300);
            // Each row is a label plus a box 300 wide at x 100. The rows sit 30 or 26 pixels
            // apart.
            AddRow("Name:", txtName, 12);
            AddRow("Folder:", txtFolder, 42);
            // Narrowed after AddRow so the box ends at x 300, leaving room for Browse at x 320.
            txtFolder.Width = 200;
            Place(btnBrowse, "Browse...", 320, 40);
            Place(chboxpassDialog, "Open password", 12, 80);
            AddRow("Password:", txtEnterOpenPasswd, 104);
            AddRow("Re-enter:", txtReEnterOpenPasswd, 130);
            Place(chkedtpass, "Edit password", 12, 160);
            AddRow("Password:", txtEnterEditPasswd, 184);
            AddRow("Re-enter:", txtReEnterEditPasswd, 210);
            Place(chbkMaskPasswd, "Mask passwords", 12, 240);
            Place(chboxAddDialog, "Add files now", 150, 240);
            Place(btnOK, "OK", 250, 268);
            Place(btnCancel, "Cancel", 335, 268);
            chboxpassDialog.AutoSize = chkedtpass.AutoSize = chbkMaskPasswd.AutoSize = chboxAddDialog.AutoSize = true;
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += btnOK_Click;
            btnBrowse.Click += btnBrowse_Click;
            chboxpassDialog.CheckedChanged += Options_Changed;
            chkedtpass.CheckedChanged += Options_Changed;
            chbkMaskPasswd.CheckedChanged += Options_Changed;
            // Called once by hand because no CheckedChanged fires for the starting unchecked
            // state. This makes the password boxes start disabled and unmasked.
            Options_Changed(this, EventArgs.Empty);
        }

        private void AddRow(string label, TextBox box, int y)
        {
            // Placed three pixels lower than the box so the label text lines up with the box text.
            Place(new Label { AutoSize = true }, label, 12, y + 3);
            Place(box, string.Empty, 100, y);
            box.Width = 300;
        }

        private void Place(Control control, string text, int x, int y)
        {
            control.Text = text;
            control.Location = new System.Drawing.Point(x, y);
            Controls.Add(control);
        }

        protected override void OnShown(EventArgs e)
        {
            // Only an empty folder box is filled, so a folder the owner already put there is kept.
            if (txtFolder.Text == string.Empty)
                txtFolder.Text = FileDialog.InitialDirectory;
            base.OnShown(e);
        }

        private void Options_Changed(object sender, EventArgs e)
        {
            txtEnterOpenPasswd.Enabled = txtReEnterOpenPasswd.Enabled = chboxpassDialog.Checked;
            txtEnterEditPasswd.Enabled = txtReEnterEditPasswd.Enabled = chkedtpass.Checked;
            // A PasswordChar of '\0' turns masking off, so unchecking the box shows the typed
            // passwords again.
            char mask = chbkMaskPasswd.Checked ? '*' : '\0';
            txtEnterOpenPasswd.PasswordChar = txtReEnterOpenPasswd.PasswordChar = mask;
            txtEnterEditPasswd.PasswordChar = txtReEnterEditPasswd.PasswordChar = mask;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Seeds the dialog with the current folder and name. Cancelling it leaves both boxes
            // as they were.
            FileDialog.InitialDirectory = txtFolder.Text;
            FileDialog.FileName = txtName.Text;
            if (FileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Splits the chosen path back into its parts; for example, C:\Pkg\report.fpm gives
                // the folder C:\Pkg and the name report.fpm.
                txtFolder.Text = Path.GetDirectoryName(FileDialog.FileName);
                txtName.Text = Path.GetFileName(FileDialog.FileName);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This click runs before the OK result closes the form, so the owner finds the full
            // path in FileDialog.FileName. For example, the name report and the folder C:\Pkg give
            // C:\Pkg\report.fpm, while report.fpm is not extended a second time.
            string name = txtName.Text.EndsWith(".fpm") ? txtName.Text : txtName.Text + ".fpm";
            FileDialog.FileName = Path.Combine(txtFolder.Text, name);
        }
    }
}

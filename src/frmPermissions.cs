/*
 * Edits one FilePermCls in place. The constructor lays out paired checkboxes and inputs and copies
 * the record into them, and the OK click copies them back, so Cancel leaves the record as it was.
 * Dates are written out as MM/dd/yyyy text and read back through DateTime.Parse. Each value is
 * stored only while its checkbox is ticked; otherwise it is cleared to empty text.
 */
using System;
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>
    /// A file's rules: save and print, accessible from and expiring on a date, the number of
    /// views, the viewable time and a password. OK writes them into the file's record. The expiry
    /// is read with the accessible date, so it is set with it.
    /// </summary>
    public class frmPermissions : Form
    {
        public CheckBox chkSave = new CheckBox();
        public CheckBox chkPrint = new CheckBox();
        public CheckBox CBACCESS = new CheckBox();
        public DateTimePicker dtpAccess = new DateTimePicker();
        public CheckBox chkExpiry = new CheckBox();
        public DateTimePicker dtpExpiry = new DateTimePicker();
        public CheckBox CBSetNViews = new CheckBox();
        public TextBox txtNViews = new TextBox();
        public CheckBox CBSetHours = new CheckBox();
        public TextBox Ptxtviewhours = new TextBox();
        public TextBox Ptxtviewminuts = new TextBox();
        public CheckBox chkPassword = new CheckBox();
        public TextBox txtPassword = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();
        /// <summary>
        /// The record being edited. It is kept so the OK handler writes into the same object the
        /// caller passed in.
        /// </summary>
        private readonly FilePermCls file;

        public frmPermissions(FilePermCls file)
        {
            this.file = file;
            Text = "File Permissions - " + file.propFileName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(380, 250);
            Place(chkSave, "Save", 12, 12, 80);
            Place(chkPrint, "Print", 100, 12, 80);
            Place(CBACCESS, "Accessible from", 12, 45, 130);
            // Null text keeps the control's own text, so the inputs start blank and the date
            // pickers start at their default value.
            Place(dtpAccess, null, 150, 45, 120);
            Place(chkExpiry, "Expires on", 12, 75, 130);
            Place(dtpExpiry, null, 150, 75, 120);
            Place(CBSetNViews, "Number of views", 12, 105, 130);
            Place(txtNViews, null, 150, 105, 50);
            Place(CBSetHours, "Viewable hours : minutes", 12, 135, 135);
            Place(Ptxtviewhours, null, 150, 135, 40);
            Place(Ptxtviewminuts, null, 200, 135, 40);
            Place(chkPassword, "Password", 12, 165, 130);
            Place(txtPassword, null, 150, 165, 120);
            Place(btnOK, "OK", 210, 215, 75);
            Place(btnCancel, "Cancel", 293, 215, 75);
            dtpAccess.Format = dtpExpiry.Format = DateTimePickerFormat.Short;
            txtPassword.PasswordChar = '*';
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += btnOK_Click;
            // Keeps the expiry pair usable only while an accessible date is chosen.
            CBACCESS.CheckedChanged += delegate { chkExpiry.Enabled = dtpExpiry.Enabled = CBACCESS.Checked; };

            chkSave.Checked = file.propFilePSave;
            chkPrint.Checked = file.propFilePPrint;
            CBACCESS.Checked = file.PropCBACCESS;
            // Set directly as well, because CheckedChanged does not fire when the loaded flag is
            // false and the box is already unchecked.
            chkExpiry.Enabled = dtpExpiry.Enabled = file.PropCBACCESS;
            // Parsed only when the flag is set, because the date text is empty otherwise.
            if (file.PropCBACCESS)
                dtpAccess.Value = DateTime.Parse(file.PropCBACCESSDATE);
            chkExpiry.Checked = file.propFilePExp;
            if (file.propFilePExp)
                dtpExpiry.Value = DateTime.Parse(file.propFilePExpDate);
            CBSetNViews.Checked = file.PropSetNViews;
            // The text boxes take the stored strings as they are, which are empty when the rule is
            // not set.
            txtNViews.Text = file.propFilePNViews;
            CBSetHours.Checked = file.PropCBSetHours;
            Ptxtviewhours.Text = file.PropPtxtviewhours;
            Ptxtviewminuts.Text = file.PropPtxtviewminuts;
            chkPassword.Checked = file.propFilePPwd;
            txtPassword.Text = file.propFilePPwdText;
        }

        private void Place(Control control, string text, int x, int y, int width)
        {
            if (text != null)
                control.Text = text;
            // Every control gets the same height of 22 pixels; the caller supplies the width.
            control.SetBounds(x, y, width, 22);
            Controls.Add(control);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            file.propFilePSave = chkSave.Checked;
            file.propFilePPrint = chkPrint.Checked;
            file.PropCBACCESS = CBACCESS.Checked;
            // Stored as month/day/year text, the form the constructor parses back. An unticked box
            // clears the date.
            file.PropCBACCESSDATE = CBACCESS.Checked ? dtpAccess.Value.ToString("MM/dd/yyyy") : string.Empty;
            // The expiry counts only together with an accessible date, even if its box was left
            // ticked while disabled.
            file.propFilePExp = CBACCESS.Checked && chkExpiry.Checked;
            file.propFilePExpDate = file.propFilePExp ? dtpExpiry.Value.ToString("MM/dd/yyyy") : string.Empty;
            file.PropSetNViews = CBSetNViews.Checked;
            file.propFilePNViews = CBSetNViews.Checked ? txtNViews.Text : string.Empty;
            file.PropCBSetHours = CBSetHours.Checked;
            // a blank part of the viewable time is none of it
            file.PropPtxtviewhours = CBSetHours.Checked ? (Ptxtviewhours.Text == string.Empty ? "0" : Ptxtviewhours.Text) : string.Empty;
            // For example, hours "2" with blank minutes are stored as "2" and "0". An unticked box
            // stores empty text for both.
            file.PropPtxtviewminuts = CBSetHours.Checked ? (Ptxtviewminuts.Text == string.Empty ? "0" : Ptxtviewminuts.Text) : string.Empty;
            file.propFilePPwd = chkPassword.Checked;
            // The password text is kept only while its box is ticked, so unticking the box drops
            // it.
            file.propFilePPwdText = chkPassword.Checked ? txtPassword.Text : string.Empty;
        }
    }
}

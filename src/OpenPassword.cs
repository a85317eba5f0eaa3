/*
 * A small modal password prompt. The caller sets label1's text as the prompt, shows the form, and
 * then reads OpenFormPWDText, which only the OK click fills.
 */
using System;
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>Asks a password; OpenFormPWDText holds it after OK, and stays null otherwise.</summary>
    public class OpenPassword : Form
    {
        /// <summary>
        /// Public so the caller can word the prompt. The form's title is not set here.
        /// </summary>
        public Label label1 = new Label();
        private TextBox txtPassword = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public string OpenFormPWDText { get; private set; }

        public OpenPassword()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 100);
            label1.SetBounds(12, 15, 130, 20);
            txtPassword.SetBounds(145, 12, 140, 20);
            txtPassword.PasswordChar = '*';
            btnOK.Text = "OK";
            btnOK.SetBounds(130, 60, 75, 25);
            btnOK.DialogResult = DialogResult.OK;
            // Pressing Enter reaches this handler too, through AcceptButton. It runs before the OK
            // result closes the form, so the property is set by the time ShowDialog returns.
            btnOK.Click += delegate { OpenFormPWDText = txtPassword.Text; };
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(210, 60, 75, 25);
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { label1, txtPassword, btnOK, btnCancel });
        }
    }
}

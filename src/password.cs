/*
 * A fixed-size dialog for a package's open password. The new-password row is always shown; the
 * existing-password row above it starts hidden until a caller makes lblext and txtpassext visible.
 * The public text boxes let the caller read what was typed after the dialog closes. Shown with
 * ShowDialog, the dialog ends with DialogResult.OK when OK is clicked or Enter is pressed
 * (AcceptButton).
 */
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>The package password dialog: the new password, and the existing one when it is shown.</summary>
    public class password : Form
    {
        public TextBox txtnew = new TextBox();
        public Label lblext = new Label();
        public TextBox txtpassext = new TextBox();
        private Label lblnew = new Label();
        private Button btnOK = new Button();

        public password()
        {
            Text = "Change Open Password For Package";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 110);
            lblext.Text = "Existing password:";
            lblext.SetBounds(12, 15, 120, 20);
            txtpassext.SetBounds(140, 12, 145, 20);
            // Hiding these leaves the new-password row at y 42, so the top band stays empty.
            lblext.Visible = txtpassext.Visible = false;
            lblnew.Text = "New password:";
            lblnew.SetBounds(12, 45, 120, 20);
            txtnew.SetBounds(140, 42, 145, 20);
            txtnew.PasswordChar = txtpassext.PasswordChar = '*';
            btnOK.Text = "OK";
            btnOK.SetBounds(210, 75, 75, 25);
            btnOK.DialogResult = DialogResult.OK;
            AcceptButton = btnOK;
            Controls.AddRange(new Control[] { lblext, txtpassext, lblnew, txtnew, btnOK });
        }
    }
}

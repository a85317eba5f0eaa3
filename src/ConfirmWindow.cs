/*
 * Asks the user whether to replace a file in a package. The caller sets the three Prop strings,
 * shows the form, and then reads blnReplace or the dialog result. The message is built in OnLoad
 * from those strings, so they must be set before the form is shown.
 */
using System;
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>Asks whether a listed file is replaced by another of the same name; blnReplace is the answer.</summary>
    public class ConfirmWindow : Form
    {
        public string PropFileExisting { get; set; }
        public string PropFileReplace { get; set; }
        public string PropFileExistingSize { get; set; }
        /// <summary>
        /// Only the Yes click sets this to true. No and Escape leave it as it was, and nothing here
        /// resets it.
        /// </summary>
        public bool blnReplace;
        private Label lblMessage = new Label();
        private Button btnYes = new Button();
        private Button btnNo = new Button();

        public ConfirmWindow()
        {
            Text = "Confirm File Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 150);
            lblMessage.SetBounds(12, 12, 396, 90);
            btnYes.Text = "Yes";
            btnYes.SetBounds(250, 112, 75, 25);
            btnYes.DialogResult = DialogResult.Yes;
            btnYes.Click += delegate { blnReplace = true; };
            btnNo.Text = "No";
            btnNo.SetBounds(333, 112, 75, 25);
            btnNo.DialogResult = DialogResult.No;
            // Escape clicks No, which closes the form with DialogResult.No and leaves blnReplace
            // alone.
            CancelButton = btnNo;
            Controls.AddRange(new Control[] { lblMessage, btnYes, btnNo });
        }

        protected override void OnLoad(EventArgs e)
        {
            // PropFileExistingSize is shown as the size and PropFileExisting after "modified". A
            // property left null shows as empty text in the concatenation.
            lblMessage.Text = "The package already holds a file of this name." + Environment.NewLine
                + "Existing file: " + PropFileExistingSize + ", modified " + PropFileExisting + Environment.NewLine + Environment.NewLine
                + "Replace it with " + PropFileReplace + " ?";
            base.OnLoad(e);
        }
    }
}

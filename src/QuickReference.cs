/*
 * Shows fixed usage steps with a "do not show this again" box. The owner can preset the box
 * through CBDisplay. However the form is closed, the box's state is stored as the QRef value in
 * the current user's registry.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BellaZa
{
    /// <summary>The quick reference; its checkbox is written back to the QRef setting on close.</summary>
    public class QuickReference : Form
    {
        private CheckBox chkDisplay = new CheckBox();

        /// <summary>
        /// Wraps the checkbox so the owner can set and read it without reaching the control itself.
        /// </summary>
        public bool CBDisplay
        {
            get { return chkDisplay.Checked; }
            set { chkDisplay.Checked = value; }
        }

        public QuickReference()
        {
            Text = "Quick Reference";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 230);
            Label text = new Label();
            text.SetBounds(12, 12, 396, 170);
            text.Text = "1. New: name the package, its folder and its passwords." + Environment.NewLine
                + "2. Add files, or drag them from the package tree onto the list." + Environment.NewLine
                + "3. Permissions: choose save/print, dates, views, viewable time and a password for the selected file." + Environment.NewLine
                + "4. Save writes the package (.fpm) to its folder; it appears in the tree." + Environment.NewLine
                + "5. Double-click a package in the tree to open it, and a file in the list to view it under its rules." + Environment.NewLine
                + "6. Delete removes the selected files, or the selected package in the tree.";
            chkDisplay.Text = "Do not show this again";
            chkDisplay.SetBounds(12, 195, 200, 24);
            Controls.AddRange(new Control[] { text, chkDisplay });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // CreateSubKey opens the key and creates it first if it is absent, so the write also
            // works on the first run.
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\st6unst#1\\Settings");
            // A checked box stores "Disable" and an unchecked box stores "Enable". The value is
            // written on every close, so it always matches the box as the user last left it.
            key.SetValue("QRef", CBDisplay ? "Disable" : "Enable");
            base.OnFormClosed(e);
        }
    }
}

// Shared part of the Office stand-ins (Word, Excel, PowerPoint are not on this machine): one open
// document is a plain window naming its file, and closing that window is the user closing the
// document. While it is open, a process named after the Office host (a copy of sleep) runs, so
// that Process.GetProcessesByName finds the host as the program expects.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OfficeStandIn
{
    internal sealed class DocumentWindow : Form
    {
        private readonly Func<bool> userClosing;
        private readonly Process host;
        private bool closed;

        internal DocumentWindow(string hostName, string fileName, Func<bool> userClosing)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The document could not be found.", fileName);
            this.userClosing = userClosing;
            Text = Path.GetFileName(fileName) + " - " + hostName;
            Controls.Add(new Label { Text = fileName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            string dir = Path.Combine(Path.GetTempPath(), "OfficeStandIn");
            string exe = Path.Combine(dir, hostName);
            Directory.CreateDirectory(dir);
            if (!File.Exists(exe))
                File.Copy("/bin/sleep", exe);
            host = Process.Start(new ProcessStartInfo(exe, "infinity") { UseShellExecute = false });
            Show();
        }

        /// <summary>Closes the document from code; closing returns true to cancel.</summary>
        internal void CloseDocument(Func<bool> closing)
        {
            if (!closed && !closing())
            {
                End();
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!closed)
            {
                e.Cancel = userClosing();
                if (!e.Cancel)
                    End();
            }
            base.OnFormClosing(e);
        }

        private void End()
        {
            closed = true;
            try
            {
                host.Kill();
            }
            catch (InvalidOperationException)
            {
                // the program has ended the host itself
            }
        }
    }
}

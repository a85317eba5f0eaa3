/*
 * A small always-on-top tool window placed at the primary screen's bottom-right corner. The owner
 * fills its label with a file's rules. Its static strings are shared by every instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>The floating panel showing the selected file and its rules.</summary>
    public class frmFloatIcon : Form
    {
        public static string LstViewerSItem;
        public static string lstViewerItmCreateTime;
        public static string lstViewerItmExt;
        public Label Permlbl = new Label();

        public frmFloatIcon()
        {
            Text = "Selected File";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(220, 110);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Width and Height include the border, so the whole window sits 10 pixels inside the
            // corner of the working area.
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
            Permlbl.Dock = DockStyle.Fill;
            Controls.Add(Permlbl);
        }

        protected override bool ShowWithoutActivation
        {
            // Lets the window appear without taking focus from the window in use.
            get { return true; }
        }
    }
}

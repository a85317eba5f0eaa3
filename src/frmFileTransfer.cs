using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>Only the type of a field of frmMain; nothing shows it.</summary>
    public class frmFileTransfer : Form
    {
    }
}

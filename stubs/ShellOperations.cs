// Stand-in for ExplorerControl's AdvancedExplorerControl.ShellOperations, reduced to the one call
// the program makes: the file-system path of a node of the package tree, whose nodes stand for
// the entries of a folder under the user's Personal folder.
using System;
using System.Windows.Forms;

namespace ExplorerControl.AdvancedExplorerControl
{
    public static class ShellOperations
    {
        public static string GetFilePath(TreeNode node)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + node.FullPath;
        }
    }
}

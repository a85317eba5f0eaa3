// Stand-in for the third-party ListViewFilter control (a list view with column filters). The
// program uses only the members it has from ListView, so this is a plain ListView.
namespace ListViewFilter
{
    public class ListViewFilter : System.Windows.Forms.ListView
    {
    }
}

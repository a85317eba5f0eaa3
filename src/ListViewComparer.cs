/*
 * Compares two list rows through the text of one column, which is fixed at construction, and
 * inverts the result for descending order.
 */
using System.Collections;
using System.Windows.Forms;

namespace BellaZa
{
    /// <summary>Orders list rows by the text of one column.</summary>
    public class ListViewComparer : IComparer
    {
        public enum EnumSortOrder
        {
            Ascending,
            Descending
        }

        private readonly int column;
        private readonly EnumSortOrder order;

        public ListViewComparer(int column, EnumSortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            // Values are compared as text, so "10" sorts before "9". Both items must be
            // ListViewItem objects with a sub-item at column, or the cast or the index throws.
            int result = string.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text);
            return order == EnumSortOrder.Descending ? -result : result;
        }
    }
}

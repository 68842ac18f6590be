// Stand-in for the DevExpress XtraVerticalGrid control (DevExpress is not served here): only the widths of the
// row header and record columns, which the Navigator library saves and loads.
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
    public class VGridControl : Panel
    {
        public int RecordWidth { get; set; }
        public int RowHeaderWidth { get; set; }
    }
}

using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using Navigator;
using NavigatorExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NavigatorTests
{
    public class GridTests
    {
        [Fact]
        public void AppendAddsAFocusedRow()
        {
            using (MainForm form = new MainForm())
            {
                NavButton products = form.ucNavigator.Items[1];
                form.ucNavigator.ActiveItem = products;
                GridControl gc = (GridControl)products.NavItem.Controls.Find("gc_Contract_Products", true)[0];
                gc.EmbeddedNavigator.Buttons.DoClick(gc.EmbeddedNavigator.Buttons.Append);
                Assert.Equal(4, form.Contract.GetList("Products").Count);
                Assert.Same(form.Contract.GetList("Products").Last, ((ColumnView)gc.MainView).GetFocusedRow());
            }
        }
    }
}

/*
 * Works the products grid of the example form through its embedded navigator, its cells and its
 * filter, and checks what the contract's product list and focus become afterwards. CustomButton
 * finds a navigator custom button by its Tag, and each test starts from a freshly shown form.
 */
using System.Linq;
using System.Windows.Forms;
using DataModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Kernel.Data;
using Navigator;
using NavigatorExample;
using Xunit;

namespace NavigatorTests
{
    public class GridTests
    {
        private static NavigatorCustomButton CustomButton(GridControl gc, string tag)
        {
            // First throws if no button carries the tag. tag.Equals also handles buttons whose Tag
            // is null.
            return gc.EmbeddedNavigator.Buttons.CustomButtons.First(b => tag.Equals(b.Tag));
        }

        /// <summary>
        /// The list starts with three products. Append makes 4, and copying row 2 makes 5. The list
        /// then loses the clicked row.
        /// </summary>
        [Fact]
        public void AppendRemoveAndCopyChangeTheListAndFocusTheNewRow()
        {
            using (MainForm form = Example.Show())
            {
                DMObjectList products = form.Contract.GetList("Products");
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                ControlNavigatorButtons buttons = gc.EmbeddedNavigator.Buttons;
                ColumnView view = (ColumnView)gc.MainView;
                ColumnView packages = (ColumnView)Example.Find<GridControl>(form, "gc_Product_Packages").MainView;

                buttons.DoClick(buttons.Append);
                Assert.Equal(4, products.Count);
                Assert.Same(products.Last, view.GetFocusedRow());
                // The appended product has no packages, so the dependent grid focuses nothing.
                Assert.Null(packages.GetFocusedRow());

                view.FocusedRowHandle = 2;
                buttons.DoClick(CustomButton(gc, "CreateCopyRow"));
                Assert.Equal(5, products.Count);
                // The copy takes its Name from the product at row 2.
                Assert.Equal("Drilling mud", products.Last.GetValue("Name"));
                Assert.Same(products.Last, view.GetFocusedRow());

                DMObject casing = products[1];
                DataGridView grid = gc.Controls.OfType<DataGridView>().First();
                // A left press five pixels inside row 1's display rectangle focuses the casing row
                // before Remove.
                Example.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, grid.GetRowDisplayRectangle(1, false).Y + 5, 0));
                buttons.DoClick(buttons.Remove);
                Assert.DoesNotContain(casing, products);
                // The product that moved into index 1 after the removal takes the focus.
                Assert.Same(products[1], view.GetFocusedRow());
                // The three actions together are expected to count six changes on the host.
                Assert.Equal(6, form.ChangesCount);
            }
        }

        /// <summary>
        /// A key pressed in a cell of a button editor column opens the editor with that key already
        /// typed. Text added later is kept, and Enter closes the editor and writes the whole text.
        /// </summary>
        [Fact]
        public void TypingInAButtonEditorCellKeepsEveryKeyAndEnterWritesIt()
        {
            using (MainForm form = Example.Show())
            {
                form.ucNavigator.ActiveItem = form.ucNavigator.Items[1];
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                ColumnView view = (ColumnView)gc.MainView;
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns.First(c => c.Name == "gcol_Product_Datasheet");
                Example.Raise(gc.Controls.OfType<DataGridView>().First(), "OnKeyPress", new KeyPressEventArgs('S'));
                TextBox typed = view.ActiveEditor.Controls.OfType<TextBox>().First();
                // Replacing the selection at the caret appends to the "S" that opened the editor.
                typed.SelectedText = "eamless";
                Example.Raise(typed, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                // Pumping the message queue lets any work the grid posted on Enter finish before
                // the checks.
                Application.DoEvents();
                Assert.Null(view.ActiveEditor);
                Assert.Equal("Seamless", form.Contract.GetList("Products")[1].GetValue("Datasheet"));
            }
        }

        /// <summary>
        /// UpdateCustomControls refreshes each custom button's visibility, hint and enabled state
        /// from the view. Clicking a button changes the view, and the next refresh flips the hint.
        /// </summary>
        [Fact]
        public void CustomButtonsFollowTheViewAndChangeIt()
        {
            using (MainForm form = Example.Show())
            {
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                GridView view = (GridView)gc.MainView;
                ControlNavigatorButtons buttons = gc.EmbeddedNavigator.Buttons;
                form.ucNavigator.ActiveItem = form.ucNavigator.Items[1];
                form.ucNavigator.UpdateCustomControls(form, null);
                NavigatorCustomButton rowAutoHeight = CustomButton(gc, "RowAutoHeight");
                Assert.True(rowAutoHeight.Visible);
                Assert.Equal("Row auto height", rowAutoHeight.Hint);
                Assert.True(rowAutoHeight.ImageIndex >= 0);
                Assert.Equal("Show Group By Box", CustomButton(gc, "GroupByBox").Hint);
                // With no grouping there is nothing to clear, so ClearGrouping is hidden.
                Assert.False(CustomButton(gc, "ClearGrouping").Visible);
                Assert.True(CustomButton(gc, "Show_RepresentativeOffices_Object").Visible);

                buttons.DoClick(rowAutoHeight);
                buttons.DoClick(CustomButton(gc, "GroupByBox"));
                // Grouping by the first column makes ClearGrouping visible after the next refresh.
                view.Columns[0].GroupIndex = 0;
                form.ucNavigator.UpdateCustomControls(form, null);
                Assert.True(view.OptionsView.RowAutoHeight);
                Assert.Equal("Default row height", rowAutoHeight.Hint);
                Assert.True(view.OptionsView.ShowGroupPanel);
                Assert.Equal("Hide Group By Box", CustomButton(gc, "GroupByBox").Hint);
                Assert.True(CustomButton(gc, "ClearGrouping").Visible);

                buttons.DoClick(CustomButton(gc, "ClearGrouping"));
                Assert.Equal(0, view.GroupCount);
                form.Contract.GetList("Products").Clear();
                form.ucNavigator.UpdateCustomControls(form, null);
                // With the list empty there is no row to copy, and the
                // Show_RepresentativeOffices_Object button is hidden.
                Assert.False(CustomButton(gc, "CreateCopyRow").Enabled);
                Assert.False(CustomButton(gc, "Show_RepresentativeOffices_Object").Visible);
            }
        }

        /// <summary>
        /// The filter on column 0 keeps only "Casing". SetFocusedObject clears the filter only when
        /// the filter hides the requested object.
        /// </summary>
        [Fact]
        public void FocusingAnObjectClearsAFilterThatHidesIt()
        {
            using (MainForm form = Example.Show())
            {
                DMObjectList products = form.Contract.GetList("Products");
                ColumnView view = (ColumnView)Example.Find<GridControl>(form, "gc_Contract_Products").MainView;
                NavButton item = form.ucNavigator.Items[1];

                view.ActiveFilter.Add(view.Columns[0], "Casing");
                item.SetFocusedObject(typeof(Product), products[1]);
                Assert.False(view.ActiveFilter.IsEmpty);
                // Product 1 passes the filter, so the filter stays.
                Assert.Same(products[1], view.GetFocusedRow());

                item.SetFocusedObject(typeof(Product), products[2]);
                // Product 2 is hidden by the filter, so focusing it empties the filter.
                Assert.True(view.ActiveFilter.IsEmpty);
                Assert.Same(products[2], view.GetFocusedRow());

                // an object no longer in the list is not focused
                DMObject removed = products[0];
                products.RemoveAt(0);
                item.SetFocusedObject(typeof(Product), removed);
                // After RemoveAt(0) the list shifts, so products[1] is the former product 2, which
                // keeps the focus.
                Assert.Same(products[1], view.GetFocusedRow());
            }
        }
    }
}

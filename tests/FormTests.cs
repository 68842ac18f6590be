/*
 * Drives the example MainForm through its item forms and checks that objects, editors, grids, tree
 * lists and the host stay in step. Each test builds its own form and disposes it at the end.
 * fReferences records the arguments of the references editor that a button runs, and it can run a
 * hook while that editor is open. TestOuterForm nests a TestInnerForm to show how nested item
 * forms share the DataManager and save settings under nested names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DataModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using Kernel.Data;
using Navigator;
using NavigatorExample;
using Xunit;

namespace NavigatorTests
{
    // The caller's references editor, looked up by its type name
    public static class fReferences
    {
        /// <summary>
        /// This field is static and so is shared by all tests, which the assembly runs one at a
        /// time.
        /// </summary>
        public static object[] Received;
        public static Action OnExecute;

        /// <summary>
        /// The call is recorded before the hook runs, so Received is set even if the hook throws.
        /// </summary>
        public static void Execute(DataManager dm, Type category, DMObject focusedObject)
        {
            Received = new object[] { dm, category, focusedObject };
            if (OnExecute != null) OnExecute();
        }
    }

    /// <summary>
    /// The form name and the grid name become parts of the settings path, here
    /// TestOuter\TestInner\vgc_Record.xml.
    /// </summary>
    public class TestInnerForm : uc_NavItemForm
    {
        public VGridControl vgc_Record = new VGridControl() { Name = "vgc_Record" };
        public TestInnerForm() { Name = "TestInner"; Controls.Add(vgc_Record); }
    }

    public class TestOuterForm : uc_NavItemForm
    {
        public TestInnerForm Inner = new TestInnerForm();
        public TestOuterForm() { Name = "TestOuter"; Controls.Add(Inner); }
    }

    public class FormTests
    {
        /// <summary>
        /// The example contract starts with number K-2026/01 and unit system SI, and the first
        /// product is focused in both the tree and the grid.
        /// </summary>
        [Fact]
        public void SetDMObjectShowsTheObjectInEditorsGridsAndTreeLists()
        {
            using (MainForm form = Example.Show())
            {
                DMObjectList products = form.Contract.GetList("Products");
                Assert.Equal("K-2026/01", Example.Find<TextEdit>(form, "te_Contract_Number").EditValue);
                Assert.Equal("SI", Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem").EditValue.ToString());
                Assert.Equal(new DateTime(2026, 1, 15), Example.Find<DateEdit>(form, "de_Contract_Date").EditValue);
                Assert.Same(products[0], Example.Find<TreeList>(form, "tl_Contract_Products").Tag);
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                Assert.Same(products[0], gc.MainView.Tag);
                // A row handle maps one to one onto the list index, so handle 2 is product 2.
                Assert.Equal(2, ((ColumnView)gc.MainView).GetRowHandle(2));

                // The new contract has no products and no unit system, so after the switch the
                // lookup is empty, no product is focused and handle 0 is invalid.
                DMObject other = form.DM.CreateObject(form.Contract.Descriptor);
                other.SetValue("Number", "K-2");
                form.ucNavigator.SetDMObject(other);
                Assert.Equal("K-2", Example.Find<TextEdit>(form, "te_Contract_Number").EditValue);
                Assert.Null(Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem").EditValue);
                Assert.Null(gc.MainView.Tag);
                Assert.Equal(GridControl.InvalidRowHandle, ((ColumnView)gc.MainView).GetRowHandle(0));
            }
        }

        /// <summary>
        /// Each edit in an editor is written straight into the object and counted once by the host,
        /// so one text edit and one lookup choice give 2 changes, which the title shows.
        /// </summary>
        [Fact]
        public void EditsReachTheObjectAndTheHost()
        {
            using (MainForm form = Example.Show())
            {
                Example.Find<TextEdit>(form, "te_Contract_Number").EditValue = "K-7";
                Assert.Equal("K-7", form.Contract.GetValue("Number"));
                Assert.Equal(1, form.ChangesCount);
                // The DataManager's second UnitSystem object is used, which is not the contract's
                // current unit system.
                DMObject fieldUnits = form.DM.GetObjects(form.DM.DataModel.FindEntity("UnitSystem"))[1];
                Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem").EditValue = fieldUnits;
                Assert.Same(fieldUnits, form.Contract.GetLink("UnitSystem").Target);
                Assert.Equal(2, form.ChangesCount);
                Assert.Contains("2 changes", form.Text);
            }
        }

        /// <summary>
        /// A grid cell is left mid-edit with "Cas" while the data is changed directly on the
        /// objects. Every other view redraws, but the pending cell text survives the refresh.
        /// </summary>
        [Fact]
        public void ChangesMadeAnywhereAreShownByEveryViewOfTheObject()
        {
            using (MainForm form = Example.Show())
            {
                form.ucNavigator.ActiveItem = form.ucNavigator.Items[1];
                DMObject casing = form.Contract.GetList("Products")[1];
                DataGridView grid = Example.Find<GridControl>(form, "gc_Contract_Products").Controls.OfType<DataGridView>().First();
                grid.CurrentCell = grid.Rows[1].Cells[0];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "Cas";
                form.Contract.SetValue("Number", "K-XYZ");
                casing.SetValue("Name", "Casing 2");
                casing.SetValue("Price", 900m);
                form.Contract.GetLink("UnitSystem").Target.SetValue("Name", "SI units");
                // Controls[0].Text reads the text the editor shows rather than its EditValue.
                Assert.Equal("K-XYZ", Example.Find<TextEdit>(form, "te_Contract_Number").Controls[0].Text);
                Assert.Equal("Casing 2", Example.Find<TreeList>(form, "tl_Contract_Products").Nodes[1].Text);
                Assert.Equal("SI units", Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem").Controls[0].Text);
                // Column 1 of the product grid shows Price.
                Assert.Equal(900m, grid.Rows[1].Cells[1].Value);
                Assert.Equal("Cas", grid.EditingControl.Text);

                // a freed form no longer follows the data
                form.ucNavigator.FreeCustomControls();
                form.Contract.SetValue("Number", "K-1");
                // EditValue keeps the value it had when the form was freed.
                Assert.Equal("K-XYZ", Example.Find<TextEdit>(form, "te_Contract_Number").EditValue);
            }
        }

        /// <summary>
        /// A button tagged Execute_References on the lookup makes the navigator call
        /// fReferences.Execute with the DataManager, the category type of the linked object and
        /// that object.
        /// </summary>
        [Fact]
        public void ReferencesButtonOpensTheCallersEditorWithTheHostDetached()
        {
            using (MainForm form = Example.Show())
            {
                LookUpEdit lookUp = Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem");
                EditorButton button = new EditorButton() { Tag = "Execute_References" };
                lookUp.Properties.Buttons.Add(button);
                DMObject si = form.Contract.GetLink("UnitSystem").Target;
                // This change is made while the references editor is running. It is not counted,
                // because the host is detached until the editor returns.
                fReferences.OnExecute = () => si.SetValue("Name", "SI units");
                try
                {
                    lookUp.PerformClick(button);
                }
                finally
                {
                    // The static hook is reset even on failure so later tests do not run it.
                    fReferences.OnExecute = null;
                }
                Assert.Equal(new object[] { form.DM, typeof(UnitSystem), si }, fReferences.Received);
                Assert.Equal(0, form.ChangesCount);
                si.SetValue("Name", "SI");
                // Once the editor has returned the host is attached again, so the same kind of
                // change now counts.
                Assert.Equal(1, form.ChangesCount);
            }
        }

        /// <summary>
        /// IsDataCorrect reports the first problem it finds and moves the caret to the editor that
        /// shows the faulty member.
        /// </summary>
        [Fact]
        public void IsDataCorrectFocusesTheBadAttributeOrLink()
        {
            using (MainForm form = Example.Show())
            {
                NavButton item = form.ucNavigator.Items[0];
                Exception error;
                Assert.True(item.IsDataCorrect(out error));
                Assert.Null(error);

                form.Contract.SetValue("Number", "");
                Assert.False(item.IsDataCorrect(out error));
                Assert.Equal("Number", ((ObjectValueIsNullException)error).Code);
                Assert.Same(Example.Find<TextEdit>(form, "te_Contract_Number"), Example.ActiveEditor(item.NavItem.ItemCustomForm));

                form.Contract.SetValue("Number", "K-1");
                form.Contract.GetLink("UnitSystem").Target = null;
                Assert.False(item.IsDataCorrect(out error));
                // The message fills err_fmt_RelationShipIsMandatory with the relationship caption
                // "Unit system" as {0} and the object's number "K-1" as {1}.
                Assert.Equal("The relationship \"Unit system\" is mandatory for the object \"K-1\".", error.Message);
                Assert.Same(Example.Find<LookUpEdit>(form, "lue_Contract_UnitSystem"), Example.ActiveEditor(item.NavItem.ItemCustomForm));
            }
        }

        /// <summary>
        /// Undoing a ValueChanged brings the user to where the value is edited: the editor for a
        /// contract attribute, and for a product the grid row, its column and the grid itself.
        /// </summary>
        [Fact]
        public void UndoFocusesTheEditorOrGridCellOfTheModification()
        {
            using (MainForm form = Example.Show())
            {
                form.Contract.SetValue("Number", "K-9");
                // The second argument is passed as null here.
                form.ucNavigator.Items[0].UndoModification(new ValueChanged(form.Contract, form.Contract.Descriptor.FindAttribute("Number")), null);
                Assert.Same(Example.Find<TextEdit>(form, "te_Contract_Number"), Example.ActiveEditor(form.ucNavigator.Items[0].NavItem.ItemCustomForm));

                DMObject casing = form.Contract.GetList("Products")[1];
                form.ucNavigator.Items[1].UndoModification(new ValueChanged(casing, casing.Descriptor.FindAttribute("Price")), null);
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                ColumnView view = (ColumnView)gc.MainView;
                Assert.Same(casing, view.GetFocusedRow());
                Assert.Equal("gcol_Product_Price", view.FocusedColumn.Name);
                Assert.Same(gc, form.ucNavigator.Items[1].NavItem.ItemCustomForm.ActiveControl);
            }
        }

        /// <summary>
        /// Moving focus in the products grid or tree sets the view's Tag to the focused product.
        /// The packages grid then follows that product and focuses its first package.
        /// </summary>
        [Fact]
        public void FocusChangesRunTheHooksAndDependentGridsFollow()
        {
            using (MainForm form = Example.Show())
            {
                DMObjectList products = form.Contract.GetList("Products");
                GridControl packages = Example.Find<GridControl>(form, "gc_Product_Packages");
                ColumnView view = (ColumnView)Example.Find<GridControl>(form, "gc_Contract_Products").MainView;
                view.FocusedRowHandle = 2;
                Assert.Same(products[2], view.Tag);
                Assert.Same(products[2].GetList("Packages")[0], ((ColumnView)packages.MainView).GetFocusedRow());

                TreeList tl = Example.Find<TreeList>(form, "tl_Contract_Products");
                // The node is reached through the Tag of the top-level node at index 1.
                tl.FocusedNode = tl.Nodes[1].Tag as DevExpress.XtraTreeList.Nodes.TreeListNode;
                Assert.Same(products[1], tl.Tag);
            }
        }

        /// <summary>
        /// The form is built without being shown. InitializeForm on the outer form must hand the
        /// DataManager on to the nested form.
        /// </summary>
        [Fact]
        public void NestedFormsAreInitialisedWithTheirParentAndSaveSettingsUnderIt()
        {
            using (MainForm form = new MainForm())
            using (TestOuterForm outer = new TestOuterForm())
            {
                outer.InitializeForm(form.ucNavigator, null, form.DM, null, null, null);
                Assert.Same(form.DM, outer.Inner.DataManager);
                try
                {
                    outer.Inner.vgc_Record.RecordWidth = 120;
                    outer.Inner.vgc_Record.RowHeaderWidth = 80;
                    outer.SaveSettings();
                    // The file path nests the assembly, outer form, inner form and grid names
                    // under the local application data folder.
                    Assert.True(System.IO.File.Exists(Application.LocalUserAppDataPath + "\\NavigatorTests\\TestOuter\\TestInner\\vgc_Record.xml"));
                    // RecordWidth is changed so that LoadSettings has to restore it from the file.
                    outer.Inner.vgc_Record.RecordWidth = 1;
                    outer.LoadSettings();
                    Assert.Equal(120, outer.Inner.vgc_Record.RecordWidth);
                    Assert.Equal(80, outer.Inner.vgc_Record.RowHeaderWidth);
                }
                finally
                {
                    // The settings files are deleted even if an assertion fails, so later runs
                    // start without them.
                    Example.DeleteSettings("NavigatorTests");
                }
            }
        }
    }
}

/*
 * Exercises the navigator on the example form: one item per button, selecting items by mouse or by
 * category, showing and hiding group panels and the tree pane, saving item settings, and releasing
 * forms. Each test shows a fresh form and disposes it at the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList;
using Kernel.Data;
using Navigator;
using NavigatorExample;
using Xunit;

namespace NavigatorTests
{
    public class NavigatorTests
    {
        /// <summary>
        /// Items follow the button order, each with its own form type. Only the first item is
        /// active and visible after start-up.
        /// </summary>
        [Fact]
        public void BuildsOneItemPerButtonAndShowsTheFirst()
        {
            using (MainForm form = Example.Show())
            {
                uc_Navigator navigator = form.ucNavigator;
                Assert.Equal(2, navigator.Items.Count);
                Assert.IsType<uc_ContractForm>(navigator.Items[0].NavItem.ItemCustomForm);
                Assert.IsType<uc_ProductsForm>(navigator.Items[1].NavItem.ItemCustomForm);
                Assert.Equal("Products", navigator.Items[1].NavItem.Caption);
                Assert.Equal("niw_Contract", navigator.Items[0].NavItem.ItemCustomForm.Name);
                // The group's item panel keeps its NavBarControl in Tag.
                Assert.IsType<NavBarControl>(Example.Find<PanelControl>(form, "groupItems_Contract").Tag);
                Assert.Same(navigator.Items[0], navigator.ActiveItem);
                Assert.True(navigator.Items[0].NavItem.Visible);
                Assert.False(navigator.Items[1].NavItem.Visible);
            }
        }

        /// <summary>
        /// Hovering shows the hand cursor, and clicking restores the default cursor, makes the item
        /// active and hides the previous item.
        /// </summary>
        [Fact]
        public void HoverAndClickSelectAButtonAndHideThePreviousItem()
        {
            using (MainForm form = Example.Show())
            {
                PanelControl button = Example.Find<PanelControl>(form, "navItem_Products");
                Example.Raise(button, "OnMouseEnter", EventArgs.Empty);
                Assert.Equal(Cursors.Hand, button.Cursor);
                Example.Raise(button, "OnClick", EventArgs.Empty);
                Assert.Same(form.ucNavigator.Items[1], form.ucNavigator.ActiveItem);
                Assert.Equal(Cursors.Default, button.Cursor);
                Assert.True(form.ucNavigator.Items[1].NavItem.Visible);
                Assert.False(form.ucNavigator.Items[0].NavItem.Visible);
                // the group of the selected item can't be collapsed
                Assert.False(Example.Find<NavBarControl>(form, "nbc_Contract").ExplorerBarShowGroupButtons);
            }
        }

        /// <summary>
        /// Expanding or collapsing a group shows or hides its item panel.
        /// </summary>
        [Fact]
        public void GroupsShowAndHideTheirPanelsAndTheTreePaneHides()
        {
            using (MainForm form = Example.Show())
            {
                NavBarControl navBar = Example.Find<NavBarControl>(form, "nbc_Contract");
                PanelControl group = Example.Find<PanelControl>(form, "groupItems_Contract");
                navBar.Groups[0].Expanded = false;
                Assert.False(group.Visible);
                navBar.Groups[0].Expanded = true;
                Assert.True(group.Visible);
                // double-click toggles the pressed group only where group buttons are shown
                Example.Raise(navBar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Example.Raise(navBar, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                // Group buttons are off by default, so the double-click does nothing.
                Assert.True(group.Visible);
                navBar.ExplorerBarShowGroupButtons = true;
                Example.Raise(navBar, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                Assert.False(group.Visible);

                // TreeItemsVisible reads back what was set and drives the uc_TreeItems control's
                // visibility.
                form.ucNavigator.TreeItemsVisible = false;
                Assert.False(form.ucNavigator.TreeItemsVisible);
                Assert.False(Example.Find<uc_TreeItems>(form, "uc_TreeItems").Visible);
                form.ucNavigator.TreeItemsVisible = true;
                Assert.True(Example.Find<uc_TreeItems>(form, "uc_TreeItems").Visible);
            }
        }

        /// <summary>
        /// Focusing an object by its category type activates the item that shows that category,
        /// hides the tree pane, focuses the object's row and makes its grid the active control.
        /// </summary>
        [Fact]
        public void SetFocusedObjectSelectsTheCategoryItemAndFocusesTheRow()
        {
            using (MainForm form = Example.Show())
            {
                DMObject casing = form.Contract.GetList("Products")[1];
                form.ucNavigator.SetFocusedObject(typeof(Product), casing);
                Assert.Same(form.ucNavigator.Items[1], form.ucNavigator.ActiveItem);
                Assert.False(form.ucNavigator.TreeItemsVisible);
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                Assert.Same(casing, ((ColumnView)gc.MainView).GetFocusedRow());
                Assert.Same(gc, form.ucNavigator.Items[1].NavItem.ItemCustomForm.ActiveControl);
                // No item shows WDP, so the category cannot be selected.
                Assert.False(form.ucNavigator.SelectCategory(typeof(WDP)));
            }
        }

        /// <summary>
        /// SaveItemsSettings and LoadItemsSettings round-trip each item form's controls, here a
        /// split container's position and collapsed state.
        /// </summary>
        [Fact]
        public void ItemSettingsAreSavedAndLoadedPerForm()
        {
            using (MainForm form = Example.Show())
            {
                SplitContainerControl scc = Example.Find<SplitContainerControl>(form, "scc_Products");
                try
                {
                    scc.SplitterPosition = 300;
                    scc.Collapsed = true;
                    form.ucNavigator.SaveItemsSettings();
                    // Both values are changed so that loading has to restore them.
                    scc.SplitterPosition = 200;
                    scc.Collapsed = false;
                    form.ucNavigator.LoadItemsSettings();
                    Assert.Equal(300, scc.SplitterPosition);
                    Assert.True(scc.Collapsed);
                }
                finally
                {
                    // The saved files are removed even when an assertion fails.
                    Example.DeleteSettings("NavigatorExample");
                }
            }
        }

        /// <summary>
        /// Once FreeCustomControls has run, SetDMObject no longer reaches the grid or the tree,
        /// which keep the products they had before.
        /// </summary>
        [Fact]
        public void FreedFormsStopReading()
        {
            using (MainForm form = Example.Show())
            {
                GridControl gc = Example.Find<GridControl>(form, "gc_Contract_Products");
                TreeList tl = Example.Find<TreeList>(form, "tl_Contract_Products");
                object focusedProduct = gc.MainView.Tag;
                Assert.NotNull(focusedProduct);
                form.ucNavigator.FreeCustomControls();
                DMObject other = form.DM.CreateObject(form.Contract.Descriptor);
                // The other contract gets a product so that the grid would have something new to
                // show if it were still reading.
                other.GetList("Products").New();
                form.ucNavigator.SetDMObject(other);
                Assert.Same(focusedProduct, gc.MainView.Tag);
                Assert.Same(form.Contract.GetList("Products")[0], tl.Tag);
            }
        }
    }
}

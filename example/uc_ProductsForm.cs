/*
 * Products page: a split view with the contract's products grid on the left and a packages grid on
 * the right that follows the focused product row.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Kernel.Data;
using Navigator;

namespace NavigatorExample
{
    // Форма продуктов контракта: грид продуктов и грид упаковок активного продукта
    public class uc_ProductsForm : uc_NavItemForm
    {
        private SplitContainerControl scc_Products;
        private GridControl gc_Contract_Products;
        private GridView gv_Products;
        private GridControl gc_Product_Packages;
        private GridView gv_Packages;

        public uc_ProductsForm()
        {
            InitializeComponent();
        }

        // Грид упаковок показывает активный продукт
        protected override DMObject DoGetCustomComponentObject(Component aComponent, ref bool handled)
        {
            // Only the packages grid is handled; its object is the focused product row, or null
            // when no row is focused or the row is not a DMObject.
            handled = aComponent == gc_Product_Packages;
            return handled ? gv_Products.GetFocusedRow() as DMObject : null;
        }
        protected override void DoGridFocusedRowChanged(GridControl gc)
        {
            // Self-assignment runs the Object setter again when focus moves in the products grid;
            // focus changes in other grids are ignored.
            if (gc == gc_Contract_Products)
                Object = Object;
        }

        private static GridColumn NewColumn(string name, string caption)
        {
            return new GridColumn() { Name = name, Caption = caption };
        }

        private void InitializeComponent()
        {
            this.scc_Products = new SplitContainerControl();
            this.gc_Contract_Products = new GridControl();
            this.gv_Products = new GridView();
            this.gc_Product_Packages = new GridControl();
            this.gv_Packages = new GridView();
            RepositoryItemButtonEdit rie_Datasheet = new RepositoryItemButtonEdit();
            rie_Datasheet.Buttons.Add(new EditorButton() { Tag = "Call_WebBrowser" });
            GridColumn gcol_Product_UnitSystem = NewColumn("gcol_Product_UnitSystem", "Unit system");
            gcol_Product_UnitSystem.OptionsColumn.AllowEdit = false;
            this.SuspendLayout();
            // 
            // gv_Products
            // 
            this.gv_Products.Columns.AddRange(new GridColumn[] {
                NewColumn("gcol_Product_Name", "Name"),
                NewColumn("gcol_Product_Price", "Price"),
                gcol_Product_UnitSystem,
                new GridColumn() { Name = "gcol_Product_Note", Caption = "Note", ColumnEdit = new RepositoryItemMemoEdit() },
                new GridColumn() { Name = "gcol_Product_Datasheet", Caption = "Datasheet", ColumnEdit = rie_Datasheet } });
            this.gv_Products.OptionsView.ShowGroupPanel = false;
            // 
            // gc_Contract_Products
            // 
            this.gc_Contract_Products.Dock = DockStyle.Fill;
            this.gc_Contract_Products.MainView = this.gv_Products;
            this.gc_Contract_Products.Name = "gc_Contract_Products";
            this.gc_Contract_Products.EmbeddedNavigator.Buttons.CustomButtons.AddRange(new NavigatorCustomButton[] {
                new NavigatorCustomButton() { Tag = "CreateCopyRow" },
                new NavigatorCustomButton() { Tag = "RowAutoHeight" },
                new NavigatorCustomButton() { Tag = "GroupByBox" },
                new NavigatorCustomButton() { Tag = "ClearGrouping" },
                new NavigatorCustomButton() { Tag = "Show_RepresentativeOffices_Object" } });
            // 
            // gv_Packages
            // 
            this.gv_Packages.Columns.AddRange(new GridColumn[] {
                NewColumn("gcol_ProductPackage_Name", "Package"),
                NewColumn("gcol_ProductPackage_Quantity", "Quantity") });
            this.gv_Packages.OptionsView.ShowGroupPanel = false;
            // 
            // gc_Product_Packages
            // 
            this.gc_Product_Packages.Dock = DockStyle.Fill;
            this.gc_Product_Packages.MainView = this.gv_Packages;
            this.gc_Product_Packages.Name = "gc_Product_Packages";
            // 
            // scc_Products
            // 
            this.scc_Products.Dock = DockStyle.Fill;
            this.scc_Products.Name = "scc_Products";
            this.scc_Products.Panel1.Controls.Add(this.gc_Contract_Products);
            this.scc_Products.Panel2.Controls.Add(this.gc_Product_Packages);
            this.scc_Products.SplitterPosition = 420;
            // 
            // uc_ProductsForm
            // 
            this.Controls.Add(this.scc_Products);
            this.Name = "uc_ProductsForm";
            this.ResumeLayout(false);
        }
    }
}

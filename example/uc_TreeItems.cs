/*
 * Supplies the navigator with its items: one Contract group holding a Contract button and a
 * Products button, the image list for them, and the data types each button covers. Buttons are
 * read from the Tag of the two item panels, so an entry of Items is null unless that Tag holds a
 * NavButton.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataModel;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using Kernel.Data;
using Navigator;

namespace NavigatorExample
{
    // Дерево элементов навигатора: группа "Contract" с двумя кнопками
    public class uc_TreeItems : UserControl, ITreeItems
    {
        private XtraScrollableControl xsc_Items;
        private NavBarControl nbc_Contract;
        private NavBarGroup nbg_Contract;
        private PanelControl groupItems_Contract;
        private PanelControl navItem_Contract;
        private PanelControl navItem_Products;
        private ImageList ImageList_Items;

        public uc_TreeItems()
        {
            InitializeComponent();
        }

        public NavButton InitItem()
        {
            return navItem_Contract.Tag as NavButton;
        }
        public Control ItemsControl()
        {
            return this;
        }
        public ImageList ItemsImages()
        {
            return ImageList_Items;
        }
        public List<NavButton> Items()
        {
            return new List<NavButton>() { navItem_Contract.Tag as NavButton, navItem_Products.Tag as NavButton };
        }
        public UserControl SelfControl()
        {
            return this;
        }
        public void SetDMObject(DMObject dmObject)
        {
            foreach (NavButton nb in Items())
                nb.DMObject = dmObject;
        }
        public XtraScrollableControl ScrollControl()
        {
            return xsc_Items;
        }
        // Категории данных, которые показывает кнопка
        public List<Type> GetButtonCategory(NavButton button)
        {
            // Any button other than the Contract one, null included, maps to Product and
            // ProductPackage.
            if (button == navItem_Contract.Tag)
                return new List<Type>() { typeof(Contract) };
            return new List<Type>() { typeof(Product), typeof(ProductPackage) };
        }
        public NavButton FindButtonByCategory(Type typeCategory)
        {
            // Returns the first match in Items order, Contract then Products; a type in neither
            // list, such as UnitSystem, gives null.
            return Items().Find(nb => GetButtonCategory(nb).Contains(typeCategory));
        }
        public void UpdateCustomControls(object sender, EventArgs e) { }

        /// <summary>
        /// Top-docked controls stack in reverse order of adding, so navItem_Contract, added second,
        /// sits above navItem_Products, and the group bar sits above its item panel. The panel's
        /// height of 84 fits two items of 42.
        /// </summary>
        private void InitializeComponent()
        {
            this.xsc_Items = new XtraScrollableControl();
            this.nbc_Contract = new NavBarControl();
            this.nbg_Contract = new NavBarGroup();
            this.groupItems_Contract = new PanelControl();
            this.navItem_Contract = new PanelControl();
            this.navItem_Products = new PanelControl();
            this.ImageList_Items = new ImageList();
            // 
            // ImageList_Items
            // 
            this.ImageList_Items.ImageSize = new Size(32, 32);
            this.ImageList_Items.Images.Add(new Bitmap(32, 32));
            this.ImageList_Items.Images.Add(new Bitmap(32, 32));
            // 
            // nbc_Contract
            // 
            this.nbc_Contract.ActiveGroup = this.nbg_Contract;
            this.nbc_Contract.Dock = DockStyle.Top;
            this.nbc_Contract.Groups.AddRange(new NavBarGroup[] { this.nbg_Contract });
            this.nbc_Contract.Name = "nbc_Contract";
            this.nbc_Contract.Size = new Size(300, 41);
            // 
            // nbg_Contract
            // 
            this.nbg_Contract.Caption = "Contract";
            this.nbg_Contract.Expanded = true;
            this.nbg_Contract.Name = "nbg_Contract";
            this.nbg_Contract.Tag = "groupItems_Contract";
            // 
            // groupItems_Contract
            // 
            this.groupItems_Contract.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupItems_Contract.Controls.Add(this.navItem_Products);
            this.groupItems_Contract.Controls.Add(this.navItem_Contract);
            this.groupItems_Contract.Dock = DockStyle.Top;
            this.groupItems_Contract.Name = "groupItems_Contract";
            this.groupItems_Contract.Size = new Size(300, 84);
            this.groupItems_Contract.Tag = "nbc_Contract";
            // 
            // navItem_Contract
            // 
            this.navItem_Contract.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.navItem_Contract.Dock = DockStyle.Top;
            this.navItem_Contract.Name = "navItem_Contract";
            this.navItem_Contract.Size = new Size(300, 42);
            this.navItem_Contract.Tag = "Caption=Contract;Control=uc_ContractForm;ImageIndex=0";
            // 
            // navItem_Products
            // 
            this.navItem_Products.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.navItem_Products.Dock = DockStyle.Top;
            this.navItem_Products.Name = "navItem_Products";
            this.navItem_Products.Size = new Size(300, 42);
            this.navItem_Products.Tag = "Caption=Products;Control=uc_ProductsForm;ImageIndex=1";
            // 
            // xsc_Items
            // 
            this.xsc_Items.Controls.Add(this.groupItems_Contract);
            this.xsc_Items.Controls.Add(this.nbc_Contract);
            this.xsc_Items.Dock = DockStyle.Fill;
            this.xsc_Items.Name = "xsc_Items";
            // 
            // uc_TreeItems
            // 
            this.Controls.Add(this.xsc_Items);
            this.Name = "uc_TreeItems";
            this.Size = new Size(300, 400);
        }
    }
}

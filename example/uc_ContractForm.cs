/*
 * Contract page of the navigator: a column of labelled editors for the contract's fields and unit
 * system, a products tree, and a check of the required values.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using Kernel.Data;
using Navigator;

namespace NavigatorExample
{
    // Форма контракта: редакторы атрибутов и связи, дерево продуктов
    public class uc_ContractForm : uc_NavItemForm
    {
        private TextEdit te_Contract_Number;
        private ButtonEdit be_Contract_Email;
        private ButtonEdit be_Contract_Site;
        private LookUpEdit lue_Contract_UnitSystem;
        private DateEdit de_Contract_Date;
        private TreeList tl_Contract_Products;

        public uc_ContractForm()
        {
            InitializeComponent();
        }

        // Номер и система единиц контракта обязательны
        protected override void CheckData()
        {
            // With no bound object there is nothing to check and no error is raised.
            if (Object == null)
                return;
            // A null Number and an empty string both fail this check.
            if (string.IsNullOrEmpty(Object.GetValue("Number") as string))
                Raise_ObjectValueIsNullException(Object, "Number");
            DMLink link = Object.GetLink("UnitSystem");
            if (link.Target == null)
                Raise_DMLinkMandatoryException(Object, link.Descriptor, link);
        }

        /// <summary>
        /// The label sits at x 10, three pixels lower than the 21-pixel editor at x 120, so its
        /// text lines up; callers space rows 30 pixels apart.
        /// </summary>
        private void AddEditor(string caption, Control editor, int top)
        {
            Controls.Add(new Label() { Text = caption, Location = new Point(10, top + 3), AutoSize = true });
            editor.Location = new Point(120, top);
            editor.Size = new Size(300, 21);
            Controls.Add(editor);
        }

        /// <summary>
        /// The products tree is resized after AddEditor because AddEditor gives every editor a
        /// single-line height of 21.
        /// </summary>
        private void InitializeComponent()
        {
            this.te_Contract_Number = new TextEdit() { Name = "te_Contract_Number" };
            this.be_Contract_Email = new ButtonEdit() { Name = "be_Contract_Email" };
            this.be_Contract_Email.Properties.Buttons.Add(new EditorButton() { Tag = "Call_MailAgent" });
            this.be_Contract_Site = new ButtonEdit() { Name = "be_Contract_Site" };
            this.be_Contract_Site.Properties.Buttons.Add(new EditorButton() { Tag = "Call_WebBrowser" });
            this.lue_Contract_UnitSystem = new LookUpEdit() { Name = "lue_Contract_UnitSystem" };
            this.de_Contract_Date = new DateEdit() { Name = "de_Contract_Date" };
            this.tl_Contract_Products = new TreeList() { Name = "tl_Contract_Products" };
            this.SuspendLayout();
            this.AddEditor("Number", this.te_Contract_Number, 10);
            this.AddEditor("E-mail", this.be_Contract_Email, 40);
            this.AddEditor("Site", this.be_Contract_Site, 70);
            this.AddEditor("Unit system", this.lue_Contract_UnitSystem, 100);
            this.AddEditor("Date", this.de_Contract_Date, 130);
            this.AddEditor("Products", this.tl_Contract_Products, 160);
            this.tl_Contract_Products.Size = new Size(300, 150);
            this.Name = "navItem_well_Contract";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Builds a small contract data set in memory and shows it in a navigator window. CreateData
 * defines the model and fills a DataManager before any handler is subscribed to it, so the initial
 * values are not counted as changes. The constructor then hands the manager and the contract to
 * uc_Navigator and subscribes Eh_DataChanged to the manager. Each modification raises
 * ChangesCount, rewrites the title and asks the navigator to refresh its custom controls, which
 * also runs on every Application.Idle from Load until disposal. The form closes only after every
 * navigator item reports correct data, and only then are item settings saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataModel;
using Kernel.Configuration;
using Kernel.Data;
using Kernel.Description;
using Navigator;

namespace NavigatorExample
{
    // Программа, которая вызывает навигатор: данные контракта и окно с навигатором
    public class MainForm : Form
    {
        public readonly DataManager DM;
        public readonly Contract Contract;
        public readonly uc_Navigator ucNavigator;
        /// <summary>
        /// Number of modifications seen since start; it only grows and is shown in the window
        /// title.
        /// </summary>
        public int ChangesCount;

        public MainForm()
        {
            // CreateData must run first, because the navigator constructor on the next line needs
            // both the manager and the contract it returns.
            DM = CreateData(out Contract);
            ucNavigator = new uc_Navigator(this, "Contract", null, new uc_TreeItems(), DM, null, Contract, Eh_DataChanged);
            Controls.Add(ucNavigator);
            DM.DataChanged += Eh_DataChanged;
            ClientSize = new Size(1000, 600);
            UpdateTitle();
            // Item settings are loaded once the form has loaded, and the idle refresh starts only
            // from then on.
            Load += (s, e) => { ucNavigator.LoadItemsSettings(); Application.Idle += Application_Idle; };
            FormClosing += MainForm_FormClosing;
            // Application.Idle is a static event, so the handler is removed on dispose; otherwise
            // the event would keep a reference to this form.
            Disposed += (s, e) => Application.Idle -= Application_Idle;
        }

        private static DataManager CreateData(out Contract contract)
        {
            Model model = new Model();
            Entity unitSystem = model.AddEntity("UnitSystem", "Unit system", typeof(UnitSystem));
            unitSystem.AddAttribute("Name", typeof(string));
            Entity contractEntity = model.AddEntity("Contract", "Contract", typeof(Contract));
            contractEntity.AddAttribute("Number", typeof(string));
            contractEntity.AddAttribute("Email", typeof(string));
            contractEntity.AddAttribute("Site", typeof(string));
            contractEntity.AddAttribute("Date", typeof(DateTime));
            Entity product = model.AddEntity("Product", "Product", typeof(Product));
            product.AddAttribute("Name", typeof(string));
            product.AddAttribute("Price", typeof(decimal));
            product.AddAttribute("Note", typeof(string));
            product.AddAttribute("Datasheet", typeof(string));
            Entity package = model.AddEntity("ProductPackage", "Product package", typeof(ProductPackage));
            package.AddAttribute("Name", typeof(string));
            package.AddAttribute("Quantity", typeof(int));
            // The code UnitSystem is used for two relationships; lookups by code also match the
            // holder entity, so the contract's link and the product's link do not clash.
            model.AddRelationShip("UnitSystem", "Unit system", unitSystem, contractEntity, eRoleType.Owner);
            model.AddRelationShip("UnitSystem", "Unit system", unitSystem, product, eRoleType.Owner);
            model.AddRelationShip("Products", "Products", contractEntity, product, eRoleType.DependentOwner);
            model.AddRelationShip("Packages", "Packages", product, package, eRoleType.DependentOwner);

            DataManager dm = new DataManager(model);
            DMObject si = dm.CreateObject(unitSystem);
            si.SetValue("Name", "SI");
            // The second unit system is not linked to anything here; it exists only as a further
            // object of that entity.
            dm.CreateObject(unitSystem).SetValue("Name", "Oil field units");
            contract = (Contract)dm.CreateObject(contractEntity);
            contract.SetValue("Number", "K-2026/01");
            contract.SetValue("Email", "supply@oilfield.example");
            contract.SetValue("Site", "oilfield.example");
            contract.SetValue("Date", new DateTime(2026, 1, 15));
            contract.GetLink("UnitSystem").Target = si;
            string[] names = { "Drill pipe", "Casing", "Drilling mud" };
            decimal[] prices = { 1200.50m, 860m, 45.90m };
            // Each pass adds one product to the contract's list, links it to SI and gives it one
            // package; quantities come out as 10, 20 and 30 for i = 0, 1, 2.
            for (int i = 0; i < names.Length; i++)
            {
                DMObject p = contract.GetList("Products").New();
                p.SetValue("Name", names[i]);
                p.SetValue("Price", prices[i]);
                p.GetLink("UnitSystem").Target = si;
                DMObject pp = p.GetList("Packages").New();
                pp.SetValue("Name", "Bundle");
                pp.SetValue("Quantity", 10 * (i + 1));
            }
            return dm;
        }

        private void Eh_DataChanged(object sender, CustomModification modification)
        {
            ChangesCount++;
            UpdateTitle();
            ucNavigator.UpdateCustomControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes the navigator's custom controls whenever the message queue goes idle, not only
        /// after data changes.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            ucNavigator.UpdateCustomControls(this, EventArgs.Empty);
        }

        private void UpdateTitle()
        {
            Text = string.Format("Navigator example - {0} changes", ChangesCount);
        }

        // Перед закрытием проверяются данные и сохраняются настройки
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Exception checkException;
            // The first item that fails its check is made active, its message is shown and closing
            // is cancelled; later items are not checked and settings are not saved.
            foreach (NavButton nb in ucNavigator.Items)
                if (!nb.IsDataCorrect(out checkException))
                {
                    ucNavigator.ActiveItem = nb;
                    MessageBox.Show(checkException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            ucNavigator.SaveItemsSettings();
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}

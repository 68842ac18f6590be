/*
 * Shows one navigation-bar group above a panel that hosts a form built at run time from a given
 * type. The constructor creates that form, places it in the panel and initializes it with the
 * navigator, data manager and change handler. Every public method after that forwards its call to
 * the hosted form: freeing, updating controls, undo, and data checks.
 */
using System;
using DataModel;

namespace Navigator
{
	public class uc_NavItem : System.Windows.Forms.UserControl
	{
		public string Caption
		{
			get { return nbg_Item.Caption; }
			set { nbg_Item.Caption = value; }
		}

		/// <summary>
		/// Set by the constructor; every forwarding method dereferences it.
		/// </summary>
		public uc_NavItemForm ItemCustomForm;

		#region Windows Controls

		DevExpress.XtraNavBar.NavBarControl nbc_Item;
		private System.ComponentModel.IContainer components;
		public uc_NavItem(uc_Navigator parentNavigator, Kernel.Data.DataManager dm, DataModel.WDP wdp, Kernel.Data.DataChangedEventHandler eh_DataChanged,
			System.Windows.Forms.ImageList images, int imageIndex, string caption, Type typeNavItem)
		{
			InitializeComponent();
			// Stays hidden until Visible is set, then fills its parent.
			this.Visible = false;
			this.Dock = System.Windows.Forms.DockStyle.Fill;

			nbg_Item.Caption = caption;
			nbc_Item.LargeImages = images;
			nbg_Item.LargeImageIndex = imageIndex;
			// The form is added to Item_Container before InitializeForm runs, so it already has
			// its parent when initialized; Activator.CreateInstance(Type) needs a public
			// parameterless constructor.
			Item_Container.Controls.Add(ItemCustomForm = Activator.CreateInstance(typeNavItem) as uc_NavItemForm);
			ItemCustomForm.InitializeForm(parentNavigator, null, dm, wdp, eh_DataChanged, null);

			// Shortens the form name's prefix, e.g. navItem_well_X becomes niw_X; other names stay
			// unchanged.
			if (this.ItemCustomForm.Name.Contains("navItem_well_"))
			{
				this.ItemCustomForm.Name = this.ItemCustomForm.Name.Replace("navItem_well_", "niw_");				
			}
						
		}

	
		/// <summary>
		/// Releases the hosted form's own resources, which is separate from Dispose.
		/// </summary>
		public void FreeCustomControls()
		{
			ItemCustomForm.FreeForm();			
		}

		public void UpdateControls(object sender, EventArgs e)
		{
			ItemCustomForm.UpdateFormControls(sender, e);
		}

		/// <summary>
		/// The returned object is what UndoModification takes back for the same modification.
		/// </summary>
		public object GetUndoInfo(Kernel.Data.CustomModification modification)
		{
			return ItemCustomForm.GetUndoInfo(modification);
		}

		public bool IsDataCorrect(out Exception checkException)
		{
			checkException = null;
			return ItemCustomForm.IsDataCorrect(out checkException);		
		}

		public void UndoModification(Kernel.Data.CustomModification modification, object undoInfo)
		{
			ItemCustomForm.UndoModification(modification,undoInfo);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	
		#endregion

		#region Designer generated code
		private DevExpress.XtraNavBar.NavBarGroup nbg_Item;
		private DevExpress.XtraEditors.PanelControl Item_Container;
		private System.Windows.Forms.Panel nbc_Item_Container;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.nbc_Item = new DevExpress.XtraNavBar.NavBarControl();
			this.nbg_Item = new DevExpress.XtraNavBar.NavBarGroup();
			this.Item_Container = new DevExpress.XtraEditors.PanelControl();
			this.nbc_Item_Container = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.nbc_Item)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Item_Container)).BeginInit();
			this.nbc_Item_Container.SuspendLayout();
			this.SuspendLayout();
			// 
			// nbc_Item
			// 
			this.nbc_Item.ActiveGroup = this.nbg_Item;
			this.nbc_Item.Dock = System.Windows.Forms.DockStyle.Top;
			this.nbc_Item.ExplorerBarShowGroupButtons = false;
			this.nbc_Item.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
																					  this.nbg_Item});
			this.nbc_Item.Location = new System.Drawing.Point(0, 0);
			this.nbc_Item.Name = "nbc_Item";
			this.nbc_Item.OptionsNavPane.ExpandedWidth = 298;
			this.nbc_Item.Size = new System.Drawing.Size(710, 41);
			this.nbc_Item.SkinExplorerBarViewScrollStyle = DevExpress.XtraNavBar.SkinExplorerBarViewScrollStyle.ScrollButtons;
			this.nbc_Item.TabIndex = 3;
			// 
			// nbg_Item
			// 
			this.nbg_Item.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.nbg_Item.Appearance.Options.UseFont = true;
			this.nbg_Item.Caption = "";
			this.nbg_Item.Expanded = true;
			this.nbg_Item.LargeImageIndex = 0;
			this.nbg_Item.Name = "nbg_Item";
			// 
			// Item_Container
			// 
			this.Item_Container.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.Item_Container.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Item_Container.Location = new System.Drawing.Point(3, 0);
			this.Item_Container.Name = "Item_Container";
			this.Item_Container.Padding = new System.Windows.Forms.Padding(18, 5, 5, 5);
			this.Item_Container.Size = new System.Drawing.Size(704, 442);
			this.Item_Container.TabIndex = 4;
			// 
			// nbc_Item_Container
			// 
			this.nbc_Item_Container.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(235)), ((System.Byte)(236)), ((System.Byte)(239)));
			this.nbc_Item_Container.Controls.Add(this.Item_Container);
			this.nbc_Item_Container.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nbc_Item_Container.Location = new System.Drawing.Point(0, 41);
			this.nbc_Item_Container.Name = "nbc_Item_Container";
			this.nbc_Item_Container.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.nbc_Item_Container.Size = new System.Drawing.Size(710, 445);
			this.nbc_Item_Container.TabIndex = 5;
			// 
			// uc_NavItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(235)), ((System.Byte)(236)), ((System.Byte)(239)));
			this.Controls.Add(this.nbc_Item_Container);
			this.Controls.Add(this.nbc_Item);
			this.DoubleBuffered = true;
			this.Name = "uc_NavItem";
			this.Size = new System.Drawing.Size(710, 486);
			((System.ComponentModel.ISupportInitialize)(this.nbc_Item)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Item_Container)).EndInit();
			this.nbc_Item_Container.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

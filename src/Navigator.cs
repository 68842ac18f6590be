/*
 * Builds a navigation panel whose left side is a tree of buttons and whose right side shows the
 * content for the selected button. uc_Navigator walks the control tree supplied by an ITreeItems.
 * It wraps each PanelControl named "navItem…" in a NavButton, and replaces string Tags on
 * "groupItems…" panels and nav bar groups with the controls those strings name. Each NavButton
 * reads its panel's Tag as key=value settings, creates a uc_NavItem in the split container's
 * second panel, and owner-draws its panel by a Normal/Hot/Selected state. Clicking a non-selected
 * button calls back into uc_Navigator, whose ActiveItem setter deselects the old button before
 * selecting the new one. Most other public members forward to the active item or to every item.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid.Columns;
using System.Collections.Generic;
using Microsoft.Win32;

using Kernel.Data;
using Kernel.Configuration;

using System.Reflection;



using DataModel;
namespace Navigator
{
    #region class NavButton
    /// <summary>
    /// Pairs one PanelControl, used as a custom-painted clickable button, with one uc_NavItem that
    /// holds the content shown while that button is selected.
    /// </summary>
    public class NavButton
    {
        /// <summary>
        /// Order matters here. Button must be set before State, whose setter refreshes it.
        /// ImageList must be set before DetectionParameters, which bounds-checks the image index.
        /// DetectionParameters must run before the uc_NavItem is built, because it fills Caption,
        /// ImageIndex and typeNavItem, which the item constructor receives.
        /// </summary>
        public NavButton(uc_Navigator navigator, DataManager dm, WDP wdp, DataChangedEventHandler eh_DataChanged, XtraScrollableControl sc, Control niControl, PanelControl button, ImageList images, EventHandler ClickEvent)
        {
            this.DM = dm;
            this.Button = button;
            this.ImageList = images;
            this.ScrollControl = sc;
            this.Navigator = navigator;
            this.ButtonClickEvent = ClickEvent;
            this.State = NavButtonState.Normal;
            this.NavItemParentControl = niControl;
            this.Button.Paint += new PaintEventHandler(this.Button_Paint);
            this.Button.Click += new EventHandler(this.Button_Click);
            this.Button.MouseEnter += new EventHandler(this.Button_MouseEnter);
            this.Button.MouseLeave += new EventHandler(this.Button_MouseLeave);
            this.Eh_DataChanged = eh_DataChanged;
            this.DetectionParameters(this.Button.Tag);
            this.NavItem = new uc_NavItem(this.Navigator, this.DM, wdp, this.Eh_DataChanged, this.ImageList, this.ImageIndex, this.Caption, typeNavItem);
            // Every button of a navigator adds its item to the same parent control, so the items
            // are siblings and Select/Deselect decide which one is shown.
            this.NavItemParentControl.Controls.Add(this.NavItem);
        }
        public uc_NavItem NavItem;
        private DevExpress.XtraEditors.PanelControl Button;
        public uc_Navigator Navigator;
        
        
        private Brush TextBrush = Brushes.Black;
        private Brush HotTextBrush = Brushes.Navy;
        private Brush SelectedTextBrush = Brushes.Navy;
    
        private Color HotItemColor = Color.LightGray;
        private Color SelectedItemColor = Color.LightGray;
        /// <summary>
        /// Opaque 235,236,239, the same back colour the designer gives both split panels, so a
        /// Normal button blends into its panel.
        /// </summary>
        private Color ItemColor = Color.FromArgb(0xFF, 0xEB, 0xEC, 0xEF);
        
        private Font Font = new Font("Tahoma", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(1)));
        private Font SelectedFont = new Font("Tahoma", 9.0F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(1)));
        private Font HotFont = new Font("Tahoma", 9.0F, FontStyle.Underline, GraphicsUnit.Point, ((Byte)(1)));
        
        private Control NavItemParentControl;

        
        private EventHandler ButtonClickEvent;
        private XtraScrollableControl ScrollControl;

        private DataChangedEventHandler Eh_DataChanged;

        private Image Image;
        /// <summary>
        /// -1 means no image until the Tag supplies an index; Image stays null and Button_Paint
        /// then skips the image.
        /// </summary>
        private int ImageIndex = -1;
        private string Caption = "";
        private Type typeNavItem;
        private ImageList ImageList;

        private NavButtonState state;
        /// <summary>
        /// The setter changes the cursor and calls Refresh, so every state change repaints the
        /// button at once through Button_Paint.
        /// </summary>
        private NavButtonState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
                if (this.state == NavButtonState.Hot)
                {
                    this.Button.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Button.Cursor = Cursors.Default;
                }
                this.Button.Refresh();
            }
        }

        private DataManager DM;

        /// <summary>
        /// Insets the panel by 1 px, puts a 32x32 image 5 px in and the caption 42 px in, past the
        /// image. Example: a DisplayRectangle of 0,0,200,42 gives a fill of 1,1,198,40, an image at
        /// 6,5 and text at 43,15.
        /// </summary>
        private void Button_Paint(Object sender, PaintEventArgs e)
        {
            Rectangle rect = (sender as PanelControl).DisplayRectangle;
            Rectangle newRect = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height - 2);
            Rectangle imgRect = new Rectangle(newRect.Left + 5, newRect.Top + 4, 32, 32);
            Font f = this.Font;
            Brush tb = this.TextBrush;
            Brush b = new SolidBrush(this.ItemColor);
            // Normal uses a solid ItemColor fill. Hot uses a light grey fill, an underlined font
            // and navy text. Selected uses a gradient fill, a bold font and a thin border.
            if (this.State == NavButtonState.Hot)
            {
                f = this.HotFont;
                tb = this.HotTextBrush;
                b = new SolidBrush(this.HotItemColor);
            }
            else if (this.State == NavButtonState.Selected)
            {
                f = this.SelectedFont;
                tb = this.SelectedTextBrush;
                b = new System.Drawing.Drawing2D.LinearGradientBrush(newRect, this.ItemColor, this.SelectedItemColor, 270.0F, false);
            }
            e.Graphics.FillRectangle(b, newRect);
            if (this.Image != null) e.Graphics.DrawImage(this.Image, imgRect);
            e.Graphics.DrawString(this.Caption, f, tb, newRect.Left + 42, newRect.Top + 14);
            if (this.State == NavButtonState.Selected) e.Graphics.DrawRectangle(new Pen(Color.FromArgb(0xFF, 0xC2, 0xC4, 0xCB)), newRect);
        }

        /// <summary>
        /// Only a non-selected button raises ButtonClickEvent, so clicking the active button does
        /// not re-enter the ActiveItem setter. The button passes itself as sender, which lets the
        /// handler cast the sender back to NavButton.
        /// </summary>
        private void Button_Click(Object sender, EventArgs e)
        {
            this.Button.Focus();
            if (this.State != NavButtonState.Selected)
            {
                this.ButtonClickEvent(this, e);
            }
        }

        /// <summary>
        /// Hot tracking only moves between Normal and Hot. A Selected button ignores the mouse and
        /// keeps its look.
        /// </summary>
        private void Button_MouseEnter(Object sender, EventArgs e)
        {
            if (this.State == NavButtonState.Normal)
            {
                this.State = NavButtonState.Hot;
            }
        }

        private void Button_MouseLeave(Object sender, EventArgs e)
        {
            if (this.State == NavButtonState.Hot)
            {
                this.State = NavButtonState.Normal;
            }
        }
        
        /// <summary>
        /// DbConnectionStringBuilder parses the Tag as semicolon-separated key=value pairs with
        /// case-insensitive keys. Example: "Caption=Wells;ImageIndex=2" sets the caption and picks
        /// image 2, and typeNavItem stays null. A null Tag becomes an empty string and leaves all
        /// defaults. A malformed Tag makes the ConnectionString assignment throw, and a non-numeric
        /// ImageIndex makes Convert.ToInt32 throw; either exception leaves the constructor.
        /// </summary>
        private void DetectionParameters(object tag)
        {
            object obj;
            string hint = "";
            if (tag != null) hint = tag.ToString(); 
            DbConnectionStringBuilder p = new DbConnectionStringBuilder();
            p.ConnectionString = hint;
            if(p.TryGetValue("Caption", out obj))
            {
                this.Caption = obj.ToString();
            }
            if (p.TryGetValue("Control", out obj))
            {
                this.typeNavItem = GetTypeNavItemControl(obj.ToString());
            }
            if (p.TryGetValue("ImageIndex", out obj))
            {
                this.ImageIndex = Convert.ToInt32(obj.ToString());
                // An out-of-range index still stays in ImageIndex and is passed on to uc_NavItem,
                // but Image becomes null. Example: with 3 images, index 3 gives no image.
                this.Image = ((this.ImageIndex >= 0 & this.ImageIndex < this.ImageList.Images.Count) ? this.ImageList.Images[this.ImageIndex] : null);
            }
        }
        /// <summary>
        /// Compares only the simple type name, without the namespace, across every loaded assembly.
        /// The first match in enumeration order wins, and null is returned when no type matches.
        /// </summary>
        private Type GetTypeNavItemControl(string name)
        {
            foreach (Assembly myAssembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type myType in myAssembly.GetTypes())
                    if (myType.Name.Equals(name)) return myType;
            return null;
        }
        /// <summary>
        /// Write-only. Layout is resumed in finally, so an exception from SetCustomFormObject does
        /// not leave the form's layout suspended.
        /// </summary>
        public DMObject DMObject
        {
            set
            {
                NavItem.ItemCustomForm.SuspendLayout();
                try
                {
                    this.NavItem.ItemCustomForm.SetCustomFormObject(value);
                }
                finally
                {
                    NavItem.ItemCustomForm.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// The parent's Tag is a NavBarControl when DetectionItems resolved a "groupItems" panel.
        /// Hiding that bar's group buttons while an item is selected also disables the double-click
        /// toggle in uc_Navigator.nbc_MouseDoubleClick, which checks this flag.
        /// </summary>
        public void Select()
        {
            this.NavItem.Show();
            this.State = NavButtonState.Selected;
            if ((this.Button.Parent.Tag is NavBarControl))
            {
                (this.Button.Parent.Tag as NavBarControl).ExplorerBarShowGroupButtons = false;
            }
        }

        /// <summary>
        /// Closes the item's active editor before hiding the item. DoEvents then processes pending
        /// messages so the hide and repaint run before the navigator selects the next button.
        /// </summary>
        public void Deselect()
        {
            this.NavItem.ItemCustomForm.CloseActiveEditor();
            this.NavItem.Hide();
            this.State = NavButtonState.Normal;
            if ((this.Button.Parent.Tag is NavBarControl))
            {
                (this.Button.Parent.Tag as NavBarControl).ExplorerBarShowGroupButtons = true;
            }
            Application.DoEvents();
        }
        public bool Visible
        {
            set
            {
                this.Button.Visible = value;
            }
            get
            {
                return this.Button.Visible;
            }
        }
        /// <summary>
        /// Expands the bar's ActiveGroup, then scrolls the button into view inside the shared
        /// scroll control from ITreeItems.
        /// </summary>
        public void MakeVisible()
        {
            this.Visible = true;
            if ((this.Button.Parent.Tag is NavBarControl))
            {
                (this.Button.Parent.Tag as NavBarControl).ActiveGroup.Expanded = true;
            }

            this.ScrollControl.ScrollControlIntoView(this.Button);
        }
        /// <summary>
        /// This and the members below forward to NavItem or its ItemCustomForm without adding logic
        /// of their own.
        /// </summary>
        public void CloseActiveEditor()
        {
            this.NavItem.ItemCustomForm.CloseActiveEditor();
        }
        public void SetItemCaption(string caption)
        {
            this.NavItem.Caption = caption;
        }

        public void FreeCustomControls()
        {
            this.NavItem.FreeCustomControls();
        }
        public void UpdateControls(object sender, EventArgs e)
        {
            this.NavItem.UpdateControls(sender, e);
        }
        /// <summary>
        /// The null assignment is overwritten by the out argument of NavItem.IsDataCorrect, so both
        /// the result and the exception come from the item.
        /// </summary>
        public bool IsDataCorrect(out Exception checkException)
        {
            checkException = null;
            return this.NavItem.IsDataCorrect(out checkException);
        }

        public object GetUndoInfo(Kernel.Data.CustomModification modification)
        {
            return this.NavItem.GetUndoInfo(modification);
        }
        
        public void SetFocusedObject(Type focusedCategory, DMObject focusedObject)
        {
            this.NavItem.ItemCustomForm.SetFocusedObject(focusedCategory, focusedObject);
        }

        public void UndoModification(CustomModification modification, object undoInfo)
        {
            this.NavItem.UndoModification(modification, undoInfo);
        }
       
    }
    #endregion
    
    #region class uc_Navigator
    /// <summary>
    /// Hosts the tree of NavButtons in split panel 1 and their uc_NavItem contents in split panel
    /// 2, and tracks which button is active.
    /// </summary>
    public class uc_Navigator : UserControl
    {

        /// <summary>
        /// TreeItems, WellDataPartition and Eh_DataChanged must be assigned before DetectionItems,
        /// which passes them to every NavButton. Setting ActiveItem last selects the initial item
        /// returned by InitItem; no previous item exists to deselect.
        /// </summary>
        public uc_Navigator(Form parentForm, string navCaption, Image navImage, ITreeItems treeItems, DataManager dm, WDP wdp, DMObject dmObject, DataChangedEventHandler eh_DataChanged)
        {
            this.InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.ParentNavigatorForm = parentForm;
            this.TreeItems = treeItems;
            this.WellDataPartition = wdp;
            this.Eh_DataChanged = eh_DataChanged;
            this.nbg_Navigator.Caption = navCaption;
            // Replaces image 0, which is the LargeImageIndex of nbg_Navigator, so the caller's
            // image becomes the group icon.
            if (navImage != null) this.ImageList_32.Images[0] = navImage;
            this.DetectionItems(TreeItems.ItemsControl(), dm);
            this.TreeItems.SelfControl().Dock = DockStyle.Fill;
            this.TreeItemsContainer.Controls.Add(this.TreeItems.SelfControl());
            this.SetDMObject(dmObject);
            this.ActiveItem = this.TreeItems.InitItem();
        }
        private ITreeItems TreeItems;
        public List<NavButton> Items;
        private WDP WellDataPartition;
        private Form ParentNavigatorForm;

        private DataChangedEventHandler Eh_DataChanged;

        private IContainer components;
        public SplitContainerControl scc_Navigator;
        private PanelControl nbc_Navigator_Container;
        private PanelControl TreeItemsContainer;
        private NavBarControl nbc_Navigator;
        private NavBarGroup nbg_Navigator;
        private ImageList ImageList_32;

        private NavButton activeItem;
        /// <summary>
        /// Assigning the same button does nothing. The old button is deselected before the field
        /// changes: if Deselect throws an ApplicationException, the old button stays active and a
        /// message box is shown. Exceptions of other types propagate after the cursor is restored
        /// in finally. Assigning null deselects the current button and leaves none active.
        /// </summary>
        public NavButton ActiveItem
        {
            get
            { 
                return this.activeItem; 
            }
            set
            {
                if (!Object.Equals(value, this.ActiveItem))
                {
                    this.SetWaitCursor();
                    try
                    {
                        if (this.ActiveItem != null) this.ActiveItem.Deselect();

                        this.activeItem = value;
                        if (this.ActiveItem != null) this.ActiveItem.Select();
                    }
                    catch (ApplicationException err)
                    {
                        MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        this.SetDefaultCursor();
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing without a parent form. Both UseWaitCursor and Cursor are set, and
        /// SetDefaultCursor clears both.
        /// </summary>
        public void SetWaitCursor()
        {
            if (ParentNavigatorForm != null)
            {
                this.ParentNavigatorForm.UseWaitCursor = true;
                this.ParentNavigatorForm.Cursor = Cursors.WaitCursor;
            }
        }
        public void SetDefaultCursor()
        {
            if (ParentNavigatorForm != null)
            {
                this.ParentNavigatorForm.UseWaitCursor = false;
                this.ParentNavigatorForm.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Updates the tree first and then only the active item; non-active items are not updated
        /// here.
        /// </summary>
        public void UpdateCustomControls(object sender, EventArgs e)
        {  
            this.TreeItems.UpdateCustomControls(sender, e);
            if(ActiveItem != null)
                this.ActiveItem.UpdateControls(sender, e);
        }
        /// <summary>
        /// Walks the tree recursively. Each NavButton constructor reads its panel's string Tag
        /// before the assignment here overwrites it with the NavButton, and navItem panels are not
        /// searched further. A "groupItems" panel with a string Tag gets the NavBarControl of that
        /// name, or null if none exists. NavBarControls get event handlers and have their non-blank
        /// group Tags resolved, but their children are not scanned. Items is reassigned at the end
        /// of every recursive call, so the outermost call sets the final value.
        /// </summary>
        private void DetectionItems(Control parentControl, DataManager dm)
        {
            foreach (Control NextControl in parentControl.Controls)
            {
                if (NextControl is PanelControl)
                {
                    if (NextControl.Name.StartsWith("navItem"))
                    {
                        NextControl.Tag = new NavButton(this, dm, this.WellDataPartition, this.Eh_DataChanged, this.TreeItems.ScrollControl(), this.scc_Navigator.Panel2, NextControl as PanelControl, this.TreeItems.ItemsImages(), nib_Select);
                    }
                    else
                    {
                        if (NextControl.Name.StartsWith("groupItems") & NextControl.Tag is string)
                        {
                            NextControl.Tag = this.FindNavBarControl(NextControl.Tag as string, this.TreeItems.ItemsControl());
                        }
                        this.DetectionItems(NextControl, dm);
                    }
                }
                else if (NextControl is NavBarControl)
                {
                    (NextControl as NavBarControl).MouseDoubleClick += new MouseEventHandler(this.nbc_MouseDoubleClick);
                    (NextControl as NavBarControl).GroupExpanded += new NavBarGroupEventHandler(this.nbc_GroupExpanded);
                    (NextControl as NavBarControl).GroupCollapsed += new NavBarGroupEventHandler(this.nbc_GroupCollapsed);
                    foreach (NavBarGroup NextGroup in (NextControl as NavBarControl).Groups)
                    {
                        if ((NextGroup.Tag is string) && (NextGroup.Tag as string).Trim().Length > 0)
                        {
                            NextGroup.Tag = this.FindGroupContainerControl(NextGroup.Tag.ToString().Trim(), this.TreeItems.ItemsControl());
                        }
                    }
                }
                else
                {
                    this.DetectionItems(NextControl, dm);
                }
            }
            this.Items = this.TreeItems.Items();
        }
        /// <summary>
        /// Checks the direct children first and only then recurses into each child in turn. The
        /// name match is exact and case-sensitive, the first match is returned, and null means no
        /// match.
        /// </summary>
        private NavBarControl FindNavBarControl(string name, Control parentControl)
        {
            foreach (Control NextControl in parentControl.Controls)
            {
                if (NextControl is NavBarControl & NextControl.Name.Equals(name)) return NextControl as NavBarControl;
            }
            foreach (Control NextControl in parentControl.Controls)
            {
                NavBarControl result = this.FindNavBarControl(name, NextControl);
                if (result != null) return result;
            }
            return null;
        }
        /// <summary>
        /// Same search order as FindNavBarControl, but any control type can match.
        /// </summary>
        private Control FindGroupContainerControl(string name, Control parentControl)
        {
            foreach (Control NextControl in parentControl.Controls)
            {
                if (NextControl.Name.Equals(name)) return NextControl;
            }
            foreach (Control NextControl in parentControl.Controls)
            {
                Control result = this.FindGroupContainerControl(name, NextControl);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Wired as every NavButton's click callback; the sender is the clicked NavButton.
        /// </summary>
        private void nib_Select(object sender, EventArgs e)
        {
            this.ActiveItem = (sender as NavButton);
        }

        /// <summary>
        /// Toggles the pressed group only while group buttons are shown, that is, while no button
        /// of that bar is selected.
        /// </summary>
        private void nbc_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if ((sender as NavBarControl).ExplorerBarShowGroupButtons & (sender as NavBarControl).PressedGroup != null)
            {
                (sender as NavBarControl).PressedGroup.Expanded = !(sender as NavBarControl).PressedGroup.Expanded;
            }
        }

        /// <summary>
        /// The group's Tag is the container resolved in DetectionItems. Only a PanelControl is
        /// shown or hidden to follow expand and collapse; other types are ignored.
        /// </summary>
        private void nbc_GroupExpanded(object sender, NavBarGroupEventArgs e)
        {
            if ((e.Group.Tag is PanelControl))
            {
                (e.Group.Tag as PanelControl).Visible = true;
            }
        }

        private void nbc_GroupCollapsed(object sender, NavBarGroupEventArgs e)
        {
            if ((e.Group.Tag is PanelControl))
            {
                (e.Group.Tag as PanelControl).Visible = false;
            }
        }
        /// <summary>
        /// Reads the list from TreeItems on each call, whereas FreeCustomControls uses the Items
        /// list cached by DetectionItems.
        /// </summary>
        public void LoadItemsSettings()
        {
            foreach (NavButton NextNavButton in this.TreeItems.Items())
            {
                NextNavButton.NavItem.ItemCustomForm.LoadSettings();
            }
        }
        public void SaveItemsSettings()
        {
            foreach (NavButton NextNavButton in this.TreeItems.Items())
            {
                NextNavButton.NavItem.ItemCustomForm.SaveSettings();
            }
        }

        public string TreeItemsCaption
        {
            set 
            { 
                this.nbg_Navigator.Caption = value; 
            }
            get 
            { 
                return this.nbg_Navigator.Caption; 
            }
        }
        
        /// <summary>
        /// True shows both panels; false leaves only Panel2 with the item content. After the tree
        /// panel is shown again, the active button is scrolled into view.
        /// </summary>
        public bool TreeItemsVisible
        {
            set
            {
                scc_Navigator.PanelVisibility = value ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel2;
                if (TreeItemsVisible & ActiveItem != null) this.ActiveItem.MakeVisible();
            }
            get
            {
                return scc_Navigator.PanelVisibility == SplitPanelVisibility.Both;
            }
        }   
        
        public void FreeCustomControls()
        {
            foreach (NavButton NextNavButton in this.Items)
            {
                NextNavButton.FreeCustomControls();
            }
        }


        public void SetDMObject(DMObject dmObject)
        {
            this.TreeItems.SetDMObject(dmObject);
        }

        /// <summary>
        /// Returns false and leaves ActiveItem unchanged when no button matches the category.
        /// </summary>
        public bool SelectCategory(Type typeCategory)
        {
            NavButton nb = this.TreeItems.FindButtonByCategory(typeCategory);
            if (nb != null)
            {
                this.ActiveItem = nb;
                return true;
            }
	        return false;
        }

        /// <summary>
        /// A null category does nothing. When the category is found, the tree panel is hidden so
        /// only the item content shows, and the focus is passed to the active item.
        /// </summary>
        public void SetFocusedObject(Type focusedCategory, DMObject focusedObject)
        {
            if (focusedCategory != null)
            {
                if (SelectCategory(focusedCategory))
                {
                    this.TreeItemsVisible = false;
                    this.ActiveItem.SetFocusedObject(focusedCategory, focusedObject);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel1 holds the nav bar, docked to the top with a height of 41, and the container that
        /// receives the tree control. Panel2 starts empty and receives the uc_NavItem controls when
        /// DetectionItems runs. Panel1 is the collapsible one, with minimum sizes of 200 for Panel1
        /// and 100 for Panel2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(uc_Navigator));
            this.scc_Navigator = new SplitContainerControl();
            this.nbc_Navigator_Container = new PanelControl();
            this.TreeItemsContainer = new PanelControl();
            this.nbc_Navigator = new NavBarControl();
            this.nbg_Navigator = new NavBarGroup();
            this.ImageList_32 = new ImageList();
            ((ISupportInitialize)(this.scc_Navigator)).BeginInit();
            this.scc_Navigator.SuspendLayout();
            ((ISupportInitialize)(this.nbc_Navigator_Container)).BeginInit();
            this.nbc_Navigator_Container.SuspendLayout();
            ((ISupportInitialize)(this.TreeItemsContainer)).BeginInit();
            ((ISupportInitialize)(this.nbc_Navigator)).BeginInit();
            this.SuspendLayout();
            // 
            // scc_Navigator
            // 
            this.scc_Navigator.CollapsePanel = SplitCollapsePanel.Panel1;
            this.scc_Navigator.Dock = DockStyle.Fill;
            this.scc_Navigator.Location = new Point(0, 0);
            this.scc_Navigator.Margin = new Padding(0);
            this.scc_Navigator.Name = "scc_Navigator";
            this.scc_Navigator.Panel1.Appearance.BackColor = Color.FromArgb(235, 236, 239);
            this.scc_Navigator.Panel1.Appearance.Options.UseBackColor = true;
            this.scc_Navigator.Panel1.Controls.Add(this.nbc_Navigator_Container);
            this.scc_Navigator.Panel1.Controls.Add(this.nbc_Navigator);
            this.scc_Navigator.Panel1.MinSize = 200;
            this.scc_Navigator.Panel2.Appearance.BackColor = Color.FromArgb(235, 236, 239);
            this.scc_Navigator.Panel2.Appearance.Options.UseBackColor = true;
            this.scc_Navigator.Panel2.MinSize = 100;
            this.scc_Navigator.Size = new Size(1017, 492);
            this.scc_Navigator.SplitterPosition = 355;
            this.scc_Navigator.TabIndex = 2;
            this.scc_Navigator.Text = "splitContainerControl1";
            // 
            // nbc_Navigator_Container
            // 
            this.nbc_Navigator_Container.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.nbc_Navigator_Container.Controls.Add(this.TreeItemsContainer);
            this.nbc_Navigator_Container.Dock = DockStyle.Fill;
            this.nbc_Navigator_Container.Location = new Point(0, 41);
            this.nbc_Navigator_Container.Name = "nbc_Navigator_Container";
            this.nbc_Navigator_Container.Padding = new Padding(3, 0, 3, 3);
            this.nbc_Navigator_Container.Size = new Size(355, 451);
            this.nbc_Navigator_Container.TabIndex = 2;
            // 
            // TreeItemsContainer
            // 
            this.TreeItemsContainer.Dock = DockStyle.Fill;
            this.TreeItemsContainer.Location = new Point(3, 0);
            this.TreeItemsContainer.Name = "TreeItemsContainer";
            this.TreeItemsContainer.Padding = new Padding(18, 5, 3, 1);
            this.TreeItemsContainer.Size = new Size(349, 448);
            this.TreeItemsContainer.TabIndex = 0;
            // 
            // nbc_Navigator
            // 
            this.nbc_Navigator.ActiveGroup = this.nbg_Navigator;
            this.nbc_Navigator.Dock = DockStyle.Top;
            this.nbc_Navigator.ExplorerBarShowGroupButtons = false;
            this.nbc_Navigator.Groups.AddRange(new NavBarGroup[] {
            this.nbg_Navigator});
            this.nbc_Navigator.LargeImages = this.ImageList_32;
            this.nbc_Navigator.Location = new Point(0, 0);
            this.nbc_Navigator.Name = "nbc_Navigator";
            this.nbc_Navigator.OptionsNavPane.ExpandedWidth = 298;
            this.nbc_Navigator.Size = new Size(355, 41);
            this.nbc_Navigator.SkinExplorerBarViewScrollStyle = SkinExplorerBarViewScrollStyle.ScrollBar;
            this.nbc_Navigator.TabIndex = 0;
            // 
            // nbg_Navigator
            // 
            this.nbg_Navigator.Appearance.Font = new Font("Tahoma", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
            this.nbg_Navigator.Appearance.Options.UseFont = true;
            this.nbg_Navigator.Caption = "Navigator";
            this.nbg_Navigator.LargeImageIndex = 0;
            this.nbg_Navigator.Name = "nbg_Navigator";
            // 
            // ImageList_32
            // 
            this.ImageList_32.ImageStream = ((ImageListStreamer)(resources.GetObject("ImageList_32.ImageStream")));
            this.ImageList_32.TransparentColor = Color.Transparent;
            this.ImageList_32.Images.SetKeyName(0, "tilelist.ico");
            // 
            // uc_Navigator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.scc_Navigator);
            this.Name = "uc_Navigator";
            this.Size = new Size(1017, 492);
            ((ISupportInitialize)(this.scc_Navigator)).EndInit();
            this.scc_Navigator.ResumeLayout(false);
            ((ISupportInitialize)(this.nbc_Navigator_Container)).EndInit();
            this.nbc_Navigator_Container.ResumeLayout(false);
            ((ISupportInitialize)(this.TreeItemsContainer)).EndInit();
            ((ISupportInitialize)(this.nbc_Navigator)).EndInit();
            this.ResumeLayout(false);
        }
    }
    #endregion
    
}

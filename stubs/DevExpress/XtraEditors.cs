// Stand-in for the DevExpress XtraEditors controls (DevExpress is not served here): plain System.Windows.Forms
// controls doing what the Navigator library relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple }

    public class EditorButton
    {
        public object Tag { get; set; }
        public Image Image { get; set; }
    }

    public class EditorButtonCollection : OwnedCollection<EditorButton>
    {
        public EditorButtonCollection() : base(button => { }) { }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component
    {
        public object Tag { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public RepositoryItemButtonEdit() { Buttons = new EditorButtonCollection(); }
        public EditorButtonCollection Buttons { get; private set; }
        public event ButtonPressedEventHandler ButtonClick;

        // The editor that shows this item raises the item's ButtonClick with itself as sender
        internal void RaiseButtonClick(object editor, EditorButton button)
        {
            if (ButtonClick != null) ButtonClick(editor, new ButtonPressedEventArgs(button));
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        public object DataSource { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items = new List<object>(); }
        public List<object> Items { get; private set; }
    }

    // Multi-line text in a grid column
    public class RepositoryItemMemoEdit : RepositoryItem { }

    // Picture in a grid column
    public class RepositoryItemPictureEdit : RepositoryItem { }
}

namespace DevExpress.XtraEditors
{
    // A collection whose owner takes each item added to it
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly Action<T> added;
        internal OwnedCollection(Action<T> added) { this.added = added; }

        public void AddRange(T[] items)
        {
            foreach (T item in items) Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }
    }

    public class AppearanceObject
    {
        public AppearanceObject() { Options = new AppearanceOptions(); }
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; private set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, whereas DevExpress controls defer
        /// initialization work until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl() { AutoScroll = true; }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum SplitCollapsePanel { None, Panel1, Panel2 }

    public class SplitGroupPanel : Panel
    {
        public SplitGroupPanel() { Appearance = new AppearanceObject(); Dock = DockStyle.Fill; }
        public AppearanceObject Appearance { get; private set; }
        public int MinSize { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
        }
    }

    public class SplitContainerControl : Control, ISupportInitialize
    {
        private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
        private bool collapsed;
        private SplitPanelVisibility panelVisibility;
        private int splitterPosition = 100;
        private bool applying;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel();
            Panel2 = new SplitGroupPanel();
            split.Panel1.Controls.Add(Panel1);
            split.Panel2.Controls.Add(Panel2);
            split.SplitterMoved += (s, e) => { if (!applying) splitterPosition = split.SplitterDistance; };
            split.SizeChanged += (s, e) => ApplySplitterPosition();
            Controls.Add(split);
        }

        public SplitGroupPanel Panel1 { get; private set; }
        public SplitGroupPanel Panel2 { get; private set; }
        public SplitCollapsePanel CollapsePanel { get; set; }

        public bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value; UpdatePanels(); }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return panelVisibility; }
            set { panelVisibility = value; UpdatePanels(); }
        }

        public int SplitterPosition
        {
            get { return splitterPosition; }
            set { splitterPosition = value; ApplySplitterPosition(); }
        }

        private void UpdatePanels()
        {
            split.Panel1Collapsed = panelVisibility == SplitPanelVisibility.Panel2 || collapsed && CollapsePanel == SplitCollapsePanel.Panel1;
            split.Panel2Collapsed = panelVisibility == SplitPanelVisibility.Panel1 || collapsed && CollapsePanel == SplitCollapsePanel.Panel2;
        }

        private void ApplySplitterPosition()
        {
            int min = Math.Max(Panel1.MinSize, split.Panel1MinSize);
            int min2 = Math.Max(Panel2.MinSize, split.Panel2MinSize);
            int max = split.Width - split.SplitterWidth - min2;
            if (max < min) return;
            applying = true;
            try
            {
                split.SplitterDistance = Math.Max(min, Math.Min(splitterPosition, max));
                // The user's drag keeps to the panels' minimum sizes too
                split.Panel1MinSize = min;
                split.Panel2MinSize = min2;
            }
            finally { applying = false; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BaseEdit : Control
    {
        private object editValue;

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                ShowEditValue();
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void ShowEditValue() { }
    }

    public class TextEdit : BaseEdit
    {
        protected readonly Control Editor;

        public TextEdit()
        {
            Editor = CreateEditor();
            Editor.Dock = DockStyle.Fill;
            Editor.Leave += (s, e) => CommitEditor();
            Editor.KeyDown += (s, e) => OnKeyDown(e);
            Controls.Add(Editor);
            Size = new Size(150, 21);
        }

        protected virtual Control CreateEditor() { return new TextBox(); }

        protected override void ShowEditValue() { Editor.Text = EditValue != null ? EditValue.ToString() : ""; }

        // The typed text becomes the value when the editor is left
        protected virtual void CommitEditor()
        {
            if (Editor.Text != (EditValue != null ? EditValue.ToString() : "")) EditValue = Editor.Text;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Editor.Focus();
        }

        // Typed text replaces the editor's text; the caret stays after it
        internal void Type(string text)
        {
            Editor.Text = text;
            ((TextBox)Editor).Select(text.Length, 0);
        }
    }

    public class ButtonEdit : TextEdit
    {
        private readonly RepositoryItemButtonEdit properties;

        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }

        protected internal ButtonEdit(RepositoryItemButtonEdit properties) { this.properties = properties; }

        public RepositoryItemButtonEdit Properties { get { return properties; } }

        public event ButtonPressedEventHandler ButtonClick
        {
            add { properties.ButtonClick += value; }
            remove { properties.ButtonClick -= value; }
        }

        public void PerformClick(EditorButton button) { properties.RaiseButtonClick(this, button); }

        /// <summary>
        /// The buttons are built once, when the control is created, as plain WinForms buttons.
        /// Buttons added to Properties.Buttons later never appear in this stub, unlike DevExpress,
        /// which shows changes to the collection.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (EditorButton eb in properties.Buttons)
            {
                EditorButton pressed = eb;
                Button b = new Button { Dock = DockStyle.Right, Width = 22, Image = eb.Image, Text = eb.Image == null ? "..." : "" };
                b.Click += (s, e) => PerformClick(pressed);
                Controls.Add(b);
            }
        }
    }

    public class DateEdit : ButtonEdit
    {
        protected override void ShowEditValue() { Editor.Text = EditValue is DateTime ? ((DateTime)EditValue).ToShortDateString() : ""; }

        /// <summary>
        /// The date is typed as text and parsed when the editor is left, with no calendar popup as
        /// in DevExpress. Text that does not parse brings back the last shown date.
        /// </summary>
        protected override void CommitEditor()
        {
            DateTime date;
            if (DateTime.TryParse(Editor.Text, out date)) EditValue = date;
            else ShowEditValue();
        }
    }

    // An editor whose value is picked from a list of objects
    public abstract class PopupBaseEdit : ButtonEdit
    {
        protected PopupBaseEdit(RepositoryItemButtonEdit properties) : base(properties) { }

        protected abstract IList Choices { get; }

        protected override Control CreateEditor()
        {
            ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cb.DropDown += (s, e) => ShowEditValue();
            cb.SelectionChangeCommitted += (s, e) => EditValue = cb.SelectedItem;
            return cb;
        }

        protected override void ShowEditValue()
        {
            ComboBox cb = (ComboBox)Editor;
            cb.Items.Clear();
            if (Choices != null)
                foreach (object choice in Choices) cb.Items.Add(choice);
            if (EditValue != null && !cb.Items.Contains(EditValue)) cb.Items.Add(EditValue);
            cb.SelectedItem = EditValue;
        }

        protected override void CommitEditor() { }
    }

    public class LookUpEdit : PopupBaseEdit
    {
        public LookUpEdit() : base(new RepositoryItemLookUpEdit()) { }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }
        protected override IList Choices { get { return Properties.DataSource as IList; } }
    }

    public class ComboBoxEdit : PopupBaseEdit
    {
        public ComboBoxEdit() : base(new RepositoryItemComboBox()) { }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        protected override IList Choices { get { return Properties.Items; } }
    }

    public enum NavigatorButtonType { Custom, Append, Remove }

    public class NavigatorButtonBase
    {
        internal readonly Button Control = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        internal ControlNavigator Navigator;
        private object tag;
        private string hint;
        private int imageIndex = -1;
        private int shownImageIndex = -1;
        private bool visible = true;

        protected NavigatorButtonBase(NavigatorButtonType buttonType, string hint)
        {
            ButtonType = buttonType;
            Hint = hint;
            Control.Click += (s, e) => Navigator.Buttons.DoClick(this);
        }

        public NavigatorButtonType ButtonType { get; private set; }
        public object Tag { get { return tag; } set { tag = value; UpdateControl(); } }
        /// <summary>
        /// The hint becomes the button's caption in this stub, falling back to the Tag's text,
        /// while in DevExpress Hint is the button's tooltip.
        /// </summary>
        public string Hint { get { return hint; } set { hint = value; UpdateControl(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; UpdateControl(); } }
        public bool Enabled { get { return Control.Enabled; } set { Control.Enabled = value; } }
        public bool Visible { get { return visible; } set { visible = value; Control.Visible = value; } }

        internal void UpdateControl(bool imageListChanged = false)
        {
            ImageList images = Navigator != null ? Navigator.Buttons.ImageList as ImageList : null;
            int shownIndex = images != null && imageIndex >= 0 && imageIndex < images.Images.Count ? imageIndex : -1;
            if (shownIndex != shownImageIndex || imageListChanged)
                Control.Image = shownIndex >= 0 ? images.Images[shownIndex] : null;
            shownImageIndex = shownIndex;
            string text = hint ?? (tag != null ? tag.ToString() : "");
            if (Control.Text != text) Control.Text = text;
        }
    }

    public class NavigatorButton : NavigatorButtonBase
    {
        internal NavigatorButton(NavigatorButtonType buttonType, string hint) : base(buttonType, hint) { }
    }

    public class NavigatorCustomButton : NavigatorButtonBase
    {
        public NavigatorCustomButton() : base(NavigatorButtonType.Custom, null) { }
    }

    public class NavigatorCustomButtonCollection : OwnedCollection<NavigatorCustomButton>
    {
        internal NavigatorCustomButtonCollection(ControlNavigator navigator) : base(navigator.AddButton) { }
    }

    public class ControlNavigatorButtons
    {
        private readonly ControlNavigator navigator;
        private object imageList;

        internal ControlNavigatorButtons(ControlNavigator navigator)
        {
            this.navigator = navigator;
            // Only Append and Remove buttons exist in this stub. The DevExpress navigator also has
            // First, Prev, Next, Last, Edit, EndEdit and CancelEdit buttons.
            Append = new NavigatorButton(NavigatorButtonType.Append, "Append");
            Remove = new NavigatorButton(NavigatorButtonType.Remove, "Remove");
            CustomButtons = new NavigatorCustomButtonCollection(navigator);
        }

        public NavigatorButton Append { get; private set; }
        public NavigatorButton Remove { get; private set; }
        public NavigatorCustomButtonCollection CustomButtons { get; private set; }

        public object ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                foreach (NavigatorCustomButton button in CustomButtons) button.UpdateControl(true);
            }
        }

        public void DoClick(NavigatorButtonBase button)
        {
            navigator.RaiseButtonClick(new NavigatorButtonClickEventArgs(button));
        }
    }

    public class NavigatorButtonClickEventArgs : EventArgs
    {
        public NavigatorButtonClickEventArgs(NavigatorButtonBase button) { Button = button; }
        public NavigatorButtonBase Button { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

    public class ControlNavigator : FlowLayoutPanel
    {
        public ControlNavigator()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Buttons = new ControlNavigatorButtons(this);
            AddButton(Buttons.Append);
            AddButton(Buttons.Remove);
        }

        public ControlNavigatorButtons Buttons { get; private set; }
        public Control NavigatableControl { get; set; }
        public event NavigatorButtonClickEventHandler ButtonClick;

        internal void AddButton(NavigatorButtonBase button)
        {
            button.Navigator = this;
            button.UpdateControl();
            Controls.Add(button.Control);
        }

        internal void RaiseButtonClick(NavigatorButtonClickEventArgs e)
        {
            // Here a click only raises ButtonClick, and Handled is never read, so Append and
            // Remove do nothing by themselves. In DevExpress an unhandled click on them adds or
            // removes a record of the navigated control.
            if (ButtonClick != null) ButtonClick(this, e);
        }
    }
}

// Stand-in for the DevExpress XtraNavBar control (DevExpress is not served here): group headers drawn on a
// System.Windows.Forms control, with the expand / collapse behaviour the Navigator library relies on.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraNavBar
{
    public enum SkinExplorerBarViewScrollStyle { Default, ScrollBar, ScrollButtons }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    public class NavBarGroup
    {
        internal NavBarControl NavBar;
        private string caption = "";
        private bool expanded;

        public NavBarGroup() { Appearance = new AppearanceObject(); }

        public string Name { get; set; }
        public object Tag { get; set; }
        public int LargeImageIndex { get; set; }
        public AppearanceObject Appearance { get; private set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; if (NavBar != null) NavBar.Invalidate(); }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (NavBar != null) NavBar.RaiseGroupExpanded(this);
            }
        }
    }

    public class NavBarGroupCollection : OwnedCollection<NavBarGroup>
    {
        internal NavBarGroupCollection(NavBarControl navBar) : base(group => { group.NavBar = navBar; navBar.Invalidate(); }) { }
    }

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; private set; }
    }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    // Group headers one under another; the button at a header's right end expands or collapses the group
    public class NavBarControl : Control, ISupportInitialize
    {
        private const int GroupButtonWidth = 30;
        private bool explorerBarShowGroupButtons = true;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            OptionsNavPane = new OptionsNavPane();
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public NavBarGroupCollection Groups { get; private set; }
        public NavBarGroup ActiveGroup { get; set; }
        public NavBarGroup PressedGroup { get; private set; }
        public object LargeImages { get; set; }
        public OptionsNavPane OptionsNavPane { get; private set; }
        /// <summary>
        /// Stored but never read when drawing, as are ActiveGroup and OptionsNavPane.ExpandedWidth,
        /// unlike DevExpress, where these settings change the control's layout.
        /// </summary>
        public SkinExplorerBarViewScrollStyle SkinExplorerBarViewScrollStyle { get; set; }

        public bool ExplorerBarShowGroupButtons
        {
            get { return explorerBarShowGroupButtons; }
            set { explorerBarShowGroupButtons = value; Invalidate(); }
        }

        public event NavBarGroupEventHandler GroupExpanded;
        public event NavBarGroupEventHandler GroupCollapsed;

        /// <summary>
        /// Header heights split the control's height evenly among the groups, so 300 pixels and 3
        /// groups give 100 each, whereas DevExpress NavBarControl draws headers of a fixed height
        /// with each expanded group's items below them.
        /// </summary>
        private Rectangle HeaderBounds(int index)
        {
            int height = Height / Math.Max(1, Groups.Count);
            return new Rectangle(0, index * height, Width, height);
        }

        private NavBarGroup GroupAt(Point point)
        {
            for (int i = 0; i < Groups.Count; i++)
                if (HeaderBounds(i).Contains(point)) return Groups[i];
            return null;
        }

        internal void RaiseGroupExpanded(NavBarGroup group)
        {
            Invalidate();
            NavBarGroupEventHandler handler = group.Expanded ? GroupExpanded : GroupCollapsed;
            if (handler != null) handler(this, new NavBarGroupEventArgs(group));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            PressedGroup = GroupAt(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            NavBarGroup group = GroupAt(e.Location);
            if (group != null && ExplorerBarShowGroupButtons && e.X >= Width - GroupButtonWidth) group.Expanded = !group.Expanded;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ImageList images = LargeImages as ImageList;
            for (int i = 0; i < Groups.Count; i++)
            {
                NavBarGroup group = Groups[i];
                Rectangle rect = HeaderBounds(i);
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, rect);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                int textLeft = rect.Left + 6;
                if (images != null && group.LargeImageIndex >= 0 && group.LargeImageIndex < images.Images.Count)
                {
                    e.Graphics.DrawImage(images.Images[group.LargeImageIndex], rect.Left + 4, rect.Top + (rect.Height - 32) / 2, 32, 32);
                    textLeft += 36;
                }
                Font font = group.Appearance.Options.UseFont && group.Appearance.Font != null ? group.Appearance.Font : Font;
                TextRenderer.DrawText(e.Graphics, group.Caption, font, new Rectangle(textLeft, rect.Top, rect.Width - textLeft, rect.Height), ForeColor, TextFormatFlags.VerticalCenter);
                if (ExplorerBarShowGroupButtons)
                    TextRenderer.DrawText(e.Graphics, group.Expanded ? "\u25B2" : "\u25BC", font, new Rectangle(rect.Right - GroupButtonWidth, rect.Top, GroupButtonWidth, rect.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing here, whereas DevExpress NavBarControl holds back
        /// layout and redrawing between the two calls.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}

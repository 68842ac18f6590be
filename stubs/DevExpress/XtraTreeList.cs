// Stand-in for the DevExpress XtraTreeList control (DevExpress is not served here): a System.Windows.Forms TreeView
// with one node per row of its data source; a node's Id is the row's index.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        public TreeListNode(int id) { Id = id; }
        public int Id { get; private set; }
    }
}

namespace DevExpress.XtraTreeList
{
    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    /// <summary>
    /// Derives from TreeView here, whereas the DevExpress TreeList is a multi-column control of its
    /// own and not a TreeView.
    /// </summary>
    public class TreeList : TreeView
    {
        private object dataSource;
        private TreeListNode focusedNode;
        private bool refreshing;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is IBindingList) (dataSource as IBindingList).ListChanged -= DataSource_ListChanged;
                dataSource = value;
                if (dataSource is IBindingList) (dataSource as IBindingList).ListChanged += DataSource_ListChanged;
                RefreshNodes();
            }
        }

        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                foreach (TreeNode node in Nodes)
                    if (node.Tag == value) SelectedNode = node;
                SetFocusedNode(value);
            }
        }

        public void CloseEditor()
        {
            if (SelectedNode != null && SelectedNode.IsEditing) SelectedNode.EndEdit(false);
        }

        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) RefreshNodes();
            // A changed row's node shows its new text
            else if (e.NewIndex < Nodes.Count)
                Nodes[e.NewIndex].Text = Convert.ToString((ListBindingHelper.GetList(dataSource) as IList)[e.NewIndex]);
        }

        /// <summary>
        /// Builds a flat list with one top-level node per row, whereas DevExpress TreeList can nest
        /// rows into a hierarchy through KeyFieldName and ParentFieldName.
        /// </summary>
        private void RefreshNodes()
        {
            int focusedId = focusedNode != null ? focusedNode.Id : 0;
            refreshing = true;
            BeginUpdate();
            try
            {
                Nodes.Clear();
                IList list = ListBindingHelper.GetList(dataSource) as IList;
                if (list != null)
                    for (int i = 0; i < list.Count; i++)
                        Nodes.Add(new TreeNode(Convert.ToString(list[i])) { Tag = new TreeListNode(i) });
            }
            finally
            {
                EndUpdate();
                refreshing = false;
            }
            FocusedNode = Nodes.Count > 0 ? Nodes[Math.Min(focusedId, Nodes.Count - 1)].Tag as TreeListNode : null;
        }

        private void SetFocusedNode(TreeListNode node)
        {
            if (node == focusedNode) return;
            TreeListNode oldNode = focusedNode;
            focusedNode = node;
            if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(oldNode, node));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (!refreshing) SetFocusedNode(e.Node != null ? e.Node.Tag as TreeListNode : null);
        }
    }
}

// Stand-in for the DevExpress XtraGrid control (DevExpress is not served here): a System.Windows.Forms DataGridView
// that shows the rows of the grid's data source in the view's columns, with the embedded navigator below it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
    // Rows whose column values equal the given ones
    public class ViewFilter
    {
        private readonly ColumnView view;
        private readonly Dictionary<GridColumn, object> conditions = new Dictionary<GridColumn, object>();

        internal ViewFilter(ColumnView view) { this.view = view; }

        public bool IsEmpty { get { return conditions.Count == 0; } }

        /// <summary>
        /// This stub's filter keeps only rows whose column values equal the given ones, while a
        /// DevExpress view filter can hold any criteria.
        /// </summary>
        public void Add(GridColumn column, object value)
        {
            conditions[column] = value;
            view.RefreshData();
        }

        public void Clear()
        {
            conditions.Clear();
            view.RefreshData();
        }

        internal bool Fits(object row, PropertyDescriptorCollection properties)
        {
            foreach (KeyValuePair<GridColumn, object> condition in conditions)
            {
                PropertyDescriptor property = properties.Find(condition.Key.FieldName ?? "", false);
                if (property == null || !Equals(property.GetValue(row), condition.Value)) return false;
            }
            return true;
        }
    }
}

namespace DevExpress.XtraGrid.Views
{
    public class ViewFocusEventArgs : EventArgs
    {
        public ViewFocusEventArgs(BaseView view) { View = view; }
        public BaseView View { get; private set; }
    }

    public delegate void ViewFocusEventHandler(object sender, ViewFocusEventArgs e);
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public OptionsColumn() { AllowEdit = true; }
        public bool AllowEdit { get; set; }
    }

    public class GridColumn
    {
        internal ColumnView View;
        private bool visible = true;
        private int groupIndex = -1;

        public GridColumn() { OptionsColumn = new OptionsColumn(); }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public RepositoryItem ColumnEdit { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (View != null) View.RefreshData(); }
        }

        public int GroupIndex
        {
            get { return groupIndex; }
            set { groupIndex = value; if (View != null) View.RefreshData(); }
        }

        public void UnGroup() { GroupIndex = -1; }
    }

    public class GridColumnCollection : OwnedCollection<GridColumn>
    {
        internal GridColumnCollection(ColumnView view) : base(column => column.View = view) { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class BaseView : Component
    {
        public object Tag { get; set; }
        public GridControl GridControl { get; internal set; }
        public virtual void CloseEditor() { }
        internal virtual void Attach() { }
    }

    // The rows of the data source, shown in the grid's DataGridView; a row handle is the row's place on screen
    public class ColumnView : BaseView
    {
        private List<int> rows = new List<int>();
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn focusedColumn;
        private object focusedRow;
        private IBindingList boundList;
        private bool syncing;

        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
            ActiveFilter = new ViewFilter(this);
        }

        public GridColumnCollection Columns { get; private set; }
        public ViewFilter ActiveFilter { get; private set; }
        public BaseEdit ActiveEditor { get; private set; }
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public object DataSource { get { return GridControl != null ? GridControl.DataSource : null; } }
        public int GroupCount { get { return Columns.Count(c => c.GroupIndex >= 0); } }

        private DataGridView Grid { get { return GridControl != null ? GridControl.Grid : null; } }
        private IList List { get { return ListBindingHelper.GetList(DataSource) as IList; } }
        private PropertyDescriptorCollection Properties { get { return ListBindingHelper.GetListItemProperties(DataSource); } }

        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set { SetFocusedRow(value >= 0 && value < rows.Count ? value : GridControl.InvalidRowHandle); }
        }

        public GridColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { focusedColumn = value; SyncCurrentCell(); }
        }

        public object GetFocusedRow()
        {
            IList list = List;
            return focusedRowHandle >= 0 && focusedRowHandle < rows.Count && rows[focusedRowHandle] < list.Count ? list[rows[focusedRowHandle]] : null;
        }

        public int GetRowHandle(int dataSourceIndex)
        {
            int handle = rows.IndexOf(dataSourceIndex);
            return handle >= 0 ? handle : GridControl.InvalidRowHandle;
        }

        public void MoveFirst() { FocusedRowHandle = 0; }

        public void DeleteRow(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= rows.Count) return;
            List.RemoveAt(rows[rowHandle]);
            RefreshData();
        }

        internal override void Attach()
        {
            if (boundList != null) boundList.ListChanged -= List_ListChanged;
            boundList = DataSource as IBindingList;
            if (boundList != null) boundList.ListChanged += List_ListChanged;
            RefreshData();
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) RefreshRow(e.NewIndex);
            else RefreshData();
        }

        // A changed row shows its new values; the editor of a cell being typed in keeps its text
        private void RefreshRow(int dataSourceIndex)
        {
            int handle = rows.IndexOf(dataSourceIndex);
            if (GridControl == null || GridControl.MainView != this || handle < 0 || handle >= Grid.Rows.Count) return;
            PropertyDescriptorCollection properties = Properties;
            syncing = true;
            try
            {
                foreach (DataGridViewCell cell in Grid.Rows[handle].Cells)
                    cell.Value = GetValue(List[dataSourceIndex], (GridColumn)cell.OwningColumn.Tag, properties);
            }
            finally { syncing = false; }
        }

        // Rows of the data source that pass the filter, ordered by the grouped columns
        public void RefreshData()
        {
            if (GridControl == null || GridControl.MainView != this) return;
            if (ActiveEditor != null)
            {
                CloseEditor();
                return;
            }
            object lastFocusedRow = focusedRow;
            IList list = List;
            PropertyDescriptorCollection properties = Properties;
            IEnumerable<int> indexes = Enumerable.Range(0, list != null ? list.Count : 0).Where(i => ActiveFilter.Fits(list[i], properties));
            // Grouping here only orders the rows by the grouped columns and hides those columns.
            // There are no group rows as in DevExpress, so every row handle is a data row and none
            // is negative.
            foreach (GridColumn column in Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).Reverse())
            {
                PropertyDescriptor property = properties.Find(column.FieldName ?? "", false);
                // Values are ordered as text, so 10 comes before 9, unlike DevExpress, which sorts
                // by the value itself.
                if (property != null) indexes = indexes.OrderBy(i => Convert.ToString(property.GetValue(list[i]))).ToList();
            }
            rows = indexes.ToList();
            FillGrid(list, properties);
            // The focused row keeps its focus; a removed one passes it to the row now in its place
            int handle = lastFocusedRow != null ? rows.FindIndex(i => list[i] == lastFocusedRow) : -1;
            if (handle < 0) handle = Math.Min(Math.Max(focusedRowHandle, 0), rows.Count - 1);
            SetFocusedRow(handle >= 0 ? handle : GridControl.InvalidRowHandle, (handle >= 0 ? list[rows[handle]] : null) != lastFocusedRow);
            GridControl.ShowGroupedColumns(Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex));
        }

        private void FillGrid(IList list, PropertyDescriptorCollection properties)
        {
            syncing = true;
            try
            {
                Grid.Rows.Clear();
                Grid.Columns.Clear();
                foreach (GridColumn column in Columns.Where(c => c.Visible && c.GroupIndex < 0))
                {
                    PropertyDescriptor property = properties.Find(column.FieldName ?? "", false);
                    DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemPictureEdit ? (DataGridViewColumn)new DataGridViewImageColumn() : new DataGridViewTextBoxColumn();
                    gridColumn.HeaderText = column.Caption ?? column.FieldName;
                    gridColumn.Tag = column;
                    gridColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                    gridColumn.ValueType = property != null ? property.PropertyType : typeof(object);
                    if (column.ColumnEdit is RepositoryItemMemoEdit) gridColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    Grid.Columns.Add(gridColumn);
                }
                foreach (int index in rows)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.CreateCells(Grid, Grid.Columns.Cast<DataGridViewColumn>().Select(c => GetValue(list[index], (GridColumn)c.Tag, properties)).ToArray());
                    Grid.Rows.Add(row);
                }
            }
            finally { syncing = false; }
        }

        private static object GetValue(object row, GridColumn column, PropertyDescriptorCollection properties)
        {
            PropertyDescriptor property = properties.Find(column.FieldName ?? "", false);
            return property != null ? property.GetValue(row) : null;
        }

        private void SetValue(int rowHandle, GridColumn column, object value)
        {
            PropertyDescriptor property = Properties.Find(column.FieldName ?? "", false);
            if (property != null && rowHandle >= 0 && rowHandle < rows.Count) property.SetValue(List[rows[rowHandle]], value is DBNull ? null : value);
        }

        private void SetFocusedRow(int handle, bool rowChanged = false)
        {
            SyncCurrentCell(handle);
            if (handle == focusedRowHandle && !rowChanged) return;
            int prev = focusedRowHandle;
            focusedRowHandle = handle;
            focusedRow = GetFocusedRow();
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, handle));
        }

        private void SyncCurrentCell() { SyncCurrentCell(focusedRowHandle); }

        private void SyncCurrentCell(int handle)
        {
            if (Grid == null || handle < 0 || handle >= Grid.Rows.Count || Grid.Columns.Count == 0) return;
            DataGridViewColumn column = Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == focusedColumn) ?? Grid.Columns[0];
            syncing = true;
            try { Grid.CurrentCell = Grid.Rows[handle].Cells[column.Index]; }
            finally { syncing = false; }
        }

        protected void ScrollToRow(int handle)
        {
            if (handle >= 0 && handle < Grid.Rows.Count) Grid.FirstDisplayedScrollingRowIndex = handle;
        }

        internal void Grid_CurrentCellChanged()
        {
            if (syncing || Grid.CurrentCell == null) return;
            focusedColumn = Grid.Columns[Grid.CurrentCell.ColumnIndex].Tag as GridColumn;
            SetFocusedRow(Grid.CurrentCell.RowIndex);
        }

        internal void Grid_CellValueChanged(DataGridViewCellEventArgs e)
        {
            if (!syncing && e.RowIndex >= 0) SetValue(e.RowIndex, Grid.Columns[e.ColumnIndex].Tag as GridColumn, Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        // A column edited by a button editor: the editor is placed on the grid over the focused cell
        public void ShowEditor()
        {
            RepositoryItemButtonEdit item = focusedColumn != null ? focusedColumn.ColumnEdit as RepositoryItemButtonEdit : null;
            if (item == null || Grid.CurrentCell == null)
            {
                Grid.BeginEdit(true);
                return;
            }
            if (ActiveEditor != null) return;
            ButtonEdit editor = new ButtonEdit(item) { Tag = item };
            editor.EditValue = GetValue(GetFocusedRow(), focusedColumn, Properties);
            Rectangle bounds = Grid.GetCellDisplayRectangle(Grid.CurrentCell.ColumnIndex, Grid.CurrentCell.RowIndex, false);
            bounds.Offset(Grid.Location);
            editor.Bounds = bounds;
            editor.Leave += (s, e) => CloseEditor();
            editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Grid.Focus(); };
            GridControl.Controls.Add(editor);
            editor.BringToFront();
            editor.Focus();
            ActiveEditor = editor;
        }

        // A key typed on a button editor's cell opens the editor with the typed text in place of the value
        internal void Grid_KeyPress(KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar) || Grid.CurrentCell == null || focusedColumn == null || !(focusedColumn.ColumnEdit is RepositoryItemButtonEdit)) return;
            ShowEditor();
            ((TextEdit)ActiveEditor).Type(e.KeyChar.ToString());
            e.Handled = true;
        }

        public override void CloseEditor()
        {
            if (Grid != null && Grid.IsCurrentCellInEditMode) Grid.EndEdit();
            BaseEdit editor = ActiveEditor;
            if (editor == null) return;
            ActiveEditor = null;
            SetValue(focusedRowHandle, focusedColumn, editor.EditValue);
            GridControl.Controls.Remove(editor);
            RefreshData();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        private readonly GridView view;
        private bool rowAutoHeight;
        private bool showGroupPanel = true;

        internal GridOptionsView(GridView view) { this.view = view; }

        public bool RowAutoHeight
        {
            get { return rowAutoHeight; }
            set { rowAutoHeight = value; view.ApplyOptions(); }
        }

        public bool ShowGroupPanel
        {
            get { return showGroupPanel; }
            set { showGroupPanel = value; view.ApplyOptions(); }
        }
    }

    public class GridView : ColumnView
    {
        public GridView() { OptionsView = new GridOptionsView(this); }

        public GridOptionsView OptionsView { get; private set; }

        public void ClearGrouping()
        {
            foreach (GridColumn column in Columns) column.UnGroup();
        }

        /// <summary>
        /// invalidate is ignored. The row is scrolled to the top of the grid even when it is
        /// already in view, unlike DevExpress, which scrolls only as far as needed.
        /// </summary>
        public void MakeRowVisible(int rowHandle, bool invalidate) { ScrollToRow(rowHandle); }

        internal override void Attach()
        {
            base.Attach();
            ApplyOptions();
        }

        internal void ApplyOptions()
        {
            if (GridControl == null || GridControl.MainView != this) return;
            GridControl.Grid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            GridControl.GroupPanel.Visible = OptionsView.ShowGroupPanel;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>
    /// A LayoutView here is the same row grid, without the cards of DevExpress. Reading
    /// VisibleRecordIndex gives the focused row handle, and setting it only scrolls.
    /// </summary>
    public class LayoutView : ColumnView
    {
        public int VisibleRecordIndex
        {
            get { return FocusedRowHandle; }
            set { ScrollToRow(value); }
        }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersWidth = 24,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false
        };
        internal readonly Label GroupPanel = new Label { Dock = DockStyle.Top, Height = 24, BackColor = SystemColors.ControlDark, TextAlign = ContentAlignment.MiddleLeft };
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            ViewCollection = new List<BaseView>();
            // The navigator is always shown in this stub, while DevExpress shows the embedded
            // navigator only when UseEmbeddedNavigator is set.
            EmbeddedNavigator = new ControlNavigator { Dock = DockStyle.Bottom, NavigatableControl = this };
            Grid.CurrentCellChanged += (s, e) => View.Grid_CurrentCellChanged();
            Grid.CellValueChanged += (s, e) => View.Grid_CellValueChanged(e);
            Grid.MouseDown += Grid_MouseDown;
            Grid.KeyPress += (s, e) => View.Grid_KeyPress(e);
            Grid.CellBeginEdit += Grid_CellBeginEdit;
            Grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            Grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(Grid);
            Controls.Add(GroupPanel);
            Controls.Add(EmbeddedNavigator);
            MainView = new GridView();
        }

        public List<BaseView> ViewCollection { get; private set; }
        public ControlNavigator EmbeddedNavigator { get; private set; }
        public BaseView FocusedView { get { return mainView; } }
        public event ViewFocusEventHandler FocusedViewChanged;

        private ColumnView View { get { return mainView as ColumnView; } }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView != null) ViewCollection.Remove(mainView);
                mainView = value;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.GridControl = this;
                value.Attach();
                if (FocusedViewChanged != null) FocusedViewChanged(this, new ViewFocusEventArgs(value));
            }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                mainView.Attach();
            }
        }

        internal void ShowGroupedColumns(IEnumerable<GridColumn> columns)
        {
            GroupPanel.Text = columns.Any() ? "Grouped by: " + string.Join(", ", columns.Select(c => c.Caption ?? c.FieldName)) : "Click a column header to group by that column";
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridColumn column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column != null && column.ColumnEdit is RepositoryItemButtonEdit && View.ActiveEditor == null)
            {
                e.Cancel = true;
                BeginInvoke(new MethodInvoker(View.ShowEditor));
            }
        }

        // A click on a row's header focuses the row
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = Grid.HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.RowHeader) View.FocusedRowHandle = hit.RowIndex;
        }

        // With the group panel shown, a click on a column header groups the rows by that column
        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridView view = mainView as GridView;
            // A header click groups by that column here. In DevExpress a header click sorts, and a
            // column is grouped by dragging its header to the group panel.
            if (view != null && view.OptionsView.ShowGroupPanel) ((GridColumn)Grid.Columns[e.ColumnIndex].Tag).GroupIndex = view.GroupCount;
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, which defers
        /// initialization work until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}

// Stand-in for DevExpress.Xpf.Grid, written from the project's calls: GridControl is a WPF DataGrid, its columns show
// each cell through a GridCellData (RowData.Row, Value) as the DevExpress cell templates expect, and a view
// (TableView, TreeListView) carries the view settings and mouse events of its grid. TreeListControl shows a
// hierarchy as indented rows, all nodes expanded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.TreeList;

// DevExpress.Data.ColumnSortOrder is the WinForms stand-in's (one DevExpress.Data for both sides).

namespace DevExpress.Xpf.Grid
{
    public class RowData
    {
        public RowData(object row, int rowHandle) { Row = row; RowHandle = rowHandle; }
        public DataViewBase View { get; internal set; }
        public object Row { get; }
        public int RowHandle { get; }
        public int Level { get; internal set; }
    }

    /// <summary>What a cell template sees: the row, the column and the cell's value.</summary>
    public class GridCellData : INotifyPropertyChanged
    {
        public GridCellData(RowData rowData, GridColumn column) { RowData = rowData; Column = column; }
        public RowData RowData { get; }
        public object Row => RowData.Row;
        public GridColumn Column { get; }
        public object Value
        {
            get { return GridColumn.GetFieldValue(Row, Column.FieldName); }
            set { GridColumn.SetFieldValue(Row, Column.FieldName, value); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class EditGridCellData : GridCellData
    {
        public EditGridCellData(RowData rowData, GridColumn column) : base(rowData, column) { }
    }

    public class GridSortInfo
    {
        public GridSortInfo(string fieldName, ListSortDirection direction) { FieldName = fieldName; SortOrder = direction; }
        public string FieldName { get; }
        public ListSortDirection SortOrder { get; }
    }

    [System.Windows.Markup.RuntimeNameProperty("Name")]
    public class GridColumnBase : DataGridTemplateColumn
    {
        public string Name { get; set; }
        public string ActualColumnChooserHeaderCaption => Convert.ToString(Header);
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(GridColumnBase));

        public string FieldName { get { return (string)GetValue(FieldNameProperty); } set { SetValue(FieldNameProperty, value); SortMemberPath = value; } }
        public bool AllowEditing { get { return !IsReadOnly; } set { IsReadOnly = !value; } }
        public bool ReadOnly { get { return IsReadOnly; } set { IsReadOnly = value; } }
        public bool Visible { get { return Visibility == Visibility.Visible; } set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public HorizontalAlignment HorizontalHeaderContentAlignment { get; set; }
        public bool IsSorted => SortDirection.HasValue;
        public int SortIndex => (DataGridOwner as GridControl)?.SortInfo.ToList().FindIndex(s => s.FieldName == FieldName) ?? -1;

        internal static object GetFieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            return row.GetType().GetProperty(field, BindingFlags.Public | BindingFlags.Instance)?.GetValue(row);
        }

        internal static void SetFieldValue(object row, string field, object value)
        {
            var property = row?.GetType().GetProperty(field ?? "", BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite) property.SetValue(row, value);
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var rowData = (DataGridOwner as GridControl)?.RowDataOf(dataItem) ?? new RowData(dataItem, -1);
            if (CellTemplate == null && CellTemplateSelector == null)
            {
                var text = new TextBlock { HorizontalAlignment = HorizontalHeaderContentAlignment, Margin = new Thickness(2, 0, 2, 0) };
                if (!string.IsNullOrEmpty(FieldName)) text.SetBinding(TextBlock.TextProperty, new Binding(FieldName) { Source = dataItem, Mode = BindingMode.OneWay });
                if (DisplayMemberIndent) text.Margin = new Thickness(2 + 16 * rowData.Level, 0, 2, 0);
                return text;
            }
            return new ContentPresenter { Content = new GridCellData(rowData, this as GridColumn), ContentTemplate = CellTemplate, ContentTemplateSelector = CellTemplateSelector };
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || CellTemplateSelector != null || string.IsNullOrEmpty(FieldName)) return GenerateElement(cell, dataItem);
            var box = new TextEdit();
            box.SetBinding(TextBox.TextProperty, new Binding(FieldName) { Source = dataItem, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            return box;
        }

        /// <summary>Set by a tree list on its first column, which indents each row by its level.</summary>
        internal bool DisplayMemberIndent { get; set; }
    }

    public class GridColumn : GridColumnBase { }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(GridColumn column, object row, int rowHandle, object value, object oldValue) { Column = column; Row = row; RowHandle = rowHandle; Value = value; OldValue = oldValue; }
        public GridColumn Column { get; }
        public object Row { get; }
        public int RowHandle { get; }
        public object Value { get; }
        public object OldValue { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class EditorEventArgs : RoutedEventArgs
    {
        public EditorEventArgs(IBaseEdit editor, GridColumn column, int rowHandle, object row) { Editor = editor; Column = column; RowHandle = rowHandle; Row = row; }
        public IBaseEdit Editor { get; }
        public object Row { get; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
    }
    public delegate void EditorEventHandler(object sender, EditorEventArgs e);

    /// <summary>A cell's new value to be checked: IsValid false rejects it (Source is the cell's editor).</summary>
    public class GridCellValidationEventArgs : RoutedEventArgs
    {
        public GridCellValidationEventArgs(object source, object value) : base(null, source) { Value = value; }
        public object Value { get; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
    }

    public class RowAllowEventArgs : RoutedEventArgs
    {
        public RowAllowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, object row1, object row2) { Column = column; Value1 = value1; Value2 = value2; Row1 = row1; Row2 = row2; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public object Row1 { get; }
        public object Row2 { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class SelectedRowsCollection : ObservableCollection<object>
    {
        public SelectedRowsCollection(IEnumerable<object> rows) : base(rows) { }
    }

    public enum GridViewNavigationStyle { Row, Cell, None }
    public enum ShowSearchPanelMode { Default, Always, Never }
    public enum MultiSelectMode { None, Row, Cell, MultipleRow, Extended }

    /// <summary>The view settings and events of a grid; the grid hands its mouse events to the view.</summary>
    public abstract class DataViewBase : Control
    {
        public GridControl Grid { get; internal set; }
        public bool AllowEditing { get { return Grid == null || !Grid.IsReadOnly; } set { _AllowEditing = value; if (Grid != null) Grid.IsReadOnly = !value; } }
        internal bool _AllowEditing = true;
        public bool AutoWidth { get; set; }
        public GridViewNavigationStyle NavigationStyle { get; set; }
        public ShowSearchPanelMode ShowSearchPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowFixedTotalSummary { get; set; }
        public new bool IsEnabled { get { return Grid?.IsEnabled ?? true; } set { if (Grid != null) Grid.IsEnabled = value; } }

        public int FocusedRowHandle
        {
            get { return Grid == null ? -1 : Grid.Items.IndexOf(Grid.CurrentItem); }
            set { if (Grid != null && value >= 0 && value < Grid.Items.Count) { Grid.SelectedIndex = value; Grid.CurrentItem = Grid.Items[value]; } }
        }

        public SelectedRowsCollection SelectedRows => new SelectedRowsCollection(Grid?.SelectedItems.Cast<object>() ?? Enumerable.Empty<object>());

        private MouseButtonEventHandler _PreviewMouseDown, _MouseDown, _MouseDoubleClick;
        private KeyEventHandler _KeyDown;
        public new event MouseButtonEventHandler PreviewMouseDown { add { _PreviewMouseDown += value; } remove { _PreviewMouseDown -= value; } }
        public new event MouseButtonEventHandler MouseDown { add { _MouseDown += value; } remove { _MouseDown -= value; } }
        public new event MouseButtonEventHandler MouseDoubleClick { add { _MouseDoubleClick += value; } remove { _MouseDoubleClick -= value; } }
        public new event KeyEventHandler KeyDown { add { _KeyDown += value; } remove { _KeyDown -= value; } }
        public event EditorEventHandler ShownEditor;
        public event EditorEventHandler HiddenEditor;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CellValueChangedEventHandler CellValueChanged;

        internal void OnGridPreviewMouseDown(MouseButtonEventArgs e) => _PreviewMouseDown?.Invoke(this, e);
        internal void OnGridMouseDown(MouseButtonEventArgs e) => _MouseDown?.Invoke(this, e);
        internal void OnGridMouseDoubleClick(MouseButtonEventArgs e) => _MouseDoubleClick?.Invoke(this, e);
        internal void OnGridKeyDown(KeyEventArgs e) => _KeyDown?.Invoke(this, e);
        internal void OnShownEditor(EditorEventArgs e) => ShownEditor?.Invoke(this, e);
        internal void OnHiddenEditor(EditorEventArgs e) => HiddenEditor?.Invoke(this, e);
        internal void OnCellValueChanging(CellValueChangedEventArgs e) => CellValueChanging?.Invoke(this, e);
        internal void OnCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(this, e);

        /// <summary>Prints the grid through the print dialog.</summary>
        public void Print()
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true) dialog.PrintVisual(Grid, "Grid");
        }

        public void PrintDirect() => new PrintDialog().PrintVisual(Grid, "Grid");

        /// <summary>No print preview here: the grid goes to the print dialog.</summary>
        public void ShowPrintPreview(FrameworkElement owner) => Print();
    }

    public enum TableViewHitTest { None, Row, RowCell, CellValue, ColumnHeader, ColumnButtonChecker, EmptyArea }

    public class TableViewHitInfo
    {
        public TableViewHitInfo(TableViewHitTest hitTest, GridColumn column, int rowHandle) { HitTest = hitTest; Column = column; RowHandle = rowHandle; }
        public TableViewHitTest HitTest { get; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public bool InRow => RowHandle >= 0;
    }

    public class TableView : DataViewBase
    {
        public object PrintAllDetails { get; set; }
        public bool PrintAllGroups { get; set; }

        /// <summary>Whether rows show their details.</summary>
        public bool AllowMasterDetail
        {
            get { return Grid != null && Grid.RowDetailsVisibilityMode != DataGridRowDetailsVisibilityMode.Collapsed; }
            set { if (Grid != null) Grid.RowDetailsVisibilityMode = value ? DataGridRowDetailsVisibilityMode.VisibleWhenSelected : DataGridRowDetailsVisibilityMode.Collapsed; }
        }
        public IBaseEdit ActiveEditor => Grid?.ActiveEditor;

        /// <summary>Commits the value of the cell being edited.</summary>
        public void PostEditor() => Grid?.CommitEdit(DataGridEditingUnit.Cell, true);

        /// <summary>Finds the cell, row or header under the element the mouse is on.</summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            DataGridCell cell = null;
            for (var d = element; d != null; d = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (cell == null) cell = d as DataGridCell;
                if (d is System.Windows.Controls.Primitives.DataGridColumnHeader header) return new TableViewHitInfo(TableViewHitTest.ColumnHeader, header.Column as GridColumn, -1);
                if (d is DataGridRow row) return new TableViewHitInfo(cell != null ? TableViewHitTest.CellValue : TableViewHitTest.Row, cell?.Column as GridColumn, row.GetIndex());
            }
            return new TableViewHitInfo(TableViewHitTest.EmptyArea, null, -1);
        }
    }

    public enum TreeDerivationMode { Selfreference, ChildNodesSelector, HierarchicalDataTemplate }

    public class TreeListView : TableView
    {
        public string ChildNodesPath { get; set; }
        public TreeDerivationMode TreeDerivationMode { get; set; }
        public bool AutoExpandAllNodes { get; set; }

        /// <summary>Finds the row and column under the element the mouse is on; outside any row it is the empty area.</summary>
        public TreeListViewHitInfo CalcHitInfo(DependencyObject element)
        {
            DataGridCell cell = null;
            DataGridRow row = null;
            for (var d = element; d != null && row == null; d = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (cell == null) cell = d as DataGridCell;
                row = d as DataGridRow;
                if (d is System.Windows.Controls.Primitives.DataGridColumnHeader header) return new TreeListViewHitInfo(TreeListViewHitTest.ColumnHeader, header.Column as GridColumn, null);
            }
            if (row == null) return new TreeListViewHitInfo(TreeListViewHitTest.EmptyArea, null, null);
            return new TreeListViewHitInfo(cell != null ? TreeListViewHitTest.Cell : TreeListViewHitTest.Row, cell?.Column as GridColumn, row.Item);
        }
    }

    /// <summary>A data grid with DevExpress-style columns, views, sorting, grouping and layout files.</summary>
    public class GridControl : DataGrid
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).OnViewChanged((DataViewBase)e.NewValue)));

        private readonly Dictionary<object, RowData> _RowData = new Dictionary<object, RowData>();
        private object _OldCellValue;

        public GridControl()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            Columns = new ObservableCollection<GridColumn>();
            Columns.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (GridColumn c in e.OldItems) base.Columns.Remove(c);
                if (e.NewItems != null) foreach (GridColumn c in e.NewItems) base.Columns.Add(c);
                if (e.Action == NotifyCollectionChangedAction.Reset) base.Columns.Clear();
            };
            SortInfo = new ObservableCollection<GridSortInfo>();
            SortInfo.CollectionChanged += (s, e) => ApplySortInfo();
        }

        public new ObservableCollection<GridColumn> Columns { get; }
        public ObservableCollection<GridSortInfo> SortInfo { get; }
        public DataViewBase View { get { return (DataViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public bool EnableSmartColumnsGeneration { get; set; }
        public bool IsFilterEnabled { get; set; }
        public bool ShowBorder { get { return BorderThickness != new Thickness(0); } set { BorderThickness = new Thickness(value ? 1 : 0); } }
        public new MultiSelectMode SelectionMode
        {
            get { return base.SelectionMode == DataGridSelectionMode.Extended ? MultiSelectMode.MultipleRow : MultiSelectMode.Row; }
            set { base.SelectionMode = value == MultiSelectMode.None || value == MultiSelectMode.Row || value == MultiSelectMode.Cell ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended; }
        }

        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowAllowEventHandler GroupRowExpanding;
        public event RowAllowEventHandler GroupRowCollapsing;

        internal RowData RowDataOf(object item) => item != null && _RowData.TryGetValue(item, out var data) ? data : new RowData(item, Items.IndexOf(item)) { View = View };

        /// <summary>The editor of the cell being edited, if any.</summary>
        internal IBaseEdit ActiveEditor { get; private set; }

        internal void SetRowData(object item, RowData data) => _RowData[item] = data;

        private void OnViewChanged(DataViewBase view)
        {
            if (view == null) return;
            view.Grid = this;
            AddLogicalChild(view);
            IsReadOnly = !view._AllowEditing;
            if (view.AutoWidth) ColumnWidth = new DataGridLength(1, DataGridLengthUnitType.Star);
            if (view.NavigationStyle == GridViewNavigationStyle.Row) SelectionUnit = DataGridSelectionUnit.FullRow;
        }

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < Items.Count ? Items[rowHandle] : null;

        public void RefreshData() => Items.Refresh();

        /// <summary>Groups by the field; the flag (merge with the grouping there is) is not kept apart.</summary>
        public void GroupBy(string fieldName, bool merge) => GroupBy(fieldName);

        public void GroupBy(string fieldName)
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource);
            if (view != null && view.CanGroup) view.GroupDescriptions.Add(new PropertyGroupDescription(fieldName));
        }

        public void ClearGrouping() => CollectionViewSource.GetDefaultView(ItemsSource)?.GroupDescriptions.Clear();

        /// <summary>Groups by the column's field, below the grouping there is unless clearGrouping.</summary>
        public void GroupBy(GridColumn column, bool clearGrouping)
        {
            if (clearGrouping) ClearGrouping();
            GroupBy(column.FieldName);
        }

        public void SortBy(GridColumn column, ColumnSortOrder order)
        {
            SortInfo.Clear();
            if (order != ColumnSortOrder.None) SortInfo.Add(new GridSortInfo(column.FieldName, order == ColumnSortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending));
        }

        /// <summary>Sorts by SortInfo; a CustomColumnSort handler may decide each comparison.</summary>
        private void ApplySortInfo()
        {
            foreach (var column in Columns) column.SortDirection = SortInfo.FirstOrDefault(s => s.FieldName == column.FieldName)?.SortOrder;
            if (CollectionViewSource.GetDefaultView(ItemsSource) is ListCollectionView view)
            {
                if (CustomColumnSort == null)
                {
                    view.CustomSort = null;
                    view.SortDescriptions.Clear();
                    foreach (var s in SortInfo) view.SortDescriptions.Add(new SortDescription(s.FieldName, s.SortOrder));
                }
                else view.CustomSort = SortInfo.Count == 0 ? null : new CustomComparer(this);
            }
        }

        private class CustomComparer : IComparer
        {
            private readonly GridControl _Grid;
            public CustomComparer(GridControl grid) { _Grid = grid; }
            public int Compare(object x, object y)
            {
                foreach (var s in _Grid.SortInfo)
                {
                    var column = _Grid.Columns.FirstOrDefault(c => c.FieldName == s.FieldName);
                    var args = new CustomColumnSortEventArgs(column, GridColumnBase.GetFieldValue(x, s.FieldName), GridColumnBase.GetFieldValue(y, s.FieldName), x, y);
                    _Grid.CustomColumnSort?.Invoke(_Grid, args);
                    int result = args.Handled ? args.Result : Comparer.Default.Compare(args.Value1, args.Value2);
                    if (result != 0) return s.SortOrder == ListSortDirection.Descending ? -result : result;
                }
                return 0;
            }
        }

        /// <summary>Writes the columns' order, width, visibility and the sorting to an XML file.</summary>
        public void SaveLayoutToXml(string path)
        {
            new XElement("Layout",
                Columns.Select(c => new XElement("Column", new XAttribute("FieldName", c.FieldName ?? ""), new XAttribute("DisplayIndex", c.DisplayIndex), new XAttribute("Width", c.ActualWidth), new XAttribute("Visible", c.Visible))),
                SortInfo.Select(s => new XElement("Sort", new XAttribute("FieldName", s.FieldName), new XAttribute("Order", s.SortOrder)))).Save(path);
        }

        public void RestoreLayoutFromXml(string path)
        {
            var layout = XElement.Load(path);
            foreach (var element in layout.Elements("Column"))
            {
                var column = Columns.FirstOrDefault(c => c.FieldName == (string)element.Attribute("FieldName"));
                if (column == null) continue;
                column.DisplayIndex = Math.Min((int)element.Attribute("DisplayIndex"), Columns.Count - 1);
                column.Width = new DataGridLength((double)element.Attribute("Width"));
                column.Visible = (bool)element.Attribute("Visible");
            }
            SortInfo.Clear();
            foreach (var element in layout.Elements("Sort"))
                SortInfo.Add(new GridSortInfo((string)element.Attribute("FieldName"), (ListSortDirection)Enum.Parse(typeof(ListSortDirection), (string)element.Attribute("Order"))));
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            if (SortInfo.Count > 0) ApplySortInfo();
        }

        /// <summary>The editor events come from a CellEditor whose DataContext is the cell's data.</summary>
        private EditorEventArgs EditorArgs(FrameworkElement editor, GridColumn column, DataGridRow row) =>
            new EditorEventArgs(editor as IBaseEdit, column, row.GetIndex(), row.Item) { Source = new CellEditor { DataContext = new GridCellData(RowDataOf(row.Item), column), Content = editor } };

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e) { base.OnPreviewMouseDown(e); View?.OnGridPreviewMouseDown(e); }
        protected override void OnMouseDown(MouseButtonEventArgs e) { base.OnMouseDown(e); View?.OnGridMouseDown(e); }
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e) { base.OnMouseDoubleClick(e); View?.OnGridMouseDoubleClick(e); }
        protected override void OnKeyDown(KeyEventArgs e) { View?.OnGridKeyDown(e); if (!e.Handled) base.OnKeyDown(e); }

        /// <summary>Rows as shown (no groups here: a row's handle is its index).</summary>
        public int VisibleRowCount => Items.Count;
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        /// <summary>Shows or hides a row's details (the detail template of a master row).</summary>
        public void ExpandMasterRow(int rowHandle) => SetDetailsVisibility(rowHandle, Visibility.Visible);
        public void CollapseMasterRow(int rowHandle) => SetDetailsVisibility(rowHandle, Visibility.Collapsed);
        private void SetDetailsVisibility(int rowHandle, Visibility visibility)
        {
            if (ItemContainerGenerator.ContainerFromIndex(rowHandle) is DataGridRow row) row.DetailsVisibility = visibility;
        }

        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            base.OnPreparingCellForEdit(e);
            _OldCellValue = GridColumnBase.GetFieldValue(e.Row.Item, (e.Column as GridColumn)?.FieldName);
            ActiveEditor = e.EditingElement as IBaseEdit;
            View?.OnShownEditor(EditorArgs(e.EditingElement, e.Column as GridColumn, e.Row));
        }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            var column = e.Column as GridColumn;
            var value = (e.EditingElement as TextBox)?.Text;
            if (e.EditAction == DataGridEditAction.Commit)
                View?.OnCellValueChanging(new CellValueChangedEventArgs(column, e.Row.Item, e.Row.GetIndex(), value, _OldCellValue));
            ActiveEditor = null;
            View?.OnHiddenEditor(EditorArgs(e.EditingElement, column, e.Row));
        }
    }

    /// <summary>Holds the editor of a cell; its DataContext is the cell's GridCellData.</summary>
    public class CellEditor : ContentControl { }

    /// <summary>The place for the group-by field captions of a grid.</summary>
    public class GridGroupPanel : ContentControl { }

    public class GridDataController { }

    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }

    public class TreeListColumn : GridColumn { }

    /// <summary>A grid showing a hierarchy: the view's ChildNodesPath names the children; every node is a row, indented by its level.</summary>
    public class TreeListControl : GridControl
    {
        public static new readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TreeListControl), new PropertyMetadata(null, (d, e) => ((TreeListControl)d).Flatten()));

        public new IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }

        private void Flatten()
        {
            var rows = new List<object>();
            var path = (View as TreeListView)?.ChildNodesPath;
            void Add(IEnumerable nodes, int level)
            {
                if (nodes == null) return;
                foreach (var node in nodes)
                {
                    SetRowData(node, new RowData(node, rows.Count) { Level = level, View = View });
                    rows.Add(node);
                    if (!string.IsNullOrEmpty(path)) Add(GridColumnBase.GetFieldValue(node, path) as IEnumerable, level + 1);
                }
            }
            Add(ItemsSource, 0);
            if (Columns.Count > 0) Columns[0].DisplayMemberIndent = true;
            base.ItemsSource = rows;
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListCellValidationEventArgs : RoutedEventArgs
    {
        public TreeListCellValidationEventArgs(DevExpress.Xpf.Grid.GridColumn column, object row, object value) { Column = column; Row = row; Value = value; }
        public DevExpress.Xpf.Grid.GridColumn Column { get; }
        public object Row { get; }
        public object Value { get; }
        public object CellValue => Value;
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
    }

    public enum TreeListViewHitTest { None, Row, Cell, ColumnHeader, EmptyArea }

    public class TreeListViewHitInfo
    {
        public TreeListViewHitInfo(TreeListViewHitTest hitTest, DevExpress.Xpf.Grid.GridColumn column, object row) { HitTest = hitTest; Column = column; Row = row; }
        public TreeListViewHitTest HitTest { get; }
        public DevExpress.Xpf.Grid.GridColumn Column { get; }
        public object Row { get; }
    }

}

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>A lookup editor: a popup list of its items.</summary>
    public class LookUpEdit : DevExpress.Xpf.Editors.LookUpEditBase { }
}

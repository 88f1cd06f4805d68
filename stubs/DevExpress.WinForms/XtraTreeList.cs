// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList, .Nodes, .Columns), written from the project's calls.
// The tree list is a WinForms TreeView whose nodes hold one value per column; the columns are drawn side by side
// in each node's row, and a cell is edited in place by the editor that the column's repository item creates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum DragNodesMode { None, Single, Multiple }
    public enum DropNodesMode { Default, Standard, Advanced }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum FilterMode { Default, Standard, Smart, Extended, ParentBranch, EntireBranch, Matches }
    public enum HitInfoType { None, Empty, Cell, Column, Button, StateImage, SelectImage, Row, RowIndicator }
    public enum LineStyle { None, Percent50, Dark, Light, Wide, Large, Solid }
    public enum ScrollVisibility { Never, Always, Auto }
    public enum TreeListEditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused, DoubleClick }
    public enum DefaultNodeCheckBoxStyle { Default, Check, Radio }

    #region options

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool SelectNodesOnRightClick { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool PopulateServiceColumns { get; set; }
        public bool ImmediateEditor { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public TreeListEditorShowMode EditorShowMode { get; set; }
        public bool DragNodes { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool MoveOnEdit { get; set; }
        public bool ExpandNodeOnDrag { get; set; }
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool CanCloneNodesOnDrop { get; set; }
        public bool AutoChangeParent { get; set; }
        public bool AllowIncrementalSearch { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public DefaultNodeCheckBoxStyle CheckBoxStyle { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableColumnMenu { get; set; } = true;
    }

    public class TreeListOptionsLayout { public bool AddNewColumns { get; set; } }
    public class TreeListOptionsPrint { public bool PrintCheckBoxes { get; set; } }
    public class TreeListOptionsFind { public bool AllowIncrementalSearch { get; set; } }
    public class TreeListOptionsFilter { public FilterMode FilterMode { get; set; } }

    public class TreeListOptionsNavigation
    {
        public bool AutoFocusNewNode { get; set; }
        public bool MoveOnEdit { get; set; }
        public bool AutoMoveRowFocus { get; set; }
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
        public DropNodesMode DropNodesMode { get; set; }
        public bool ExpandNodeOnDrag { get; set; }
        public int DragNodesExpandDelay { get; set; }
        public bool CanCloneNodesOnDrop { get; set; }
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }

    #endregion

    #region event arguments

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
        public bool CanFocus { get; set; } = true;
    }
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; }
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value, bool changedByUser) : this(column, node, value) { ChangedByUser = changedByUser; }
        public TreeListColumn Column { get; }
        public object Value { get; }
        public bool ChangedByUser { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item) : base(node) { Column = column; RepositoryItem = item; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListColumn column, TreeListNode node, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object value1, object value2, TreeListColumn column)
        { Node1 = node1; Node2 = node2; NodeValue1 = value1; NodeValue2 = value2; Column = column; }
        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public TreeListColumn Column { get; }
        public int Result { get; set; }
        public SortOrder SortOrder { get; set; }
    }
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

    public class CustomColumnSortEventArgs : CompareNodeValuesEventArgs
    {
        public CustomColumnSortEventArgs(TreeListNode node1, TreeListNode node2, object value1, object value2, TreeListColumn column)
            : base(node1, node2, value1, value2, column) { }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Handled { get; set; }
    }
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(TreeListColumn oldColumn, TreeListColumn column) { OldColumn = oldColumn; Column = column; }
        public TreeListColumn OldColumn { get; }
        public TreeListColumn Column { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class InvalidNodeExceptionEventArgs : EventArgs
    {
        public InvalidNodeExceptionEventArgs(TreeListNode node, string errorText) { Node = node; ErrorText = errorText; }
        public TreeListNode Node { get; }
        public string ErrorText { get; set; }
    }
    public delegate void InvalidNodeExceptionEventHandler(object sender, InvalidNodeExceptionEventArgs e);

    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        public BeforeDragNodeEventArgs(TreeListNode node) : base(node) { }
        public bool CanDrag { get; set; } = true;
    }
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);

    public class BeforeDropNodeEventArgs : EventArgs
    {
        public BeforeDropNodeEventArgs(TreeListNode sourceNode, TreeListNode destinationNode) { SourceNode = sourceNode; DestinationNode = destinationNode; }
        public TreeListNode SourceNode { get; }
        public TreeListNode DestinationNode { get; }
        public bool Cancel { get; set; }
    }
    public delegate void BeforeDropNodeEventHandler(object sender, BeforeDropNodeEventArgs e);

    public class AfterDropNodeEventArgs : NodeEventArgs
    {
        public AfterDropNodeEventArgs(TreeListNode node, TreeListNode destinationNode) : base(node) { DestinationNode = destinationNode; }
        public TreeListNode DestinationNode { get; }
    }
    public delegate void AfterDropNodeEventHandler(object sender, AfterDropNodeEventArgs e);

    public class DragObjectDropEventArgs : EventArgs
    {
        public DragObjectDropEventArgs(object dragObject, Point location) { DragObject = dragObject; Location = location; }
        public object DragObject { get; }
        public Point Location { get; }
    }
    public delegate void DragObjectDropEventHandler(object sender, DragObjectDropEventArgs e);

    public class CustomDrawNodeImagesEventArgs : NodeEventArgs
    {
        public CustomDrawNodeImagesEventArgs(TreeListNode node) : base(node) { SelectImageIndex = node.SelectImageIndex; StateImageIndex = node.StateImageIndex; }
        public int SelectImageIndex { get; set; }
        public int StateImageIndex { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, Graphics graphics, Rectangle bounds, AppearanceObject appearance) : base(node)
        { Column = column; Graphics = graphics; Bounds = bounds; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public string CellText { get; set; }
        public object CellValue => Node?.GetValue(Column);
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class ValidateNodeEventArgs : NodeEventArgs
    {
        public ValidateNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void ValidateNodeEventHandler(object sender, ValidateNodeEventArgs e);

    /// <summary>An HTML template of nodes (kept; the stand-in draws nodes as text).</summary>
    public class HtmlTemplate
    {
        public string Template { get; set; }
        public string Styles { get; set; }
    }

    #endregion

    /// <summary>Where a point lies in the tree list.</summary>
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
    }

    /// <summary>The selected nodes; without MultiSelect it is the focused node only.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> nodes = new List<TreeListNode>();
        readonly TreeList owner;
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }

        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public bool Contains(TreeListNode node) => nodes.Contains(node);

        public void Add(TreeListNode node)
        {
            if (node == null || nodes.Contains(node)) return;
            if (!owner.OptionsSelection.MultiSelect) nodes.Clear();
            nodes.Add(node);
            owner.OnSelectionChanged();
        }

        public void Remove(TreeListNode node) { if (nodes.Remove(node)) owner.OnSelectionChanged(); }
        public void Clear() { if (nodes.Count == 0) return; nodes.Clear(); owner.OnSelectionChanged(); }
        internal void Set(TreeListNode node) { nodes.Clear(); if (node != null) nodes.Add(node); owner.OnSelectionChanged(); }
        internal void Forget(TreeListNode node) => nodes.Remove(node);

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeListSelection : TreeListMultiSelection { internal TreeListSelection(TreeList owner) : base(owner) { } }

    /// <summary>A tree of nodes with one value per column, on a WinForms TreeView.</summary>
    public class TreeList : XtraEditors.Container.EditorContainer
    {
        readonly TreeListNodes nodes;
        int nextId;
        TreeListNode lastFocused;
        int unboundLoad;

        public TreeList()
        {
            nodes = new TreeListNodes(this, null, base.Nodes);
            Columns = new TreeListColumnCollection(this);
            Selection = new TreeListSelection(this);
        }

        public TreeList(IContainer container) : this() { }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListColumnCollection Columns { get; }

        public new TreeListNodes Nodes => nodes;

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsPrint OptionsPrint { get; } = new TreeListOptionsPrint();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();

        public TreeListSelection Selection { get; }

        public int ColumnPanelRowHeight { get; set; }
        public int TreeLevelWidth { get => Indent; set => Indent = Math.Max(value, 1); }
        public int HorzScrollStep { get; set; }
        public int FixedLineWidth { get; set; }
        public int IndicatorWidth { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string ImageIndexFieldName { get; set; }
        public object SelectImageList { get => ImageList; set => ImageList = value as ImageList ?? (value as ImageCollection)?.ImageList; }
        public object StateImageList { get => base.StateImageList; set => base.StateImageList = value as ImageList ?? (value as ImageCollection)?.ImageList; }

        internal int NewId() => nextId++;

        #region nodes

        public int AllNodesCount => Nodes.All().Count();

        public Rectangle CustomizationFormBounds { get; set; }
        public int MinWidth { get; set; }
        public HtmlTemplate NodeHtmlTemplate { get; } = new HtmlTemplate();
        public HtmlTemplate EmptyTreeHtmlTemplate { get; } = new HtmlTemplate();

        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }

        public void MoveFirst() => FocusedNode = Nodes.FirstNode;

        public void SelectNode(TreeListNode node) => Selection.Add(node);

        /// <summary>Closes the open editor without writing its value.</summary>
        public void CancelCurrentEdit() => HideEditor();

        /// <summary>Hides the nodes that FilterNode marks invisible (a handled node keeps the Visible it was given).</summary>
        public void FilterNodes()
        {
            foreach (TreeListNode n in Nodes.All().ToList())
            {
                var e = new FilterNodeEventArgs(n);
                FilterNode?.Invoke(this, e);
            }
            Invalidate();
        }

        /// <summary>Writes the visible columns of all nodes as tab-separated text.</summary>
        public void ExportToText(string path)
        {
            List<TreeListColumn> visible = Columns.VisibleColumns;
            var lines = new List<string> { string.Join("\t", visible.Select(c => c.Caption)) };
            foreach (TreeListNode n in Nodes.All()) lines.Add(new string(' ', n.Level * 2) + string.Join("\t", visible.Select(c => n.GetDisplayText(c))));
            System.IO.File.WriteAllLines(path, lines);
        }

        /// <summary>Writes the nodes as a spreadsheet; the stand-in writes the same table as ExportToText.</summary>
        public void ExportToXlsx(string path) => ExportToText(path);

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);

        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId), null);

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode(NewId(), this);
            if (nodeData is object[] values)
                for (int i = 0; i < values.Length; i++) node.SetValueCore(i, values[i]);
            else if (nodeData != null) node.SetValueCore(0, nodeData);
            node.Tag = tag;
            (parentNode?.Nodes ?? Nodes).AddCore(node);
            if (OptionsNavigation.AutoFocusNewNode) FocusedNode = node;
            return node;
        }

        public void DeleteNode(TreeListNode node) => node?.Remove();

        public void ClearNodes() { Selection.Clear(); base.Nodes.Clear(); }

        public TreeListNode FindNodeByID(int id) => Nodes.All().FirstOrDefault(n => n.Id == id);

        public TreeListNode FindNode(Predicate<TreeListNode> match) => Nodes.All().FirstOrDefault(n => match(n));

        public TreeListNode FindNodeByFieldValue(string fieldName, object cellValue)
        {
            TreeListColumn column = Columns[fieldName];
            return column == null ? null : Nodes.All().FirstOrDefault(n => Equals(n.GetValue(column), cellValue));
        }

        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode) => MoveNode(sourceNode, destinationNode, false);

        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource)
        {
            sourceNode.Remove();
            (destinationNode?.Nodes ?? Nodes).AddCore(sourceNode);
        }

        public int GetNodeIndex(TreeListNode node) => node == null ? -1 : node.Index;

        public void SetNodeIndex(TreeListNode node, int index)
        {
            TreeNodeCollection owner = node.Parent?.Nodes ?? base.Nodes;
            bool focused = FocusedNode == node;
            owner.Remove(node);
            owner.Insert(Math.Max(0, Math.Min(index, owner.Count)), node);
            if (focused) FocusedNode = node;
        }

        public void BeginUnboundLoad() { unboundLoad++; BeginUpdate(); }
        public void EndUnboundLoad() { if (unboundLoad > 0) unboundLoad--; EndUpdate(); }

        public void BeginSort() => BeginUpdate();
        public void EndSort() { Sort(); EndUpdate(); }

        public void RefreshNode(TreeListNode node) => Invalidate();
        public void InvalidateNode(TreeListNode node) => Invalidate();

        public TreeListNode FocusedNode
        {
            get => SelectedNode as TreeListNode;
            set => SelectedNode = value;
        }

        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            var args = new BeforeFocusNodeEventArgs(FocusedNode, e.Node as TreeListNode);
            BeforeFocusNode?.Invoke(this, args);
            if (!args.CanFocus) e.Cancel = true;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var node = e.Node as TreeListNode;
            TreeListNode old = lastFocused;
            lastFocused = node;
            if (!OptionsSelection.MultiSelect || (ModifierKeys & (Keys.Control | Keys.Shift)) == 0) Selection.Set(node);
            else Selection.Add(node);
            AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        internal void OnSelectionChanged() { Invalidate(); SelectionChanged?.Invoke(this, EventArgs.Empty); }

        internal void OnNodeRemoved(TreeListNode node)
        {
            Selection.Forget(node);
            if (lastFocused == node) lastFocused = null;
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node is TreeListNode n) AfterExpand?.Invoke(this, new NodeEventArgs(n));
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node is TreeListNode n) AfterCheckNode?.Invoke(this, new NodeEventArgs(n));
        }

        /// <summary>Sorts every level by the columns that have a sort order, through CompareNodeValues.</summary>
        public new void Sort()
        {
            TreeListColumn column = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            if (column == null) return;
            SortLevel(base.Nodes, column);
        }

        /// <summary>Sorts the children of node (null: the top level) by the column, and their children too when recursive.</summary>
        public void Sort(TreeListNode node, TreeListColumn column, SortOrder order, bool recursive)
        {
            SortOrder old = column.SortOrder;
            column.SortOrder = order;
            TreeNodeCollection level = node == null ? base.Nodes : node.Nodes.Inner;
            if (recursive) SortLevel(level, column);
            else
            {
                List<TreeListNode> list = level.OfType<TreeListNode>().ToList();
                list.Sort((a, b) => (order == SortOrder.Descending ? -1 : 1) * Comparer.Default.Compare(a.GetValue(column)?.ToString(), b.GetValue(column)?.ToString()));
                level.Clear();
                foreach (TreeListNode n in list) level.Add(n);
            }
            column.SortOrder = old;
        }

        void SortLevel(TreeNodeCollection level, TreeListColumn column)
        {
            List<TreeListNode> list = level.OfType<TreeListNode>().ToList();
            Comparison<TreeListNode> compare = (a, b) =>
            {
                object v1 = a.GetValue(column), v2 = b.GetValue(column);
                var e = new CustomColumnSortEventArgs(a, b, v1, v2, column) { SortOrder = column.SortOrder };
                e.Result = Comparer.Default.Compare(v1?.ToString(), v2?.ToString());
                CompareNodeValues?.Invoke(this, e);
                if (column.SortMode == XtraGrid.ColumnSortMode.Custom) CustomColumnSort?.Invoke(this, e);
                return column.SortOrder == SortOrder.Descending ? -e.Result : e.Result;
            };
            list.Sort(compare);
            TreeListNode focused = FocusedNode;
            level.Clear();
            foreach (TreeListNode n in list) { level.Add(n); SortLevel(n.Nodes.Inner, column); }
            if (focused != null && focused.TreeView == this) FocusedNode = focused;
        }

        #endregion

        #region values and drawing

        public TreeListColumn FocusedColumn { get; set; }

        internal void OnCellValueChanged(TreeListNode node, TreeListColumn column, object value)
        {
            Invalidate();
            if (column != null) CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(column, node, value));
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (!(e.Node is TreeListNode node) || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            bool selected = Selection.Contains(node) || (e.State & TreeNodeStates.Selected) != 0;
            Color fore = selected ? SystemColors.HighlightText : ForeColor;
            if (selected) using (var b = new SolidBrush(SystemColors.Highlight)) e.Graphics.FillRectangle(b, new Rectangle(e.Bounds.X, e.Bounds.Y, Width, e.Bounds.Height));
            int x = e.Bounds.X;
            List<TreeListColumn> visible = Columns.VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
            {
                TreeListColumn column = visible[i];
                var appearance = new AppearanceObject();
                NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(column, node, appearance));
                int width = i == 0 ? Math.Max(column.Width - e.Bounds.X, 40) : column.Width;
                var cell = new Rectangle(x, e.Bounds.Y, i == visible.Count - 1 ? Math.Max(width, Width - x) : width, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, node.GetDisplayText(column), appearance.Font ?? Font, cell,
                    appearance.Options.UseForeColor && !selected ? appearance.ForeColor : fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                x += width;
            }
        }

        /// <summary>The column whose cell lies at x in a node's row.</summary>
        TreeListColumn ColumnAt(TreeListNode node, int x)
        {
            int left = node.Bounds.X;
            List<TreeListColumn> visible = Columns.VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
            {
                int width = i == 0 ? Math.Max(visible[i].Width - left, 40) : visible[i].Width;
                if (x < left + width || i == visible.Count - 1) return visible[i];
                left += width;
            }
            return null;
        }

        Rectangle CellBounds(TreeListNode node, TreeListColumn column)
        {
            int left = node.Bounds.X;
            List<TreeListColumn> visible = Columns.VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
            {
                int width = i == 0 ? Math.Max(visible[i].Width - left, 40) : visible[i].Width;
                if (visible[i] == column) return new Rectangle(left, node.Bounds.Y, i == visible.Count - 1 ? Math.Max(width, ClientSize.Width - left) : width, node.Bounds.Height + 4);
                left += width;
            }
            return node.Bounds;
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var info = new TreeListHitInfo { HitInfoType = HitInfoType.Empty };
            if (GetNodeAt(pt) is TreeListNode node)
            {
                info.Node = node;
                info.Column = ColumnAt(node, pt.X);
                info.HitInfoType = HitInfoType.Cell;
            }
            return info;
        }

        #endregion

        #region in-place editing

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            if (e.Node is TreeListNode node)
            {
                TreeListColumn column = ColumnAt(node, e.X);
                if (column != FocusedColumn)
                {
                    TreeListColumn old = FocusedColumn;
                    FocusedColumn = column;
                    FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(old, column));
                }
            }
            base.OnNodeMouseClick(e);
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            NodeMouseDoubleClick?.Invoke(this, e);
        }

        protected override EditCell GetEditCell()
        {
            TreeListNode node = FocusedNode;
            TreeListColumn column = FocusedColumn ?? Columns.VisibleColumns.FirstOrDefault();
            if (node == null || column == null || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return null;
            var args = new GetCustomNodeCellEditEventArgs(column, node, column.ColumnEdit);
            CustomNodeCellEdit?.Invoke(this, args);
            CustomNodeCellEditForEditing?.Invoke(this, args);
            if (args.RepositoryItem == null) return null;
            return new EditCell(args.RepositoryItem, node.GetValue(column), CellBounds(node, column), column.OptionsColumn.ReadOnly,
                value =>
                {
                    CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(column, node, value));
                    node.SetValue(column, value);
                });
        }

        #endregion

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event NodeEventHandler AfterFocusNode;
        public new event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCheckNode;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEditForEditing;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event AfterDropNodeEventHandler AfterDropNode;
        public event BeforeDropNodeEventHandler BeforeDropNode;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event DragObjectDropEventHandler DragObjectDrop;
        public event InvalidNodeExceptionEventHandler InvalidNodeException;
        public event ValidateNodeEventHandler ValidateNode;
        public event FilterNodeEventHandler FilterNode;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event EventHandler SelectionChanged;
        public new event TreeNodeMouseClickEventHandler NodeMouseDoubleClick;
    }

}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree list node: a TreeNode that holds one value per column.</summary>
    public class TreeListNode : TreeNode
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        TreeListNodes nodes;

        public TreeListNode(int id, TreeList treeList) { Id = id; TreeListOwner = treeList; }
        /// <summary>A node not (yet) in a tree list.</summary>
        public TreeListNode() { }

        internal TreeList TreeListOwner { get; }

        public TreeList TreeList => TreeListOwner;
        public int Id { get; }

        public new TreeListNodes Nodes => nodes ?? (nodes = new TreeListNodes(TreeListOwner, this, base.Nodes));

        public TreeListNode ParentNode => Parent as TreeListNode;
        public TreeListNodes Owner => ParentNode?.Nodes ?? TreeListOwner.Nodes;
        public bool HasChildren => base.Nodes.Count > 0;
        public TreeListNode FirstNode => base.Nodes.Count > 0 ? base.Nodes[0] as TreeListNode : null;
        public TreeListNode NextNode => base.NextNode as TreeListNode;
        public TreeListNode PrevNode => base.PrevNode as TreeListNode;
        public TreeListNode RootNode { get { TreeListNode n = this; while (n.ParentNode != null) n = n.ParentNode; return n; } }

        public bool Expanded
        {
            get => IsExpanded;
            set { if (value) Expand(); else Collapse(); }
        }

        /// <summary>Expands the node, with expandChildren its whole subtree.</summary>
        public void Expand(bool expandChildren) { if (expandChildren) ExpandAll(); else Expand(); }

        public bool Visible { get; set; } = true;

        public bool Selected
        {
            get => TreeListOwner.Selection.Contains(this);
            set { if (value) TreeListOwner.Selection.Add(this); else TreeListOwner.Selection.Remove(this); }
        }

        public int SelectImageIndex { get => SelectedImageIndex; set => SelectedImageIndex = value; }

        public int StateImageIndex { get => base.StateImageIndex; set => base.StateImageIndex = value; }

        /// <summary>The value in a column, as GetValue.</summary>
        public object this[object column] { get => GetValue(column); set => SetValue(column, value); }

        public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }

        /// <summary>The value in a column, given as the column, its absolute index or its field name.</summary>
        public object GetValue(object column)
        {
            int index = IndexOf(column);
            return index >= 0 && values.TryGetValue(index, out object v) ? v : null;
        }

        public void SetValue(object column, object value)
        {
            int index = IndexOf(column);
            if (index < 0) return;
            SetValueCore(index, value);
            TreeListOwner?.OnCellValueChanged(this, TreeListOwner.Columns.ByIndex(index), value);
        }

        internal void SetValueCore(int index, object value)
        {
            values[index] = value;
            if (index == 0) Text = value?.ToString() ?? string.Empty;
        }

        public string GetDisplayText(object column)
        {
            object v = GetValue(column);
            TreeListColumn c = TreeListOwner?.Columns.ByIndex(IndexOf(column));
            return c?.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(v) : v?.ToString() ?? string.Empty;
        }

        int IndexOf(object column)
        {
            switch (column)
            {
                case TreeListColumn c: return c.AbsoluteIndex;
                case int i: return i;
                case string name: return TreeListOwner?.Columns[name]?.AbsoluteIndex ?? -1;
                default: return -1;
            }
        }

        public new void Remove()
        {
            TreeListOwner?.OnNodeRemoved(this);
            base.Remove();
        }
    }

    /// <summary>The child nodes of a node (or the root nodes of the tree).</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeList treeList;
        internal TreeNodeCollection Inner { get; }

        internal TreeListNodes(TreeList treeList, TreeListNode parent, TreeNodeCollection inner) { this.treeList = treeList; ParentNode = parent; Inner = inner; }

        public TreeListNode ParentNode { get; }
        public TreeList TreeList => treeList;
        public int Count => Inner.Count;
        public TreeListNode this[int index] => (TreeListNode)Inner[index];
        public TreeListNode FirstNode => Inner.Count > 0 ? (TreeListNode)Inner[0] : null;
        public TreeListNode LastNode => Inner.Count > 0 ? (TreeListNode)Inner[Inner.Count - 1] : null;

        internal void AddCore(TreeListNode node) => Inner.Add(node);

        public TreeListNode Add(object nodeData) => treeList.AppendNode(nodeData, ParentNode);
        public TreeListNode Add(params object[] nodeData) => treeList.AppendNode(nodeData, ParentNode);
        public void Remove(TreeListNode node) => node?.Remove();
        public void RemoveAt(int index) => this[index].Remove();
        public int IndexOf(TreeListNode node) => Inner.IndexOf(node);
        public bool Contains(TreeListNode node) => Inner.Contains(node);
        public void Clear() { foreach (TreeListNode n in this.ToList()) n.Remove(); }

        /// <summary>These nodes and all their descendants, depth first.</summary>
        internal IEnumerable<TreeListNode> All()
        {
            foreach (TreeListNode n in this)
            {
                yield return n;
                foreach (TreeListNode c in n.Nodes.All()) yield return c;
            }
        }

        public IEnumerator<TreeListNode> GetEnumerator() => Inner.OfType<TreeListNode>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool AllowFocus { get; set; } = true;
    }

    /// <summary>A column of the tree list; its cells are edited by ColumnEdit.</summary>
    public class TreeListColumn : Component
    {
        bool visible; int visibleIndex = -1;

        public TreeList TreeList { get; internal set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int AbsoluteIndex { get; internal set; }
        public int Width { get; set; } = 150;
        public int MinWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public SortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public string FieldNameSort { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public Data.UnboundColumnType UnboundType { get; set; }
        public XtraGrid.ColumnSortMode SortMode { get; set; }
        public TreeListColumnImageOptions ImageOptions { get; } = new TreeListColumnImageOptions();
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public bool Visible
        {
            get => visible;
            set { visible = value; if (value && visibleIndex < 0) visibleIndex = TreeList?.Columns.VisibleColumns.Count ?? 0; if (!value) visibleIndex = -1; TreeList?.Invalidate(); }
        }

        public int VisibleIndex
        {
            get => visibleIndex;
            set { visibleIndex = value; visible = value >= 0; TreeList?.Invalidate(); }
        }
    }

    public class TreeListColumnImageOptions
    {
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
        public StringAlignment Alignment { get; set; }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        readonly List<TreeListColumn> list = new List<TreeListColumn>();
        readonly TreeList treeList;
        internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];
        public TreeListColumn this[string fieldName] => list.FirstOrDefault(c => c.FieldName == fieldName) ?? list.FirstOrDefault(c => c.Name == fieldName);

        internal TreeListColumn ByIndex(int absoluteIndex) => list.FirstOrDefault(c => c.AbsoluteIndex == absoluteIndex);

        internal List<TreeListColumn> VisibleColumns => list.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        public TreeListColumn Add()
        {
            var c = new TreeListColumn();
            Add(c);
            return c;
        }

        public void Add(TreeListColumn column)
        {
            column.TreeList = treeList;
            column.AbsoluteIndex = list.Count;
            list.Add(column);
            treeList.Invalidate();
        }

        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }

        public TreeListColumn AddField(string fieldName)
        {
            TreeListColumn c = Add();
            c.FieldName = fieldName;
            c.Caption = fieldName;
            return c;
        }

        public TreeListColumn ColumnByName(string name) => list.FirstOrDefault(c => c.Name == name);
        public TreeListColumn ColumnByFieldName(string fieldName) => list.FirstOrDefault(c => c.FieldName == fieldName);

        public void Clear() { list.Clear(); treeList.Invalidate(); }

        public IEnumerator<TreeListColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

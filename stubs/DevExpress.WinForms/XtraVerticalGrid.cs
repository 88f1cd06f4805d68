// Stand-in for DevExpress WinForms (DevExpress.XtraVerticalGrid, .Rows, .Events, .ViewInfo), written from the
// project's calls. The vertical grid is a grid of rows on a WinForms TreeView: category rows hold editor rows,
// each editor row shows its caption and its value, and the value is edited in place by the editor that the row's
// repository item (RowEdit) creates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.ViewInfo;

namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { BandsView, SingleRecordView, MultiRecordView, Bands = BandsView }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class VGridOptionsBehavior
    {
        public bool ResizeHeaderPanel { get; set; } = true;
        public bool ResizeRowHeaders { get; set; } = true;
        public bool ResizeRowValues { get; set; } = true;
    }

    public class VGridOptionsFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
    }

    public class VGridOptionsMenu
    {
        public bool EnableContextMenu { get; set; } = true;
    }

    /// <summary>Helper of the grid's editors.</summary>
    public class ContainerHelper
    {
        int allowHideException;
        public void BeginAllowHideException() => allowHideException++;
        public void EndAllowHideException() { if (allowHideException > 0) allowHideException--; }
    }

    /// <summary>The vertical grid: rows of caption and value, in one record (unbound).</summary>
    public class VGridControlBase : XtraEditors.Container.EditorContainer
    {
        BaseRow lastFocused;
        BaseViewInfo viewInfo;

        public VGridControlBase()
        {
            Rows = new VGridRows(this, null, base.Nodes);
            ShowLines = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VGridRows Rows { get; }

        public LayoutViewStyle LayoutStyle { get; set; } = LayoutViewStyle.SingleRecordView;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ActiveFilterEnabled { get; set; }
        public int RowHeaderWidth { get; set; } = 100;
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsFilter OptionsFilter { get; } = new VGridOptionsFilter();
        public VGridOptionsMenu OptionsMenu { get; } = new VGridOptionsMenu();
        protected ContainerHelper ContainerHelper { get; } = new ContainerHelper();

        /// <summary>The layout of the rows (indent of nested rows).</summary>
        protected virtual BaseViewInfo CreateViewInfo(bool isPrinting) => new SingleRecordViewInfo(this, isPrinting);

        BaseViewInfo ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo(false) ?? new SingleRecordViewInfo(this, false));

        /// <summary>Lays the rows out anew (after a change of layout settings).</summary>
        public void LayoutChanged()
        {
            viewInfo = null;
            Indent = Math.Max(ViewInfo.RowIndentWidth, 1);
            Invalidate();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            LayoutChanged();
        }

        public BaseRow FocusedRow
        {
            get => SelectedNode as BaseRow;
            set => SelectedNode = value;
        }

        public int FocusedRecord { get; set; }

        public object GetCellValue(BaseRow row, int recordIndex) => row?.Properties.Value;

        public void SetCellValue(BaseRow row, int recordIndex, object value)
        {
            if (row == null) return;
            row.Properties.ValueCore = value;
            Invalidate();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, recordIndex, value));
        }

        internal void OnRowValueSet(BaseRow row) => Invalidate();

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            BaseRow old = lastFocused;
            lastFocused = e.Node as BaseRow;
            base.OnAfterSelect(e);
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(lastFocused, old));
        }

        protected override void OnAfterExpand(TreeViewEventArgs e) { base.OnAfterExpand(e); if (e.Node is BaseRow r) RowExpanded?.Invoke(this, EventArgs.Empty); }

        protected override void OnAfterCollapse(TreeViewEventArgs e) { base.OnAfterCollapse(e); if (e.Node is BaseRow r) RowCollapsed?.Invoke(this, EventArgs.Empty); }

        Rectangle ValueBounds(BaseRow row)
        {
            int left = Math.Max(row.Bounds.X + 10, RowHeaderWidth);
            return new Rectangle(left, row.Bounds.Y, Math.Max(ClientSize.Width - left, 40), row.Bounds.Height + 4);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (!(e.Node is BaseRow row) || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            Color fore = selected ? SystemColors.HighlightText : ForeColor;
            var header = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(RowHeaderWidth - e.Bounds.X, 10), e.Bounds.Height);
            if (selected) using (var b = new SolidBrush(SystemColors.Highlight)) e.Graphics.FillRectangle(b, header);
            if (row is CategoryRow)
            {
                using (var bold = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, row.Properties.Caption, bold, new Rectangle(e.Bounds.X, e.Bounds.Y, ClientSize.Width, e.Bounds.Height), fore, TextFormatFlags.VerticalCenter);
                return;
            }
            TextRenderer.DrawText(e.Graphics, row.Properties.Caption, Font, header, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            RepositoryItem item = row.Properties.RowEdit;
            object value = row.Properties.Value;
            string text = item != null ? item.GetDisplayText(value) : value?.ToString() ?? string.Empty;
            TextRenderer.DrawText(e.Graphics, text, Font, ValueBounds(row), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override EditCell GetEditCell()
        {
            BaseRow row = FocusedRow;
            if (row == null || row is CategoryRow) return null;
            RepositoryItem item = row.Properties.RowEdit ?? new RepositoryItemTextEdit();
            return new EditCell(item, row.Properties.Value, ValueBounds(row), row.Properties.ReadOnly,
                value =>
                {
                    CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, FocusedRecord, value));
                    SetCellValue(row, FocusedRecord, value);
                });
        }

        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler RowExpanded;
        public event EventHandler RowCollapsed;
    }

    public class VGridControl : VGridControlBase { }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>Caption, value and editor of a row.</summary>
    public class RowProperties
    {
        object value;
        internal BaseRow Row { get; set; }

        public string Caption { get => Row.Text; set => Row.Text = value ?? string.Empty; }
        public string FieldName { get; set; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowEdit { get; set; } = true;
        public Type RowType => value?.GetType() ?? typeof(object);

        public object Value
        {
            get => value;
            set { this.value = value; (Row.TreeView as VGridControlBase)?.OnRowValueSet(Row); }
        }

        internal object ValueCore { set => this.value = value; }
    }

    /// <summary>A row of the vertical grid: a TreeNode whose children are its child rows.</summary>
    public class BaseRow : TreeNode
    {
        VGridRows childRows;

        protected BaseRow(string fieldName)
        {
            Properties = new RowProperties { Row = this };
            Properties.FieldName = fieldName;
            Properties.Caption = fieldName;
            Name = fieldName;
        }

        public RowProperties Properties { get; }

        public VGridRows ChildRows => childRows ?? (childRows = new VGridRows(TreeView as VGridControlBase, this, Nodes));

        public BaseRow ParentRow => Parent as BaseRow;

        public VGridControlBase Grid => TreeView as VGridControlBase;

        public bool Expanded
        {
            get => IsExpanded;
            set { if (value) Expand(); else Collapse(); }
        }

        public bool Visible { get; set; } = true;

        public bool HasChildren => Nodes.Count > 0;
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() : base(string.Empty) { }
        public EditorRow(string fieldName) : base(fieldName) { }
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow() : base(string.Empty) { }
        public CategoryRow(string caption) : base(caption) { }
    }

    /// <summary>The rows of the grid or the child rows of a row.</summary>
    public class VGridRows : IEnumerable
    {
        readonly TreeNodeCollection inner;
        internal VGridRows(VGridControlBase grid, BaseRow parent, TreeNodeCollection inner) { this.inner = inner; }

        public int Count => inner.Count;
        public BaseRow this[int index] => (BaseRow)inner[index];
        public BaseRow this[string name] => inner.OfType<BaseRow>().FirstOrDefault(r => r.Name == name);

        public int Add(BaseRow row) => inner.Add(row);
        public void AddRange(BaseRow[] rows) { foreach (BaseRow r in rows) inner.Add(r); }
        public void Remove(BaseRow row) => inner.Remove(row);
        public void Clear() => inner.Clear();
        public int IndexOf(BaseRow row) => inner.IndexOf(row);

        public IEnumerator GetEnumerator() => inner.OfType<BaseRow>().ToList().GetEnumerator();
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(BaseRow row) { Row = row; }
        public BaseRow Row { get; }
    }

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, object value) : base(row) { RecordIndex = recordIndex; Value = value; }
        public int RecordIndex { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : RowEventArgs
    {
        public FocusedRowChangedEventArgs(BaseRow row, BaseRow oldRow) : base(row) { OldRow = oldRow; }
        public BaseRow OldRow { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraVerticalGrid.ViewInfo
{
    /// <summary>Layout of the grid's rows.</summary>
    public class BaseViewInfo
    {
        public BaseViewInfo(VGridControlBase grid, bool isPrinting) { Grid = grid; IsPrinting = isPrinting; }
        public VGridControlBase Grid { get; }
        public bool IsPrinting { get; }
        public virtual int RowIndentWidth => 16;
    }

    public class SingleRecordViewInfo : BaseViewInfo { public SingleRecordViewInfo(VGridControlBase grid, bool isPrinting) : base(grid, isPrinting) { } }
    public class MultiRecordViewInfo : BaseViewInfo { public MultiRecordViewInfo(VGridControlBase grid, bool isPrinting) : base(grid, isPrinting) { } }
    public class BandsViewInfo : BaseViewInfo { public BandsViewInfo(VGridControlBase grid, bool isPrinting) : base(grid, isPrinting) { } }
}

// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Container), written from the project's calls: the base
// of the tree list and the vertical grid, a WinForms TreeView of rows whose cells are edited in place by the
// editor that the cell's repository item creates.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container
{
    /// <summary>A tree of rows with in-place editors: clicking the focused cell opens its editor, PostEditor writes it back.</summary>
    public class EditorContainer : TreeView, ISupportInitialize
    {
        public virtual void BeginInit() { }
        public virtual void EndInit() { }

        BaseEdit activeEditor;
        EditCell editCell;

        public EditorContainer()
        {
            HideSelection = false;
            FullRowSelect = true;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        /// <summary>The focused cell's editing: its repository item, value, bounds, and how to write a value back.</summary>
        protected class EditCell
        {
            public EditCell(RepositoryItem item, object value, Rectangle bounds, bool readOnly, Action<object> write)
            { Item = item; Value = value; Bounds = bounds; ReadOnly = readOnly; Write = write; }
            public RepositoryItem Item { get; }
            public object Value { get; }
            public Rectangle Bounds { get; }
            public bool ReadOnly { get; }
            public Action<object> Write { get; }
        }

        /// <summary>The focused cell, or null where nothing can be edited.</summary>
        protected virtual EditCell GetEditCell() => null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public PersistentRepository ExternalRepository { get; set; }

        public BaseEdit ActiveEditor => activeEditor;

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left && e.Node == SelectedNode) BeginInvoke((Action)ShowEditor);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (MouseButtons == MouseButtons.Left) BeginInvoke((Action)ShowEditor);
        }

        /// <summary>Opens the editor of the focused cell, created by the cell's repository item.</summary>
        public virtual void ShowEditor()
        {
            if (IsDisposed) return;
            EditCell cell = GetEditCell();
            if (cell == null) return;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            CloseEditor();
            editCell = cell;
            BaseEdit edit = cell.Item.CreateEditor();
            edit.EditValue = cell.Value;
            edit.IsModified = false;
            if (cell.ReadOnly) edit.Enabled = false;
            edit.Bounds = cell.Bounds;
            edit.KeyDown += OnEditorKeyDown;
            activeEditor = edit;
            Controls.Add(edit);
            edit.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            EditorKeyDown?.Invoke(this, e);
            if (e.KeyCode == Keys.Enter) PostEditor();
            else if (e.KeyCode == Keys.Escape) CloseEditor();
        }

        /// <summary>Writes the open editor's value into its cell (after ValidatingEditor).</summary>
        public virtual bool PostEditor()
        {
            if (activeEditor == null || editCell == null) return true;
            var e = new BaseContainerValidateEditorEventArgs(activeEditor.EditValue);
            ValidatingEditor?.Invoke(this, e);
            if (e.Cancel) return false;
            if (!Equals(editCell.Value, e.Value))
            {
                EditCell cell = editCell;
                editCell = new EditCell(cell.Item, e.Value, cell.Bounds, cell.ReadOnly, cell.Write);
                cell.Write(e.Value);
            }
            return true;
        }

        /// <summary>Posts and closes the open editor.</summary>
        public virtual void CloseEditor()
        {
            if (activeEditor == null) return;
            PostEditor();
            HideEditor();
        }

        public virtual void HideEditor()
        {
            BaseEdit edit = activeEditor;
            if (edit == null) return;
            activeEditor = null;
            editCell = null;
            edit.KeyDown -= OnEditorKeyDown;
            Controls.Remove(edit);
            edit.Dispose();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (!e.Cancel) CloseEditor();
        }

        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event KeyEventHandler EditorKeyDown;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
    }
}

using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions;
using Sydefen.Definitions.Property;
using Sydefen.Editors;

namespace Editors.Tests
{
    /// <summary>
    /// The property grid as the editor's properties window fills it (023 ComponentPropertiesPresenter and
    /// ComponentPropertiesUserControl.AddProperty): EditorCreator gives each property its editor descriptor, and the
    /// grid (a vertical grid on a form, one category row) gets per property an editor row whose editor is the
    /// descriptor's repository item; the descriptor gets the grid as its EditorContainer.
    /// </summary>
    internal sealed class PropertyGrid : IDisposable
    {
        private readonly Form _Form = new Form { Width = 400, Height = 300 };
        private readonly CategoryRow _Category = new CategoryRow("Settings");

        public PropertyGrid()
        {
            Grid = new VGridControl { Dock = DockStyle.Fill };
            _Form.Controls.Add(Grid);
            Grid.Rows.Add(_Category);
            Grid.CellValueChanged += (s, e) => { Posted = e.Value; PostCount++; };
            _Form.Show();
            Application.DoEvents();
        }

        public VGridControl Grid { get; }

        /// <summary>The last value the grid reported as changed (what the properties window hands on).</summary>
        public object Posted { get; private set; }

        public int PostCount { get; private set; }

        /// <summary>Takes the property's editor from EditorCreator, as the properties window does, and adds its row.</summary>
        public EditorRow Add(string sComponentType, string sName, Type type, object value)
        {
            PropertyDescription pd = new PropertyDescription { CleanComponentTypeName = sComponentType, InternalName = sName, PropertyType = type, Value = value };
            EditorDescriptor descriptor = Creator.GetEditorDescriptor(null, pd);
            pd.EditorDesc = descriptor;

            EditorRow row = new EditorRow(sName);
            descriptor.EditorContainer = Grid;
            Grid.RepositoryItems.Add(descriptor.Editor);
            row.Properties.RowEdit = descriptor.Editor;
            row.Properties.Value = value;
            _Category.ChildRows.Add(row);
            return row;
        }

        /// <summary>The properties window's editor creator (kept for the whole run: its Dispose empties the shared registrations).</summary>
        public static readonly EditorCreator Creator = new EditorCreator();

        /// <summary>Focuses the row and opens its cell editor, as a click on the cell does.</summary>
        public DevExpress.XtraEditors.BaseEdit Open(EditorRow row)
        {
            Grid.FocusedRow = row;
            Grid.ShowEditor();
            Application.DoEvents();
            return Grid.ActiveEditor;
        }

        public void Dispose()
        {
            _Form.Dispose();
        }
    }
}

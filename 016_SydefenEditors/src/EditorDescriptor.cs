using System;
using System.Collections;
using System.Windows.Forms;

using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Property;
using Sydefen.Utils;

using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace Sydefen.Definitions
{
  /* Beschreibt den Editor einer Eigenschaft im Property Grid. Initialize legt das Repository Item (Editor) an, das
   * Grid (EditorContainer) erzeugt daraus den Editor der Zelle. Ein geänderter Wert wird mit PostEditor in die Zelle
   * geschrieben; ConvertValue macht dabei aus dem angezeigten Wert den Wert der Eigenschaft, DisplayValue beim
   * Öffnen umgekehrt. Ein Formulareditor (InvokeEditorForm) gibt seinen Wert mit SetEditValue zurück.
   * */

  public class EditorDescriptor : IDisposable
  {
    private RepositoryItem _Editor = null;
    private EditorContainer _EditorContainer = null;

    /// <summary>
    /// Type of the edited property, as handed to Initialize.
    /// </summary>
    protected Type PropertyType = null;

    /// <summary>
    /// Project access the editor hands over with Init (media, pages, ...); null where there is none.
    /// </summary>
    protected IEditorDescriptorHelper _EditorHelper = null;

    /// <summary>
    /// Settings registered with the descriptor (EditorsProvider), handed to Initialize again on every Init.
    /// </summary>
    public object Data = null;

    /// <summary>
    /// True: every change of the cell's editor is posted at once; false: on leaving the editor.
    /// </summary>
    public bool ImmediateChange = false;

    /// <summary>
    /// True: the descriptor builds a new editor on every Initialize, so one descriptor type may edit several rows.
    /// </summary>
    public bool CreateMultipleTimes = false;

    /// <summary>
    /// True: this editor is used even where the grid has one of its own for the property's type.
    /// </summary>
    protected bool SystemEditorPriority = false;

    /// <summary>
    /// The repository item from which the grid creates the cell's editor.
    /// </summary>
    public RepositoryItem Editor
    {
      get { return _Editor; }
      set { _Editor = value; }
    }

    /// <summary>
    /// The grid (or other editor container) whose row the descriptor edits.
    /// </summary>
    public EditorContainer EditorContainer
    {
      get { return _EditorContainer; }
      set
      {
        if (_EditorContainer == value)
        {
          return;
        }
        if (_EditorContainer != null)
        {
          _EditorContainer.ShownEditor -= EditorContainer_ShownEditor;
          _EditorContainer.ValidatingEditor -= EditorContainer_ValidatingEditor;
        }
        _EditorContainer = value;
        if (_EditorContainer != null)
        {
          _EditorContainer.ShownEditor += EditorContainer_ShownEditor;
          _EditorContainer.ValidatingEditor += EditorContainer_ValidatingEditor;
        }
      }
    }

    /*--------------------------------------------------------------------------------*/
    public void Init(PropertyDescription pd, object value, IEditorDescriptorHelper edh, object data)
    /*--------------------------------------------------------------------------------*/
    {
      _EditorHelper = edh;
      Data = data;
      Initialize(pd.PropertyType, value, data);
    }

    /*--------------------------------------------------------------------------------*/
    protected virtual void Initialize(Type AType, object value, object data)
    /*--------------------------------------------------------------------------------*/
    {
      PropertyType = AType;
    }

    /// <summary>
    /// Opens the descriptor's own dialog for the value, outside the grid's cell; the result goes back through
    /// SetEditValue. Descriptors without a dialog do nothing.
    /// </summary>
    public virtual void InvokeEditorForm(object PropertyValue)
    {
    }

    /// <summary>
    /// Turns the value the cell's editor holds into the property's value (when it is posted).
    /// </summary>
    protected virtual object ConvertValue(object value)
    {
      return value;
    }

    /// <summary>
    /// Turns the property's value into the value the cell's editor shows (when it opens).
    /// </summary>
    protected virtual object DisplayValue(object value)
    {
      return value;
    }

    /*--------------------------------------------------------------------------------*/
    protected void PostEditor()
    /*--------------------------------------------------------------------------------*/
    {
      PostEditor(EditorContainer);
    }

    /*--------------------------------------------------------------------------------*/
    protected void PostEditor(EditorContainer container)
    /*--------------------------------------------------------------------------------*/
    {
      if (container != null)
      {
        container.PostEditor();
      }
    }

    /*--------------------------------------------------------------------------------*/
    protected void SetEditValue(object value)
    /*--------------------------------------------------------------------------------*/
    {
      // Mit offenem Editor der eigenen Zeile geht der Wert durch den Editor (und dessen Post), sonst direkt in
      // die Zelle der Zeile, die diesen Editor hat.
      VGridControlBase grid = EditorContainer as VGridControlBase;
      if (grid == null)
      {
        return;
      }

      if (IsOwnEditorActive())
      {
        grid.ActiveEditor.EditValue = value;
        grid.PostEditor();
      }
      else
      {
        BaseRow row = FindRow(grid.Rows);
        if (row != null)
        {
          grid.SetCellValue(row, grid.FocusedRecord, value);
        }
      }
    }

    /*--------------------------------------------------------------------------------*/
    protected void ReadUcPosition(Form form)
    /*--------------------------------------------------------------------------------*/
    {
      try
      {
        object settings = WindowSettingsToXMLUserFile.LoadSettingsFromUserFile(form.Name);
        if (settings != null)
        {
          SettingsStruct s = (SettingsStruct)settings;
          form.StartPosition = FormStartPosition.Manual;
          form.Location = s._p;
          form.Size = s._WSize;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    /*--------------------------------------------------------------------------------*/
    protected void WriteUcPosition(Form form)
    /*--------------------------------------------------------------------------------*/
    {
      WriteUcPositon(form.Name, form.Location.X, form.Location.Y, form.Size.Width, form.Size.Height);
    }

    /// <summary>
    /// Stores a dialog's position and size under its name, where ReadUcPosition finds them again.
    /// </summary>
    protected void WriteUcPositon(string name, int x, int y, int width, int height)
    {
      try
      {
        WindowSettingsToXMLUserFile.SaveSettingsToXML(new SettingsStruct(name, new System.Drawing.Point(x, y), new System.Drawing.Size(width, height), new SortedList()));
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    /*--------------------------------------------------------------------------------*/
    public virtual void Dispose()
    /*--------------------------------------------------------------------------------*/
    {
      EditorContainer = null;
      if (_Editor != null)
      {
        _Editor.Dispose();
        _Editor = null;
      }
      _EditorHelper = null;
    }

    #region Grid
    // Das Grid teilt sich alle Deskriptoren; nur der Editor der Zeile mit diesem Repository Item gehört hierher.
    private bool IsOwnEditorActive()
    {
      VGridControlBase grid = EditorContainer as VGridControlBase;
      return (grid != null) && (_Editor != null) && (grid.ActiveEditor != null) && (grid.FocusedRow != null) &&
             (grid.FocusedRow.Properties.RowEdit == _Editor);
    }

    private BaseRow FindRow(VGridRows rows)
    {
      foreach (BaseRow row in rows)
      {
        if (row.Properties.RowEdit == _Editor)
        {
          return row;
        }
        BaseRow child = FindRow(row.ChildRows);
        if (child != null)
        {
          return child;
        }
      }
      return null;
    }

    private void EditorContainer_ShownEditor(object sender, EventArgs e)
    {
      if (IsOwnEditorActive())
      {
        object shown = DisplayValue(EditorContainer.ActiveEditor.EditValue);
        if (!Equals(shown, EditorContainer.ActiveEditor.EditValue))
        {
          EditorContainer.ActiveEditor.EditValue = shown;
          EditorContainer.ActiveEditor.IsModified = false;
        }
      }
    }

    private void EditorContainer_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
    {
      if (IsOwnEditorActive())
      {
        e.Value = ConvertValue(e.Value);
      }
    }
    #endregion
  }
}

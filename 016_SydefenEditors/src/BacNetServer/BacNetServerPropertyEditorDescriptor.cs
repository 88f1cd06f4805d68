/*
 * Provides a property-grid editor for a BacNetServerPropertyList, shown as an ellipsis button with
 * no text box, that opens PropertiesEditorForm as a modal dialog. Initialize builds the
 * button-edit repository item and hooks ButtonPressed and EditValueChanged. A click loads the
 * current value into the form, and an OK result is written back through GetEditValue. Each value
 * change is posted to the container at once, because ImmediateChange is set. InvokeEditorForm
 * opens the same dialog without a grid cell and stores the result through SetEditValue. Dispose
 * unhooks both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetServer;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNetServer
{

  public class BacNetServerPropertyEditorDescriptor : EditorDescriptor
  {
    #region Конструкторы

    public BacNetServerPropertyEditorDescriptor(): base() { }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true;
      RepositoryItemButtonEdit Editor = new RepositoryItemButtonEdit();
      EditorButton EditorButton = new EditorButton(ButtonPredefines.Ellipsis);
      // Hides the text box, so the cell shows only the button and the value is changed only
      // through the dialog.
      Editor.TextEditStyle = TextEditStyles.HideTextEditor;
      // Clears the default buttons so the ellipsis is the only one.
      Editor.Buttons.Clear();
      Editor.Buttons.Add(EditorButton);
      Editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = Editor;
      this.Editor.EditValueChanged += EditValueChanged;
    }
    #endregion

    #region Методы обработки событий

    // Отработка нажатия кнопки вызова окна редактирования значения
    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      BacNetServerPropertyList Value = (sender as BaseEdit).EditValue as BacNetServerPropertyList;
      PropertiesEditorForm f = new PropertiesEditorForm();
      // Restores the saved form position before showing it; WriteUcPosition stores it again after
      // the dialog closes, whether or not OK was pressed.
      ReadUcPosition(f);
      f.EditValue = Value;
      if (f.ShowDialog() == DialogResult.OK)
      {
        // Only OK writes the edited list back; Cancel leaves the cell value unchanged.
        GetEditValue(sender as BaseEdit, f.EditValue);
      }
      WriteUcPosition(f);
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      BacNetServerPropertyList value = PropertyValue as BacNetServerPropertyList;
      PropertiesEditorForm f = new PropertiesEditorForm();
      f.EditValue = value;
      if (f.ShowDialog() == DialogResult.OK)
      {
        this.SetEditValue(f.EditValue);
      }
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl grid = EditorContainer as VGridControl;
        // With an open in-place editor the value goes into that editor; otherwise it is written
        // straight into the focused row and record. If EditorContainer is not a VGridControl, the
        // resulting exception is caught and logged.
        if (grid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
        }

      }
      catch (Exception e)
      {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          if (ImmediateChange)
          {
            EditorContainer.PostEditor();
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }
    #endregion

    #region Методы

    public override void Dispose()
    {
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
    #endregion
  }
}

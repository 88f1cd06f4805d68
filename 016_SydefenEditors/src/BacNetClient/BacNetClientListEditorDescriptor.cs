/*
 * Edits a BacNetClientDeviceList property in a DevExpress vertical grid through a read-only button
 * editor. The ellipsis button opens BacNetClientListEditorForm modally, and an OK result writes
 * the edited list back into either the active in-place editor or the focused grid cell. Each value
 * change is then posted to the container at once. Initialize must run first, since it builds the
 * repository item and hooks ButtonPressed and EditValueChanged, which Dispose later removes from
 * that same item.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;

namespace Sydefen.Editors.BacNetClient
{
  public class BacNetClientListEditorDescriptor : EditorDescriptor
  {
    #region Konstruktor/Destruktor

    public BacNetClientListEditorDescriptor()
      : base()
    {
    }
    #endregion

    #region Initialisierung

    protected override void Initialize(Type AType, Object value, Object AData)
    {

      // The base setup runs first, and the button editor built below then replaces whatever Editor
      // holds.
      base.Initialize(AType, value, AData);

      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;
      RepositoryItemButtonEdit editControl = new RepositoryItemButtonEdit();
      EditorButton ebtn = new EditorButton(ButtonPredefines.Ellipsis);
      editControl.TextEditStyle = TextEditStyles.DisableTextEditor;
      editControl.Buttons.Clear();
      editControl.Buttons.Add(ebtn);
      editControl.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);

      Editor = editControl;
      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }
    #endregion

    #region Click
    private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
    {
      // An edit value that is not a BacNetClientDeviceList yields null, which is handed to the
      // form as is.
      BacNetClientDeviceList graphicCytezaDevice = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as BacNetClientDeviceList;
      BacNetClientListEditorForm ef = new BacNetClientListEditorForm();
      // The form position is restored before the dialog is shown and saved after it closes,
      // whatever the dialog result.
      ReadUcPosition(ef);
      ef.EditValue = graphicCytezaDevice;
      if (ef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, ef.EditValue);
      WriteUcPosition(ef);
      ef.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    /// <summary>
    /// Abhängig vom Editor Eintrag in der Tabelle oder im Einzeleditor setzen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="value"></param>
    private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl BasicVGridControl = EditorContainer as VGridControl;
        // An open in-place editor receives the value directly; otherwise the cell at the focused
        // row and record is written. Failures, including a container that is not a VGridControl,
        // are only traced.
        if (BasicVGridControl.ActiveEditor != null)
          sender.EditValue = value;
        else
          BasicVGridControl.SetCellValue(BasicVGridControl.FocusedRow, BasicVGridControl.FocusedRecord, value);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    #endregion

    #region Bearbeitung
    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Because Initialize sets ImmediateChange, every change is posted to the container as soon
        // as the value changes.
        if ((EditorContainer != null) && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Dispose
    /// </summary>
    public override void Dispose()
    {
      //Event ist im ButtonEdit gehookt!!!!!!!
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;

      }
      base.Dispose();
    }
    #endregion
  }
}

/*
 * Editor descriptors for a property grid: two of them bound integer ranges to port and
 * token-invalidation-time limits, and one edits a device list through a modal dialog. The
 * device-list editor is a button edit whose text cannot be typed, so the dialog is the only way to
 * change the value. On OK, the dialog result goes back into the grid, and each value change is
 * posted at once. InvokeEditorForm opens the same dialog outside the grid, and Dispose detaches
 * the handlers attached in Initialize.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.UI.Forms;
using System;

namespace Sydefen.Editors.ProCyteza
{
  public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // Both bounds are assigned before base.Initialize runs, so they are already set during base
      // initialization.
      m_MinValue = Definitions.ProCyteza.MiscValues.PortMin;
      m_MaxValue = Definitions.ProCyteza.MiscValues.PortMax;
      base.Initialize(AType, value, data);
    }
  }

  public class EditorDescriptorUIntRangeTokenInvalidationTime : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // Same pattern as the port range: the bounds come first, then the base initialization.
      m_MinValue = Definitions.ProCyteza.MiscValues.TokenInvalidationTimeMin;
      m_MaxValue = Definitions.ProCyteza.MiscValues.TokenInvalidationTimeMax;
      base.Initialize(AType, value, data);
    }
  }

  public class EditorDescriptorProCytezaDeviceList : EditorDescriptor
  {
    public EditorDescriptorProCytezaDeviceList() : base()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;
      CreateMultipleTimes = true;

      // The button edit is built fresh on each Initialize, and its handlers are detached again in
      // Dispose.
      DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit lEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      DevExpress.XtraEditors.Controls.EditorButton lButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

      lEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

      lEditor.Buttons.Clear();
      lEditor.Buttons.Add(lButton);
      lEditor.ButtonClick += ButtonPressed;
      Editor = lEditor;
      Editor.EditValueChanged += EditValueChanged;
    }

    private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // The grid's current value is handed to the dialog as its starting value; anything other
      // than a device list arrives as null.
      Sydefen.Definitions.ProCyteza.ProCytezaDeviceList lValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as Definitions.ProCyteza.ProCytezaDeviceList;
      ProCytezaDeviceListEditorForm lForm = new ProCytezaDeviceListEditorForm();
      ReadUcPosition(lForm);
      lForm.EditValue = lValue;
      if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // The value is written back only when the dialog returns OK; on cancel the grid value
        // stays unchanged.
        GetEditValue((sender as DevExpress.XtraEditors.BaseEdit), lForm.EditValue);
      }
      WriteUcPosition(lForm);
      lForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl lEditor = EditorContainer as VGridControl;
        // With an active in-place editor the value goes through that editor; otherwise it is set
        // directly on the focused row and record. Any exception is logged as an error rather than
        // thrown.
        if (lEditor.ActiveEditor != null)
          sender.EditValue = value;
        else
          lEditor.SetCellValue(lEditor.FocusedRow, lEditor.FocusedRecord, value);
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
        // Posting right away commits the new value to the grid without the user leaving the cell.
        if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
      }
      catch (Exception e1)
      {
        SimpleTrace.Warning(e1.ToString());
      }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      // Unlike ButtonPressed, this path does not read or write the stored form position, and it
      // stores the result through SetEditValue.
      Sydefen.Definitions.ProCyteza.ProCytezaDeviceList lValue = null;
      lValue = PropertyValue as Definitions.ProCyteza.ProCytezaDeviceList;
      ProCytezaDeviceListEditorForm lForm = new ProCytezaDeviceListEditorForm();
      lForm.EditValue = lValue;
      if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        SetEditValue(lForm.EditValue);
      }
      lForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }


    public override void Dispose()
    {
      if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
      {
        (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}

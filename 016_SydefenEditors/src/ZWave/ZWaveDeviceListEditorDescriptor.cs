/*
 * Supplies a grid editor for ZWaveDeviceList values: a button-only cell whose ellipsis opens a
 * ZWaveDeviceListEditorForm as a modal dialog. Initialize builds the repository item and wires its
 * events. ButtonPressed and InvokeEditorForm both show the dialog and, only on OK, write the
 * result back. EditValueChanged posts each change to the container at once, and Dispose unhooks
 * the handlers before base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.ZWave;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;

namespace Sydefen.Editors.ZWave
{
  // ------------------------------------------------------
  public class ZWaveDeviceListEditorDescriptor : Sydefen.Definitions.EditorDescriptor
  {
    // ---------------------------------------------------
    public ZWaveDeviceListEditorDescriptor() : base()
    {
    }
    // ---------------------------------------------------
    protected override void Initialize(System.Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit myEditButton = new RepositoryItemButtonEdit();
      EditorButton myButton = new EditorButton(ButtonPredefines.Ellipsis);
      // Hiding the text box means the value cannot be typed; the ellipsis button is the only way
      // to edit it.
      myEditButton.TextEditStyle = TextEditStyles.HideTextEditor;
      // Removes the default buttons so the single ellipsis is the only one shown.
      myEditButton.Buttons.Clear();
      myEditButton.Buttons.Add(myButton);
      myEditButton.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
      Editor = myEditButton;
      this.Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
    }
    // ---------------------------------------------------
    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The as-cast yields null when the cell holds another type, so the form then starts with
      // null.
      ZWaveDeviceList myHex = ((BaseEdit)sender).EditValue as ZWaveDeviceList;
      ZWaveDeviceListEditorForm CurrForm = new ZWaveDeviceListEditorForm();
      CurrForm.EditValue = myHex;
      if (CurrForm.ShowDialog() == DialogResult.OK)
      {
        GetEditValue((BaseEdit)sender, CurrForm.EditValue);
      }
      CurrForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }
    // ---------------------------------------------------
    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl myGridControl = EditorContainer as VGridControl;
        // With a cell editor open, assigning to it lets the grid post it as usual; otherwise the
        // value is written straight into the focused row and record.
        if (myGridControl.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          myGridControl.SetCellValue(myGridControl.FocusedRow, myGridControl.FocusedRecord, value);
        }
      }
      catch (Exception ex)
      {
        // Any failure here, including a container that is not a VGridControl, is only logged, and
        // the cell keeps its old value.
        SimpleTrace.Error(ex.ToString());
      }
    }
    // ---------------------------------------------------
    private void EditValueChanged(object sender, System.EventArgs e)
    {
      try
      {
        // PostEditor is bound at run time through dynamic; a container without it throws, and that
        // error is logged as a warning.
        if ((EditorContainer != null) && (ImmediateChange == true))
        {
          ((dynamic)EditorContainer).PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }
    // ---------------------------------------------------
    public override void InvokeEditorForm(object PropertyValue)
    {
      Sydefen.Definitions.ZWave.ZWaveDeviceList myHex = PropertyValue as Sydefen.Definitions.ZWave.ZWaveDeviceList;
      ZWaveDeviceListEditorForm CurrForm = new ZWaveDeviceListEditorForm();
      CurrForm.EditValue = myHex;
      if (CurrForm.ShowDialog() == DialogResult.OK)
      {
        this.SetEditValue(CurrForm.EditValue);
      }
      CurrForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }
    // ---------------------------------------------------
    public override void Dispose()
    {
      // A new delegate on the same target and method compares equal, so these removals detach the
      // handlers added in Initialize.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler(this.EditValueChanged);
      }
      base.Dispose();
    }
    // ---------------------------------------------------
  }
  // ------------------------------------------------------
} // Sydefen.Editors.ZWave

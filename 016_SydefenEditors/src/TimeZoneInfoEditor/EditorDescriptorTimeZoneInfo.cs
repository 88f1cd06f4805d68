/*
 * Lists the system's time zones in a fixed drop-down and posts each selection to the editor
 * container as soon as the value changes.
 */
using System;
using System.ComponentModel;
using System.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.TimeZoneInfoEditor
{
  public class EditorDescriptorTimeZoneInfo : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      RepositoryItemComboBox comboBox;
      comboBox = new RepositoryItemComboBox();
      // Selection only; the user cannot type into the combo box.
      comboBox.TextEditStyle = TextEditStyles.HideTextEditor;
      this.FillComboBox(comboBox, value);
      this.Editor = comboBox;
      this.Editor.EditValueChanged += EditValueChanged;
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        // Exceptions from posting are logged as warnings and not rethrown.
        SimpleTrace.Warning($"{ ex }");
      }
    }

    private void FillComboBox(RepositoryItemComboBox cmb, object value)
    {

      foreach (TimeZoneInfo item in TimeZoneInfo.GetSystemTimeZones())
      {
        // The TimeZoneInfo object itself is stored, so the list shows its ToString text, which is
        // the display name.
        cmb.Items.Add(item);
      }
    }
  }
}

/*
 * Offers every culture that .NET knows as a fixed drop-down list and posts each selection to the
 * editor container as soon as the value changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors.CultureInfoEditor
{
  public class EditorDescriptorCultureInfo : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      RepositoryItemComboBox comboBox;
      comboBox = new RepositoryItemComboBox();
      // HideTextEditor lets the user pick from the list but not type free text.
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
        // Posting errors are only logged, so a failed post does not escape the event handler.
        SimpleTrace.Warning($"{ ex }");
      }
    }

    private void FillComboBox(RepositoryItemComboBox cmb, object value)
    {

      foreach (CultureInfo item in System.Globalization.CultureInfo.GetCultures(CultureTypes.AllCultures))
      {
        // Each entry is display text such as "English (United States) (en-US)", not a CultureInfo
        // object.
        cmb.Items.Add(item.EnglishName + " (" + item.Name + ")");
      }
    }
  }
}

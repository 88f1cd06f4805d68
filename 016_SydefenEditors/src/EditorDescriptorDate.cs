/*
 * Edits date values with a date editor that posts each change straight to its container. An empty
 * text entry becomes the first day of year 0001. Dispose removes both handlers that Initialize
 * attached.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  public class EditorDescriptorDate : EditorDescriptor
  {
          protected override void Initialize(System.Type AType, object value, object data)
          {
              base.Initialize(AType, value, data);
              this.ImmediateChange = false;

              RepositoryItemDateEdit item = new RepositoryItemDateEdit();
              item.EditValueChanged += new EventHandler(EditValueChanged);
              item.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(ParseEditValue);
              this.Editor = item;
          }

          private void EditValueChanged(object sender, EventArgs e)
          {
              try
              {
                  // This handler posts on every value change without checking ImmediateChange,
                  // which Initialize sets to false.
                  if (this.EditorContainer != null)
                  {
                      PostEditor(this.EditorContainer);
                  }
              }
              catch (Exception ex)
              {
                  Definitions.SimpleTrace.Warning(ex.ToString());
              }
          }

      private void ParseEditValue(object sender, ConvertEditValueEventArgs e)
      {
          // Only an empty string is replaced; null and non-empty text go through the editor's
          // normal parsing. For example, with separator "." the text becomes "01.01.0001". Day and
          // month are both 01, so the string reads the same in any day/month order and matches the
          // date of DateTime.MinValue. Setting Handled makes the editor use this value.
          if (e != null && e.Value != null && e.Value.ToString() == "")
          {
              string separator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
              e.Value = "01" + separator + "01" + separator + "0001";
              e.Handled = true;
          }
      }

      public override void Dispose()
          {
              if (this.Editor != null)
              {
                  this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
                  this.Editor.ParseEditValue -= new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(ParseEditValue);
              }
              base.Dispose();
          }
  }
}

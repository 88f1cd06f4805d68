/*
 * Offers a fixed list of strings, passed in as the data argument, as a drop-down whose text cannot
 * be typed, and passes each selection straight on to the editor container. Initialize builds the
 * combo box and hooks its change event, and Dispose unhooks it and releases the combo box.
 */
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System;
using System.Collections.Generic;

namespace Sydefen.Editors
{
    public class EditorDecriptorStringArray : EditorDescriptor
    {
      private string[] StringArray;


      protected override void Initialize(Type AType, object value, object AData)
      {
        base.Initialize(AType, value, AData);
        ImmediateChange = true;
        SystemEditorPriority = true;
        CreateMultipleTimes = true;
        // Anything other than a string array leaves the list empty, because the as-cast yields
        // null and the AddRange step is skipped.
        StringArray = AData as string[];
        this.Editor = new RepositoryItemComboBox { TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor};
        if (StringArray != null)
        {
          (Editor as RepositoryItemComboBox).Items.AddRange(StringArray);
        }

        Editor.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        Editor.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        Editor.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        (Editor as RepositoryItemComboBox).Buttons[0].Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        Editor.EditValueChanged += Editor_EditValueChanged;
      }

      void Editor_EditValueChanged(object sender, EventArgs e)
      {
        try
        {
          // With no container set there is nothing to post to, so the change is ignored here.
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

      public override void Dispose()
      {
        if (Editor != null)
        {
          Editor.EditValueChanged -= Editor_EditValueChanged;
          Editor.Dispose();
        }

        base.Dispose();
      }
    }
}

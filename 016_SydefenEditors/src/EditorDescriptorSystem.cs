/*
 * Edits a value through a RepositoryItemPropertyEditor built from the edited type, with
 * CreateMultipleTimes set. Each value change is posted immediately to the editor's container.
 * Dispose detaches the change handler that Initialize attached before the base cleanup runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  /// <summary>
  /// Der System-Editor-Descriptor stellt eine Editorklasse bereit,
  /// um sprachabhaengige Bezeichnungen von Enums oder auch Strings zu Editieren.
  /// </summary>
  public class EditorDescriptorSystem: EditorDescriptor
  {
          protected override void Initialize(System.Type AType, object value, object data)
          {
              base.Initialize(AType, value, data);
              this.ImmediateChange = true;
              this.Editor = new RepositoryItemPropertyEditor(AType);
              this.CreateMultipleTimes = true;

              this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
          }

      private void EditValueChanged(object sender, EventArgs e)
      {
          // Posting is skipped when no container is attached or ImmediateChange has been turned
          // off. Exceptions are logged as warnings instead of escaping the event.
          try
          {
              if (this.EditorContainer != null)
              {
                  if (this.ImmediateChange)
                  {
                      PostEditor(this.EditorContainer);
                  }
              }
          }
          catch (Exception ex)
          {
              Definitions.SimpleTrace.Warning(ex.ToString());
          }
      }

      public override void Dispose()
      {
          if (this.Editor != null)
          {
              this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
          }
          base.Dispose();
      }

  }
}

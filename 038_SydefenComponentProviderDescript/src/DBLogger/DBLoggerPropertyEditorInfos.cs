/*
 * Binds custom editors to three DBLogger properties in the shared EditorsProvider registry, keyed
 * by the same "Component.Property" pair used in DBLoggerPropertyDescription; the other properties
 * get no editor registration here.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.DBLogger;

namespace Sydefen.ComponentProvider.Descriptions.DBLogger
{
  public class DBLoggerPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("DBLoggerComponent.DataInputList", typeof(DBLoggerLogEntryListEditorDescriptor), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("DBLoggerComponent.Port", typeof(EditorDescriptorIntRangeIpPort), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("DBLoggerComponent.Password", typeof(EditorDescriptorPasswordString), null);
    }
  }
}

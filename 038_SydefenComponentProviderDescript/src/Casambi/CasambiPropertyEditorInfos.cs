/*
 * Registers custom editors for the Channels and Connection properties of CasambiComponent with the
 * EditorsProvider singleton. Unlike AvmAHA and Clage, Connection uses the
 * ConnectionEditorDescriptor type rather than EditorDescriptorConnection.
 */
using System.Windows;

using Sydefen.Editors;
using Sydefen.Editors.Casambi;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Casambi
{
  public class CasambiPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos ()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("CasambiComponent.Channels", typeof(CasambiChannelsEditorDescriptor));
      EditorsProvider.Singleton.RegisterEditorDescriptor("CasambiComponent.Connection", typeof(ConnectionEditorDescriptor ));
    }
  }
}

/*
 * Registers custom editors for two AvmAHAComponent properties with the shared EditorsProvider
 * singleton. The keys are "Component.Property" strings matching the type and property names used
 * in AvmAHAComponentPropertyDescriptions.
 */
using System.Windows;

using Sydefen.Editors;
using Sydefen.Editors.AvmAHA;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.AvmAHA
{
  public class AvmAHAPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos ()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("AvmAHAComponent.Channels", typeof(AvmAHAChannelsEditorDescriptor));
      EditorsProvider.Singleton.RegisterEditorDescriptor("AvmAHAComponent.Connection", typeof(EditorDescriptorConnection ));
    }
  }
}

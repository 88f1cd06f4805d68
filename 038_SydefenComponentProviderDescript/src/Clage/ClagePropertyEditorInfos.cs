/*
 * Registers custom editors for the Channels and Connection properties of ClageComponent with the
 * EditorsProvider singleton. The keys are "ClageComponent.Property" strings that match the names
 * in ClageComponentPropertyDescriptions.
 */
using System.Windows;

using Sydefen.Editors;
using Sydefen.Editors.Clage;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Clage
{
  public class ClagePropertyEditorInfos
  {
    public static void InitPropertyEditorInfos ()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("ClageComponent.Channels", typeof(ClageChannelsEditorDescriptor));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ClageComponent.Connection", typeof(EditorDescriptorConnection ));
    }
  }
}

/*
 * Assigns editor descriptor types to five DigitalStrom properties in EditorsProvider.Singleton.
 * Each is keyed by DigitalStromComponentDefinitions.TYPE, a dot and the property name.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.DigitalStrom;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DigitalStrom
{
  public class DigitalStromPropertyEditorInfos
  {
    /// <summary>
    /// A static method, so it runs without an instance. Each of the four collection properties
    /// flagged CollectionEditor in DigitalStromComponentPropertyDescriptions gets its own list
    /// editor descriptor here.
    /// </summary>
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor( DigitalStromComponentDefinitions.TYPE + "." + DigitalStromComponentDefinitions.Channels, typeof( DigitalStromEntryListEditorDescriptor ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( DigitalStromComponentDefinitions.TYPE + "." + DigitalStromComponentDefinitions.UserDefinedActions, typeof( DigitalStromUserDefinedActionListEditorDescriptor ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( DigitalStromComponentDefinitions.TYPE + "." + DigitalStromComponentDefinitions.UserDefinedStates, typeof( DigitalStromUserDefinedStateListEditorDescriptor ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( DigitalStromComponentDefinitions.TYPE + "." + DigitalStromComponentDefinitions.States, typeof( DigitalStromStateListEditorDescriptor ) );
      // The key uses the Pasword member's value, not the resource key DigitalStrom.Password, and
      // maps to EditorDescriptorPasswordString.
      EditorsProvider.Singleton.RegisterEditorDescriptor( DigitalStromComponentDefinitions.TYPE + "." + DigitalStromComponentDefinitions.Pasword, typeof( EditorDescriptorPasswordString ) );
    }
  }
}

/*
 * Assigns editor descriptor types to SIB properties in EditorsProvider.Singleton, keyed by
 * SIBComponentDefinitions.TYPE, a dot and the property name.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.SIB;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.SIB
{
  public class SIBPropertyEditorInfos
  {
    /// <summary>
    /// A static method that needs no instance; every registration goes to the shared
    /// EditorsProvider.Singleton, not to a SIBComponentPropertyDescriptions object.
    /// </summary>
    public static void InitPropertyEditorInfos()
    {
      // ComPort gets the EditorDescriptorComPort editor.
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.ComPort, typeof( EditorDescriptorComPort ) );
      // All six delay properties share EditorDescriptorUintRangeDelay, including DelayStandard,
      // which is registered last. Any limits on their values belong to that descriptor type, since
      // the descriptions attach no rule.
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.Delay1, typeof( EditorDescriptorUintRangeDelay ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.Delay2, typeof( EditorDescriptorUintRangeDelay ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.Delay3, typeof( EditorDescriptorUintRangeDelay ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.Delay4, typeof( EditorDescriptorUintRangeDelay ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.Delay5, typeof( EditorDescriptorUintRangeDelay ) );
      EditorsProvider.Singleton.RegisterEditorDescriptor( SIBComponentDefinitions.TYPE + "." + SIBComponentDefinitions.DelayStandard, typeof( EditorDescriptorUintRangeDelay ) );
    }
  }
}

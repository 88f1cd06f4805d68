/*
 * Registers editor descriptor types with the shared EditorsProvider.Singleton for nine Espa master
 * properties. Each key joins "EspaMasterComponent", a dot and a property name added in
 * EspaMasterComponentPropertyDescriptions. InitPropertyEditorInfos is static and passes types
 * rather than instances. Properties such as MasterId and NoDataTimeout get no registration here.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Espa444;

namespace Sydefen.ComponentProvider.Descriptions.EspaMaster
{
    /// <summary>
    /// Klasse mit der die zu den Eigenschaften der Espa-Master Komponente passenden Editor Infos im EditorsProvider hinterlegt
    /// und mit Default-Property-Attributen versehen werden.
    /// </summary>
    public class EspaMasterPropertyEditorInfos
    {

        /// <summary>
        /// Hinterlegt bestimmte und veränderte Default Property Attributes im EditorsProvider
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Espa444 EditorDescriptors
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.ChannelsAlarmSender", typeof(Sydefen.Editors.Espa444.EditorDescriptorChannelsAlarmSender));
            // The receiver channels get their own descriptor type, separate from the sender's.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.ChannelsAlarmReceiver", typeof(Sydefen.Editors.Espa444.EditorDescriptorChannelsAlarmReceiver));
            // The key uses the property name PollSlaves, while the descriptor type is named
            // PollingSlaves. Search by the key string when tracing this editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.PollSlaves", typeof(Sydefen.Editors.Espa444.EditorDescriptorPollingSlaves));
            // ComPort gets a dedicated descriptor type, whereas the EVIS ComPort relies on a range
            // rule.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.ComPort", typeof(Sydefen.Editors.Espa444.EditorDescriptorComPort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.BaudRate", typeof(Sydefen.Editors.Espa444.EditorDescriptorBaudRates));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.DataBits", typeof(Sydefen.Editors.Espa444.EditorDescriptorDataBits));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.StopBits", typeof(Sydefen.Editors.Espa444.EditorDescriptorStopBits));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.Parity", typeof(Sydefen.Editors.Espa444.EditorDescriptorParity));
            // MappingType is paired with EditorDescriptorChannelMapping, so here the type name
            // does not follow the property name.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaMasterComponent.MappingType", typeof(Sydefen.Editors.Espa444.EditorDescriptorChannelMapping));
        }
    }

}

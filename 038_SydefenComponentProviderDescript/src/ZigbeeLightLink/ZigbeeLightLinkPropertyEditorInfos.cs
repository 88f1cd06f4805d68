using Sydefen.Editors;
using Sydefen.Editors.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Descriptions.ZigbeeLightLink
{
    /// <summary>
    /// Maps the gateway properties to their special editors. Each key must equal the component type
    /// name and property name used in the descriptions.
    /// </summary>
    public class ZigbeeLightLinkPropertyEditorInfos
    {
        #region Static
        /// <summary>
        /// Initialisiert die eigentlichen Editoren von den Properties
        /// Diese initialisierungen sind vom PropertyGroups getrennt, da Komponenten keine Gruppen haben BZW. die Properties gleichen Typs die selbe Gruppe haben 
        /// Es jedoch bei selben Typen verschiedene Editoren unterschiedliche Referenzen haben kannst, der einzig richtige Editor kann nur aus dem Kontext der Komponenten geholt werden.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // The four lists each get their own list editor. "Szenes" must keep the spelling used
            // by the property.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Channels", typeof(ZigbeeLightLinkLampListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Sensors", typeof(ZigbeeLightLinkSensorListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Groups", typeof(ZigbeeLightLinkGroupsListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Szenes", typeof(ZigbeeLightLinkScenesListEditorDescriptor), null);

            // Fully qualified, so the ZigbeeLightLink editors are used even if a type with the
            // same name exists in Sydefen.Editors.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Connection", typeof(Editors.ZigbeeLightLink.EditorDescriptorConnection), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.TransitionTime", typeof(Editors.ZigbeeLightLink.EditorDescriptorUIntRangeTransitionTime), null);
            // IgnoreBrightnessIfOff, PropertySetIndividualLampOnGroupOnCommand and
            // PropertyDriverOnOff get no editor here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.UpdateInterval", typeof(Editors.ZigbeeLightLink.EditorDescriptorUIntRangeInterval), null);
        }
        #endregion
    }
}

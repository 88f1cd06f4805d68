/*
 * Registers two editor descriptor types for FTConnectComponent with the EditorsProvider singleton,
 * one for Connection and one for Channels. Keys such as "FTConnectComponent.Connection" are formed
 * by joining the component and property names with a dot, matching the names used in
 * FTConnectPropertyDescriptions. The registrations run only when the static
 * InitPropertyEditorInfos is called, and the class holds no state.
 */
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.FTConnect;
using Sydefen.Resources.EnergyPrices;
using Sydefen.Resources.FTConnect;
using System;

namespace Sydefen.ComponentProvider.Descriptions.FTConnect
{
    public class FTConnectPropertyEditorInfos
    {
        #region public functions

        public static void InitPropertyEditorInfos()
        {
            {
                string componentName = "FTConnectComponent";
                string propertyName = "Connection";
                Type type = typeof(EditorDescriptorConnection);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "FTConnectComponent";
                string propertyName = "Channels";
                // ChannelsEditorDescriptor is resolved through the Sydefen.Editors.FTConnect
                // namespace import, so this is a different type from the Debugger one of the same
                // name.
                Type type = typeof(ChannelsEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
        }

        #endregion
    }
}

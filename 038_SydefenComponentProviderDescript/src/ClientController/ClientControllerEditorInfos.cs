/*
 * Registers editor descriptor types for two properties of ClientControllerComponent, Channels and
 * MachineNames, with the shared EditorsProvider singleton. Each block builds a key such as
 * "ClientControllerComponent.Channels" by joining the component and property names with a dot, and
 * pairs it with a descriptor type. The registrations happen only when the static
 * InitPropertyEditorInfos is called, and the class keeps no state of its own.
 */
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.ClientController;
using Sydefen.Editors.EisTouchLightBar;
using System;

namespace Sydefen.ComponentProvider.Descriptions.ClientController
{
    public class ClientControllerEditorInfos
    {
        #region public functions

        public static void InitPropertyEditorInfos()
        {
            {
                string componentName = "ClientControllerComponent";
                string propertyName = "Channels";
                Type type = typeof(ClientControllerChannelEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "ClientControllerComponent";
                string propertyName = "MachineNames";
                Type type = typeof(MachineNamesPropertyEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
        }

        #endregion
    }
}

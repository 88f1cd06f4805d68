/*
 * Registers editor descriptor types for the Channels and Connection properties of
 * IEC60870ServerComponent with the EditorsProvider singleton. Each key joins the component and
 * property names with a dot, as in "IEC60870ServerComponent.Connection", the same strings that
 * IEC60870ServerPropertyDescriptions uses. The class keeps no state and acts only when
 * InitPropertyEditorInfos is called.
 */
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.IEC60870Server;
using Sydefen.Resources.IEC60870Server;
using System;

namespace Sydefen.ComponentProvider.Descriptions.IEC60870Server
{
    public class IEC60870ServerPropertyEditorInfos
    {
        #region public functions

        public static void InitPropertyEditorInfos()
        {
            {
                string componentName = "IEC60870ServerComponent";
                string propertyName = "Channels";
                // The editor type is taken from the Sydefen.Editors.IEC60870Server namespace
                // import.
                Type type = typeof(ChannelsEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "IEC60870ServerComponent";
                string propertyName = "Connection";
                Type type = typeof(ConnectionEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
        }

        #endregion
    }
}

/*
 * Registers editor descriptor types for four RestClientComponent properties with the
 * EditorsProvider singleton: Connection, Channels, ParameterProfiles and ResponseProfiles. These
 * are the four properties that RestClientPropertyDescriptions links through its dependent-property
 * list. Each key joins the component and property names with a dot, for example
 * "RestClientComponent.ParameterProfiles". Nothing is registered until the static
 * InitPropertyEditorInfos is called.
 */
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.RestClient;
using Sydefen.Resources.CYTEZA;
using System;

namespace Sydefen.ComponentProvider.Descriptions.RestClient
{
    public class RestClientPropertyEditorInfos
    {
        #region public functions

        public static void InitPropertyEditorInfos()
        {
            {
                string componentName = "RestClientComponent";
                string propertyName = "Connection";
                // Connection uses the form-style editor descriptor from the
                // Sydefen.Editors.RestClient namespace.
                Type type = typeof(EditorDescriptorConnectionForm);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "RestClientComponent";
                string propertyName = "Channels";
                // The ChannelsEditorDescriptor name also appears in the Debugger, FTConnect and
                // IEC60870Server editor registrations, so which type is meant here depends on this
                // file's using directives.
                Type type = typeof(ChannelsEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "RestClientComponent";
                string propertyName = "ParameterProfiles";
                Type type = typeof(ParameterProfilesEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "RestClientComponent";
                string propertyName = "ResponseProfiles";
                Type type = typeof(ResponseProfilesEditorDescriptor);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
        }

        #endregion
    }
}

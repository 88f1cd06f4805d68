/*
 * Registers display names, descriptions and the property order for the component type
 * "eSankeyComponent". InitPropertyDescriptions runs the base setup, adds each entry through
 * AddPropertyDescription with texts from PDRes, then calls SortProperties. SortProperties appends
 * the basic properties and twelve settings in a fixed sequence. Entries cover channels, a trigger
 * and its interval, text encoding, a diagram template, file and HTTP URLs, image publishing and a
 * user-defined connection. Editors for five of them come from eSankeyPropertyEditorInfos.
 */
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.eSankey
{
    /// <summary>
    /// Stores nothing itself; all entries are written into the ComponentTypePropertyDescriptions
    /// base.
    /// </summary>
    public class eSankeyComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Channels alone passes 0x408 as the fifth argument; all others pass 0. Sp_DriverOnOff
        /// reuses the eSankey.DriverOnOff keys, while Sp_Trigger has keys of its own.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Inherited registrations run before the eSankey entries.
            base.InitPropertyDescriptions();
            #region main

            ////// description for property Channels
            AddPropertyDescription("eSankeyComponent", "Channels", PDRes.GetPropertyName("eSankey.Channels"),
                PDRes.GetPropertyDescription("eSankey.Channels"), 0x408, null ,  null);

            ////// description for property Trigger
            AddPropertyDescription("eSankeyComponent", "Trigger", PDRes.GetPropertyName("eSankey.Trigger"),
                PDRes.GetPropertyDescription("eSankey.Trigger"), 0, null ,  null);

            // TriggerInterval is the only entry with a validation rule; its bounds are 5 and
            // 24*60*60, which multiplies out to 86400.
            AddPropertyDescription("eSankeyComponent", "TriggerInterval", PDRes.GetPropertyName("eSankey.TriggerInterval"),
                PDRes.GetPropertyDescription("eSankey.TriggerInterval"), 0, new IntegerRangeValidationRule(5, 24*60*60) ,  null);

            // Encoding and CustomEncoding are separate properties; only Encoding has an editor
            // registered in eSankeyPropertyEditorInfos.
            AddPropertyDescription("eSankeyComponent", "Encoding", PDRes.GetPropertyName("eSankey.Encoding"),
                PDRes.GetPropertyDescription("eSankey.Encoding"), 0, null ,  null);

            AddPropertyDescription("eSankeyComponent", "CustomEncoding", PDRes.GetPropertyName("eSankey.CustomEncoding"),
                PDRes.GetPropertyDescription("eSankey.CustomEncoding"), 0, null ,  null);

            ////// description for property DriverOnOff
            AddPropertyDescription("eSankeyComponent", "DriverOnOff", PDRes.GetPropertyName("eSankey.DriverOnOff"),
                PDRes.GetPropertyDescription("eSankey.DriverOnOff"), 0, null, null);

            ////// description for property DiagramTemplate
            AddPropertyDescription("eSankeyComponent", "DiagramTemplate", PDRes.GetPropertyName("eSankey.DiagramTemplate"),
                PDRes.GetPropertyDescription("eSankey.DiagramTemplate"), 0, null, null);

            ////// description for property Debug
            AddPropertyDescription("eSankeyComponent", "Debug", PDRes.GetPropertyName("eSankey.Debug"),
                PDRes.GetPropertyDescription("eSankey.Debug"), 0, null, null);

            ////// description for property FileUrl
            AddPropertyDescription("eSankeyComponent", "FileUrl", PDRes.GetPropertyName("eSankey.FileUrl"),
                PDRes.GetPropertyDescription("eSankey.FileUrl"), 0, null ,  null);
            
            ////// description for property HttpUrl
            AddPropertyDescription("eSankeyComponent", "HttpUrl", PDRes.GetPropertyName("eSankey.HttpUrl"),
                PDRes.GetPropertyDescription("eSankey.HttpUrl"), 0, null ,  null);

            ////// description for property DebugVerbose
            AddPropertyDescription("eSankeyComponent", "DebugVerbose", PDRes.GetPropertyName("eSankey.DebugVerbose"),
                PDRes.GetPropertyDescription("eSankey.DebugVerbose"), 0, null, null);

            ////// description for property Sp_Trigger
            AddPropertyDescription("eSankeyComponent", "Sp_Trigger", PDRes.GetPropertyName("eSankey.Sp_Trigger"),
                PDRes.GetPropertyDescription("eSankey.Sp_Trigger"), 0, null, null);

            ////// description for property Sp_DriverOnOff
            AddPropertyDescription("eSankeyComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("eSankey.DriverOnOff"),
                PDRes.GetPropertyDescription("eSankey.DriverOnOff"), 0, null, null);

            // PublishImages begins the publishing and connection entries, which SortProperties
            // lists in this same sequence.
            AddPropertyDescription("eSankeyComponent", "PublishImages", PDRes.GetPropertyName("eSankey.PublishImages"),
                PDRes.GetPropertyDescription("eSankey.PublishImages"), 0, null, null);

            AddPropertyDescription("eSankeyComponent", "UseUserDefinedConnection", PDRes.GetPropertyName("eSankey.UseUserDefinedConnection"),
                PDRes.GetPropertyDescription("eSankey.UseUserDefinedConnection"), 0, null, null);

            // UseTimestampsOnUserDefinedFtpConnection reads its name and description under
            // "eSankeyComponent.UseUserDefinedConnection", a key whose prefix and property part
            // both differ from this entry's own name.
            AddPropertyDescription("eSankeyComponent", "UseTimestampsOnUserDefinedFtpConnection", PDRes.GetPropertyName("eSankeyComponent.UseUserDefinedConnection"),
                PDRes.GetPropertyDescription("eSankeyComponent.UseUserDefinedConnection"), 0, null, null);

            // UserDefinedConnection is edited with FtpConnectionEndpointEditorDescriptor,
            // registered in eSankeyPropertyEditorInfos.
            AddPropertyDescription("eSankeyComponent", "UserDefinedConnection", PDRes.GetPropertyName("eSankey.UserDefinedConnection"),
                PDRes.GetPropertyDescription("eSankey.UserDefinedConnection"), 0, null, null);

            AddPropertyDescription("eSankeyComponent", "UserPublishUrlBase", PDRes.GetPropertyName("eSankey.UserPublishUrlBase"),
                PDRes.GetPropertyDescription("eSankey.UserPublishUrlBase"), 0, null, null);

            #endregion main
            // Ordering runs only after every entry above exists.
            SortProperties();
        }

        /// <summary>
        /// Order set here: the basic properties, then DiagramTemplate, Channels, Trigger,
        /// TriggerInterval, Encoding, CustomEncoding, the publishing and connection settings, and
        /// DriverOnOff last. FileUrl, HttpUrl, the Debug flags and the Sp_ entries get no settings
        /// position from this method.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties are added before the eSankey settings.
            AddBasicProperties();
            // Each string names a property registered above, and the calls run in the sequence in
            // which the settings are appended.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DiagramTemplate");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Trigger");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TriggerInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Encoding");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CustomEncoding");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishImages");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseTimestampsOnUserDefinedFtpConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}

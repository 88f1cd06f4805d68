/*
 * Builds the property descriptions for the CYTEZA bus component. Each entry puts a property name
 * under the "CYTEZAComponent" key and pairs it with a label and help text looked up in PDRes under
 * "EIBComponent.", plus optional extra arguments. The override runs the base setup first. It then
 * adds the configuration entries, then the "Data Section" entries, and ends with the sort step.
 * Two entries pass fixed text instead of resource lookups, and two carry integer range rules on
 * what may be entered.
 */
using System;
using System.Collections.Generic;
using Sydefen.ClassProvider.DeviceDescription;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZAFalcon
{
    /// <summary>
    /// Labels, help texts, ranges and sort order for the CYTEZA bus driver; resource keys use the
    /// EIBComponent prefix.
    /// </summary>
    public class CYTEZAFalconPropertyDescription : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            // The base descriptions are set up before the CYTEZA entries below are added.
            base.InitPropertyDescriptions();

            // TelegramDelay takes any non-negative int: the range runs from 0 to Int32.MaxValue,
            // so 0 is accepted and a value such as -1 lies below the lower bound.
            AddPropertyDescription("CYTEZAComponent", "TelegramDelay", PDRes.GetPropertyName("EIBComponent.TelegramDelay"), PDRes.GetPropertyDescription("EIBComponent.TelegramDelay"), 0, new IntegerRangeValidationRule(0, Int32.MaxValue));
            AddPropertyDescription("CYTEZAComponent", "SimulateACKs", PDRes.GetPropertyName("EIBComponent.SimulateACKs"), PDRes.GetPropertyDescription("EIBComponent.SimulateACKs"), 1);
            AddPropertyDescription("CYTEZAComponent", "Active", PDRes.GetPropertyName("EIBComponent.Active"), PDRes.GetPropertyDescription("EIBComponent.Active"));
            // InitializeDevices and InitializeDevicesComplete each pass the other's name in the
            // string list, so the link is recorded in both directions; renaming either property
            // means updating both lists.
            AddPropertyDescription("CYTEZAComponent", "InitializeDevices", PDRes.GetPropertyName("EIBComponent.InitializeDevices"), PDRes.GetPropertyDescription("EIBComponent.InitializeDevices"), 0, null, new List<string>() { "InitializeDevicesComplete" });
            AddPropertyDescription("CYTEZAComponent", "InitializeDevicesComplete", PDRes.GetPropertyName("EIBComponent.InitializeDevicesComplete"), PDRes.GetPropertyDescription("EIBComponent.InitializeDevicesComplete"), 0, null, new List<string>() { "InitializeDevices" });
            AddPropertyDescription("CYTEZAComponent", "ConfigurationData", PDRes.GetPropertyName("EIBComponent.ConfigurationData"), PDRes.GetPropertyDescription("EIBComponent.ConfigurationData"), 256);
            AddPropertyDescription("CYTEZAComponent", "SendActive", PDRes.GetPropertyName("EIBComponent.SendActive"), PDRes.GetPropertyDescription("EIBComponent.SendActive"));
            AddPropertyDescription("CYTEZAComponent", "DeviceList", PDRes.GetPropertyName("EIBComponent.DeviceList"), PDRes.GetPropertyDescription("EIBComponent.DeviceList"), 8);
            AddPropertyDescription("CYTEZAComponent", "ETS4Log", PDRes.GetPropertyName("EIBComponent.ETS4Log"), PDRes.GetPropertyDescription("EIBComponent.ETS4Log"));
            // LogInterval is limited to 1 through 10, so unlike TelegramDelay a value of 0 is
            // outside its range.
            AddPropertyDescription("CYTEZAComponent", "LogInterval", PDRes.GetPropertyName("EIBComponent.LogInterval"), PDRes.GetPropertyDescription("EIBComponent.LogInterval"), 0, new IntegerRangeValidationRule(1, 10));
            // UseValueToBusQueue passes its own name as both label and help text instead of a
            // PDRes lookup, so its text does not come from the resource tables.
            AddPropertyDescription("CYTEZAComponent", "UseValueToBusQueue", "UseValueToBusQueue", "UseValueToBusQueue", 1);
            
            AddPropertyDescription("CYTEZAComponent", "BCUStatus", PDRes.GetPropertyName("EIBComponent.BCUStatus"), PDRes.GetPropertyDescription("EIBComponent.BCUStatus"));


            AddPropertyDescription("CYTEZAComponent", "Zustandstabelle", PDRes.GetPropertyName("EIBComponent.Zustandstabelle"), PDRes.GetPropertyDescription("EIBComponent.Zustandstabelle"));
            AddPropertyDescription("CYTEZAComponent", "JetztInitialisieren", PDRes.GetPropertyName("EIBComponent.JetztInitialisieren"), PDRes.GetPropertyDescription("EIBComponent.JetztInitialisieren"));
            AddPropertyDescription("CYTEZAComponent", "Initialisierung", PDRes.GetPropertyName("EIBComponent.Initialisierung"), PDRes.GetPropertyDescription("EIBComponent.Initialisierung"));
            AddPropertyDescription("CYTEZAComponent", "Initialisieren", PDRes.GetPropertyName("EIBComponent.Initialisieren"), PDRes.GetPropertyDescription("EIBComponent.Initialisieren"));
            // SpDebug likewise uses the literal "Debug" for label and help text rather than a
            // resource key.
            AddPropertyDescription("CYTEZAComponent", "SpDebug", "Debug", "Debug");

            // Data Section
            AddPropertyDescription("CYTEZAComponent", "SPActive", PDRes.GetPropertyName("EIBComponent.SPActive"), PDRes.GetPropertyDescription("EIBComponent.SPActive"));
            AddPropertyDescription("CYTEZAComponent", "SPSendActive", PDRes.GetPropertyName("EIBComponent.SPSendActive"), PDRes.GetPropertyDescription("EIBComponent.SPSendActive"));
            AddPropertyDescription("CYTEZAComponent", "SPSetETS4LoggingOnOff", PDRes.GetPropertyName("EIBComponent.SPSetETS4LoggingOnOff"), PDRes.GetPropertyDescription("EIBComponent.SPSetETS4LoggingOnOff"));
            AddPropertyDescription("CYTEZAComponent", "SpConnectionInfo", PDRes.GetPropertyName("EIBComponent.SpConnectionInfo"), PDRes.GetPropertyDescription("EIBComponent.SpConnectionInfo"));
            // Property name and resource key differ here. SpDriverConnect reads its texts from the
            // "SpDriverConnectMqtt" keys and SpDriverConnectBacnet from
            // "SpDriverConnectBacnetServer", so renaming either key must be matched on these
            // lines.
            AddPropertyDescription("CYTEZAComponent", "SpDriverConnect", PDRes.GetPropertyName("EIBComponent.SpDriverConnectMqtt"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectMqtt"));
            AddPropertyDescription("CYTEZAComponent", "SpDriverConnectBacnet", PDRes.GetPropertyName("EIBComponent.SpDriverConnectBacnetServer"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectBacnetServer"));
            AddPropertyDescription("CYTEZAComponent", "SetUndefinedOnConnectionBreak", PDRes.GetPropertyName("EIBComponent.SetUndefinedOnConnectionBreak"), PDRes.GetPropertyDescription("EIBComponent.SetUndefinedOnConnectionBreak"));
            AddPropertyDescription("CYTEZAComponent", "SpDriverConnectInfluxDb", PDRes.GetPropertyName("EIBComponent.SpDriverConnectInfluxDb"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectInfluxDb"));

            // Called once, after the last description for this type has been added.
            SortProperties();
        }


        /// <summary>
        /// Only the basic properties are ordered; every CYTEZA-specific entry keeps no explicit place.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

        }

    }
}

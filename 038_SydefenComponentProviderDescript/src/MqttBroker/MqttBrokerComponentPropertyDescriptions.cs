/*
 * Registers the display metadata for each property of the "MqttBrokerComponent" component type: a
 * localized name and description, optional display flags, and for three integer settings a range
 * validation rule. InitPropertyDescriptions runs the base initialisation, adds one description per
 * property, and then calls SortProperties, which adds the basic properties and sets the order of
 * fourteen property names under the settings category. The text is looked up in the MqttBroker
 * resource class under keys of the form "MqttBroker.<key>". For most properties the key equals the
 * property name, but a few use a different key or share one. The eight properties that have
 * editors are registered again in MqttBrokerPropertyEditorInfos under
 * "MqttBrokerComponent.<property>" keys, so those strings and the property names here have to
 * match.
 */
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MqttBroker
{
	using PDRes = Sydefen.Resources.MqttBrokerPropertyDescriptions;
	
    /// <summary>
    /// Declares no fields of its own and defines no AddPropertyDescription, AddBasicProperties or
    /// AddToSortOrder, so those calls reach inherited members, and whatever they record is kept by
    /// the ComponentTypePropertyDescriptions base.
    /// </summary>
    public class MqttBrokerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Public overrides

        /// <summary>
        /// Inits the property descriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Calling the base first means its entries exist before any broker-specific entry is
            // added. Moving this call below the additions would change that order.
            base.InitPropertyDescriptions();

            // Each call passes, in this order, the component type name, the property name, the
            // display name, the description and then optional flags or a rule. Channels is the
            // only entry that combines two DisplayMode flags, Design and FullWidth, with a bitwise
            // OR.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "Channels",
                PDRes.GetPropertyName("MqttBroker.Channels"),
                PDRes.GetPropertyDescription("MqttBroker.Channels"),
                DisplayMode.Design | DisplayMode.FullWidth
            );

            // Takes DisplayMode.Design alone. Its editor, ProfilesEditorDescriptor, is registered
            // under "MqttBrokerComponent.PayloadProfiles" in the editor registration class.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "PayloadProfiles",
                PDRes.GetPropertyName("MqttBroker.PayloadProfiles"),
                PDRes.GetPropertyDescription("MqttBroker.PayloadProfiles"),
                DisplayMode.Design
            );

            // The property is "Connection" but the resource key is "BrokerConnection". Renaming
            // either side alone breaks the link between the property and its text. The same split
            // holds for ClientAccessControl/UserAccessControl, SpDriverConnect/SpDriverConnectCyteza,
            // ImportUser/ImportUserCsv and ImportAcl/ImportAclCsv.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "Connection",
                PDRes.GetPropertyName("MqttBroker.BrokerConnection"),
                PDRes.GetPropertyDescription("MqttBroker.BrokerConnection")
            );

            // Clients and Users both carry DisplayMode.Design. Connection above and
            // ClientAccessControl below pass no display mode, although all four have editors
            // registered.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "Clients",
                PDRes.GetPropertyName("MqttBroker.Clients"),
                PDRes.GetPropertyDescription("MqttBroker.Clients"),
                DisplayMode.Design
            );

            // The key equals the property name, so the resource entries must exist as
            // "MqttBroker.Users" for both the name and the description.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "Users",
                PDRes.GetPropertyName("MqttBroker.Users"),
                PDRes.GetPropertyDescription("MqttBroker.Users"),
                DisplayMode.Design
            );

            // The editor for this property is registered as
            // "MqttBrokerComponent.ClientAccessControl", so the property name, not the
            // "UserAccessControl" resource key, is what ties it to
            // MqttClientAccessControlListEditorDescriptor.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ClientAccessControl",
                PDRes.GetPropertyName("MqttBroker.UserAccessControl"),
                PDRes.GetPropertyDescription("MqttBroker.UserAccessControl")
            );

            //MaxMessagesPerHour
            AddPropertyDescription(
                "MqttBrokerComponent",
                "MaxMessagesPerHour",
                PDRes.GetPropertyName("MqttBroker.MaxMessagesPerHour"),
                PDRes.GetPropertyDescription("MqttBroker.MaxMessagesPerHour"),
                default(DisplayMode),
                new IntegerRangeValidationRule(
                    MiscValues.MaxMessagesPerHour_Min,
                    MiscValues.MaxMessagesPerHour_Max
                )
            );

            // Like MaxMessagesPerHour above, this passes default(DisplayMode), the enum's zero
            // value, so that the validation rule can be supplied as the next positional argument.
            // The bounds come from the MiscValues constants for this property, not from literals.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "MaxNumberOfTopics",
                PDRes.GetPropertyName("MqttBroker.MaxNumberOfTopics"),
                PDRes.GetPropertyDescription("MqttBroker.MaxNumberOfTopics"),
                default(DisplayMode),
                new IntegerRangeValidationRule(
                    MiscValues.MaxNumberOfTopics_Min,
                    MiscValues.MaxNumberOfTopics_Max
                )
             );

            // Registered with no display mode and no rule. It is listed next to ValuesPerTopic in
            // SortProperties as well.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ActivatePlotter",
                PDRes.GetPropertyName("MqttBroker.ActivatePlotter"),
                PDRes.GetPropertyDescription("MqttBroker.ActivatePlotter")
            );

            // This is the only range rule whose bounds are literals, 10 and 10000, instead of
            // MiscValues constants. A value of 5 lies below the lower bound given to the rule, and
            // 20000 lies above the upper one. Changing the allowed range means editing these two
            // numbers here.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ValuesPerTopic",
                PDRes.GetPropertyName("MqttBroker.ValuesPerTopic"),
                PDRes.GetPropertyDescription("MqttBroker.ValuesPerTopic"),
                default(DisplayMode),
                new IntegerRangeValidationRule(
                    10,
                    10000
                )
            );


            // A plain entry whose key matches the property name. It appears in the settings sort
            // order between MaxMessagesPerHour and MaxNumberOfTopics.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "PublishSystemStatistics",
                PDRes.GetPropertyName("MqttBroker.PublishSystemStatistics"),
                PDRes.GetPropertyDescription("MqttBroker.PublishSystemStatistics")
            );


            // Sp_DriverOnOff further down also reads the "MqttBroker.DriverOnOff" key, so editing
            // this resource text changes the labels of both properties.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "DriverOnOff",
               PDRes.GetPropertyName("MqttBroker.DriverOnOff"),
                PDRes.GetPropertyDescription("MqttBroker.DriverOnOff")
            );




            // In the editor registration, BridgeConnection is tied to
            // EditorDescriptorClientConnection, while Connection uses
            // EditorDescriptorBrokerConnection.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "BridgeConnection",
               PDRes.GetPropertyName("MqttBroker.BridgeConnection"),
                PDRes.GetPropertyDescription("MqttBroker.BridgeConnection")
            );


            // Takes DisplayMode.Design like Channels but without FullWidth. Its editor is
            // MqttBridgeChannelsEditorDescriptor, not the one used for Channels.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "BridgeChannels",
                PDRes.GetPropertyName("MqttBroker.BridgeChannels"),
                PDRes.GetPropertyDescription("MqttBroker.BridgeChannels"),
                DisplayMode.Design 
            );




            // The property is "SpDriverConnect" but the text comes from the "SpDriverConnectCyteza"
            // key. The Modbus and BACnet entries below use keys that equal their property names.
            AddPropertyDescription(
                "MqttBrokerComponent", 
                "SpDriverConnect",
                PDRes.GetPropertyName("MqttBroker.SpDriverConnectCyteza"),
                PDRes.GetPropertyDescription("MqttBroker.SpDriverConnectCyteza")
            ); 
            
            // None of the four SpDriverConnect entries appears in SortProperties or in the editor
            // registrations, and none passes display flags.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpDriverConnectModbus",
                PDRes.GetPropertyName("MqttBroker.SpDriverConnectModbus"),
                PDRes.GetPropertyDescription("MqttBroker.SpDriverConnectModbus")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpDriverConnectBacnetServer",
                PDRes.GetPropertyName("MqttBroker.SpDriverConnectBacnetServer"),
                PDRes.GetPropertyDescription("MqttBroker.SpDriverConnectBacnetServer")
            );

            // Registered separately from the BACnet server entry above, with its own pair of
            // resource entries.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpDriverConnectBacnetClient",
                PDRes.GetPropertyName("MqttBroker.SpDriverConnectBacnetClient"),
                PDRes.GetPropertyDescription("MqttBroker.SpDriverConnectBacnetClient")
            );

            // debug
            AddPropertyDescription(
               "MqttBrokerComponent",
                "Debug",
                 PDRes.GetPropertyName("MqttBroker.Debug"),
                 PDRes.GetPropertyDescription("MqttBroker.Debug")
            );

            // UserQuotaEvents and the three flags after it use the plain form: no display mode, no
            // rule, and a key identical to the property name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "UserQuotaEvents",
                PDRes.GetPropertyName("MqttBroker.UserQuotaEvents"),
                PDRes.GetPropertyDescription("MqttBroker.UserQuotaEvents")
            );


            // Needs its own "MqttBroker.AtLeastOneUserQuotaActive" resource entries. No other
            // property here reuses this key.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "AtLeastOneUserQuotaActive",
                PDRes.GetPropertyName("MqttBroker.AtLeastOneUserQuotaActive"),
                PDRes.GetPropertyDescription("MqttBroker.AtLeastOneUserQuotaActive")
            );


            // TopicLimitReached and AtLeastOneUserTopicLimitReached below each keep a separate
            // key, so they show different text.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "TopicLimitReached",
                PDRes.GetPropertyName("MqttBroker.TopicLimitReached"),
                PDRes.GetPropertyDescription("MqttBroker.TopicLimitReached")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "AtLeastOneUserTopicLimitReached",
                PDRes.GetPropertyName("MqttBroker.AtLeastOneUserTopicLimitReached"),
                PDRes.GetPropertyDescription("MqttBroker.AtLeastOneUserTopicLimitReached")
            );



            // KnownTopicsCount, KnownTopics and KnownTopicsForListView are three separate
            // properties, each with its own resource key, even though their names overlap.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "KnownTopicsCount",
                PDRes.GetPropertyName("MqttBroker.KnownTopicsCount"),
                PDRes.GetPropertyDescription("MqttBroker.KnownTopicsCount")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "KnownTopics",
                PDRes.GetPropertyName("MqttBroker.KnownTopics"),
                PDRes.GetPropertyDescription("MqttBroker.KnownTopics")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "KnownTopicsForListView",
                PDRes.GetPropertyName("MqttBroker.KnownTopicsForListView"),
                PDRes.GetPropertyDescription("MqttBroker.KnownTopicsForListView")
            );


            // Together with ActivatePlotter and ValuesPerTopic, this and PlotData form the
            // plotting-related names. Only ActivatePlotter and ValuesPerTopic are placed in the
            // settings sort order.
            AddPropertyDescription(
                 "MqttBrokerComponent",
                 "SelectedTopicForPlotting",
                  PDRes.GetPropertyName("MqttBroker.SelectedTopicForPlotting"),
                  PDRes.GetPropertyDescription("MqttBroker.SelectedTopicForPlotting")
            );


            // A plain entry whose key equals the property name, with no display flags.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "PlotData",
                PDRes.GetPropertyName("MqttBroker.PlotData"),
                PDRes.GetPropertyDescription("MqttBroker.PlotData")
            );




            // A plain entry. It is not the same property as NumberOfPublishedMessagesReset further
            // down, and each reads its own key.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ResetUserQuotas",
                PDRes.GetPropertyName("MqttBroker.ResetUserQuotas"),
                PDRes.GetPropertyDescription("MqttBroker.ResetUserQuotas")
            );




           
            // Separate from the Debug property above, with its own key "MqttBroker.DebugVerbose".
            AddPropertyDescription(
                "MqttBrokerComponent",
                "DebugVerbose",
                PDRes.GetPropertyName("MqttBroker.DebugVerbose"),
                PDRes.GetPropertyDescription("MqttBroker.DebugVerbose")
            );
  
            // State
            AddPropertyDescription(
               "MqttBrokerComponent",
                "State",
                PDRes.GetPropertyName("MqttBroker.State"),
                PDRes.GetPropertyDescription("MqttBroker.State")
            );



            // BridgeState has its own key, separate from State above, so the two can carry
            // different text.
            AddPropertyDescription(
              "MqttBrokerComponent",
               "BridgeState",
               PDRes.GetPropertyName("MqttBroker.BridgeState"),
               PDRes.GetPropertyDescription("MqttBroker.BridgeState")
           );

            // UnencryptedEpValid and EncryptedEpValid below are two independent entries with
            // matching key names.
            AddPropertyDescription(
              "MqttBrokerComponent",
               "UnencryptedEpValid",
               PDRes.GetPropertyName("MqttBroker.UnencryptedEpValid"),
               PDRes.GetPropertyDescription("MqttBroker.UnencryptedEpValid")
           );
            AddPropertyDescription(
               "MqttBrokerComponent",
                "EncryptedEpValid",
                PDRes.GetPropertyName("MqttBroker.EncryptedEpValid"),
                PDRes.GetPropertyDescription("MqttBroker.EncryptedEpValid")
            );

            // Reuses the "MqttBroker.DriverOnOff" key instead of one matching its own name, so it
            // shows exactly the same name and description as DriverOnOff. Giving it distinct text
            // needs a new key both here and in the resources. Only DriverOnOff is placed in the
            // sort order.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "Sp_DriverOnOff",
                 PDRes.GetPropertyName("MqttBroker.DriverOnOff"),
                 PDRes.GetPropertyDescription("MqttBroker.DriverOnOff")
            );

            // A plain entry. It is distinct from SpSysClientsConnected and SpSysClientsMaximum
            // near the end, and each reads its own key.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfClients",
                 PDRes.GetPropertyName("MqttBroker.NumberOfClients"),
                 PDRes.GetPropertyDescription("MqttBroker.NumberOfClients")
            );


            // SendClientList, SendExtendedClientList and ClientList below each take their own key.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "SendClientList",
                PDRes.GetPropertyName("MqttBroker.SendClientList"),
                PDRes.GetPropertyDescription("MqttBroker.SendClientList")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SendExtendedClientList",
                PDRes.GetPropertyName("MqttBroker.SendExtendedClientList"),
                PDRes.GetPropertyDescription("MqttBroker.SendExtendedClientList")
            );


            // A plain entry whose key matches the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ClientList",
                PDRes.GetPropertyName("MqttBroker.ClientList"),
                PDRes.GetPropertyDescription("MqttBroker.ClientList")
            );



            // The four user statistics entries starting here each use a key identical to the
            // property name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "SendUserStats",
                PDRes.GetPropertyName("MqttBroker.SendUserStats"),
                PDRes.GetPropertyDescription("MqttBroker.SendUserStats")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SendExtendedUserStats",
                PDRes.GetPropertyName("MqttBroker.SendExtendedUserStats"),
                PDRes.GetPropertyDescription("MqttBroker.SendExtendedUserStats")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "UserStats",
                PDRes.GetPropertyName("MqttBroker.UserStats"),
                PDRes.GetPropertyDescription("MqttBroker.UserStats")
            );

            // ExtendedUserStats and ExportExtendedUserStats below are separate properties with
            // separate keys.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ExtendedUserStats",
                PDRes.GetPropertyName("MqttBroker.ExtendedUserStats"),
                PDRes.GetPropertyDescription("MqttBroker.ExtendedUserStats")
            );



            // A plain entry with no flags or rule.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ExportExtendedUserStats",
                PDRes.GetPropertyName("MqttBroker.ExportExtendedUserStats"),
                PDRes.GetPropertyDescription("MqttBroker.ExportExtendedUserStats")
            );




            // A plain entry whose key equals the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ExportSubscribedMessages",
                PDRes.GetPropertyName("MqttBroker.ExportSubscribedMessages"),
                PDRes.GetPropertyDescription("MqttBroker.ExportSubscribedMessages")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ImportUser",
                PDRes.GetPropertyName("MqttBroker.ImportUserCsv"),
                PDRes.GetPropertyDescription("MqttBroker.ImportUserCsv")
            );

            
            // Unlike ImportUser above, which reads "ImportUserCsv", this property's key matches
            // its own name. The resources therefore need both "MqttBroker.ImportUserCsv" and
            // "MqttBroker.ImportUserFile".
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ImportUserFile",
                PDRes.GetPropertyName("MqttBroker.ImportUserFile"),
                PDRes.GetPropertyDescription("MqttBroker.ImportUserFile")
            );

            
            // ExportUserToFile, ExportUserCsvTrigger and ExportUserCsv are three separate
            // properties, each with a key equal to its name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ExportUserToFile",
                PDRes.GetPropertyName("MqttBroker.ExportUserToFile"),
                PDRes.GetPropertyDescription("MqttBroker.ExportUserToFile")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                 "ExportUserCsvTrigger",
                  PDRes.GetPropertyName("MqttBroker.ExportUserCsvTrigger"),
                  PDRes.GetPropertyDescription("MqttBroker.ExportUserCsvTrigger")
            );

            
            // A plain entry with no display mode or rule.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ExportUserCsv",
                PDRes.GetPropertyName("MqttBroker.ExportUserCsv"),
                PDRes.GetPropertyDescription("MqttBroker.ExportUserCsv")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ImportAcl",
                PDRes.GetPropertyName("MqttBroker.ImportAclCsv"),
                PDRes.GetPropertyDescription("MqttBroker.ImportAclCsv")
            );

            
            // Reads the "ImportAclFile" key, while ImportAcl above reads "ImportAclCsv". This
            // mirrors the user import pair.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ImportAclFile",
                PDRes.GetPropertyName("MqttBroker.ImportAclFile"),
                PDRes.GetPropertyDescription("MqttBroker.ImportAclFile")
            );

            
            // ExportAclToFile, ExportAclCsvTrigger and ExportAclCsv follow the same three-property
            // pattern as the user export entries.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ExportAclToFile",
                PDRes.GetPropertyName("MqttBroker.ExportAclToFile"),
                PDRes.GetPropertyDescription("MqttBroker.ExportAclToFile")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "ExportAclCsvTrigger",
                 PDRes.GetPropertyName("MqttBroker.ExportAclCsvTrigger"),
                 PDRes.GetPropertyDescription("MqttBroker.ExportAclCsvTrigger")
            );

            
            // A plain entry whose key equals the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "ExportAclCsv",
                 PDRes.GetPropertyName("MqttBroker.ExportAclCsv"),
                 PDRes.GetPropertyDescription("MqttBroker.ExportAclCsv")
            );

            
            // The property name and the resource key use the same spelling,
            // "NumberOfSubscripedTopics". Changing the spelling on one side only breaks the
            // lookup.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfSubscripedTopics",
                PDRes.GetPropertyName("MqttBroker.NumberOfSubscripedTopics"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfSubscripedTopics")
            );

            
            // The "Unique" variant is a separate property with its own key.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfSubscripedTopicsUnique",
                PDRes.GetPropertyName("MqttBroker.NumberOfSubscripedTopicsUnique"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfSubscripedTopicsUnique")
            );

            
            // The published-message counters start here: six "Last" periods, then six "Current"
            // periods, then Total. Each has a key identical to its property name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "NumberOfPublishedMessagesLastMinute",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastMinute"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastMinute")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesLastHour",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastHour"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastHour")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesLastDay",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastDay"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastDay")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesLastWeek",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastWeek"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastWeek")
            );

            // A plain entry with no display mode or rule.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesLastMonth",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastMonth"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastMonth")
            );

            AddPropertyDescription(
              "MqttBrokerComponent",
               "NumberOfPublishedMessagesLastYear",
               PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesLastYear"),
               PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesLastYear")
            );

            // The "Current" series begins here. It is registered separately from the "Last" series
            // above, so each period needs two distinct resource entries.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentMinute",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentMinute"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentMinute")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentHour",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentHour"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentHour")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentDay",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentDay"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentDay")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentWeek",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentWeek"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentWeek")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentMonth",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentMonth"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentMonth")
            );

            
            // A plain entry whose key equals the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesCurrentYear",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesCurrentYear"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesCurrentYear")
            );

            
            // The last of the published-message counters. Like the others, it has no display mode
            // or rule.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesTotal",
                 PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesTotal"),
                 PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesTotal")
            );

            
            // NumberOfMessagesPerHour is a different property from the MaxMessagesPerHour setting,
            // which has a range rule. This one has no rule.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfMessagesPerHour",
                PDRes.GetPropertyName("MqttBroker.NumberOfMessagesPerHour"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfMessagesPerHour")
            );

            
            // A plain entry. It is distinct from ResetUserQuotas above.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "NumberOfPublishedMessagesReset",
                PDRes.GetPropertyName("MqttBroker.NumberOfPublishedMessagesReset"),
                PDRes.GetPropertyDescription("MqttBroker.NumberOfPublishedMessagesReset")
            );

            
            // A plain entry whose key equals the property name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "ClearRetainStorage",
                PDRes.GetPropertyName("MqttBroker.ClearRetainStorage"),
                PDRes.GetPropertyDescription("MqttBroker.ClearRetainStorage")
            );

            
            // LastMessageCombinedInfo and the six LastMessage entries after it each have their own
            // key. None has display flags.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageCombinedInfo",
                PDRes.GetPropertyName("MqttBroker.LastMessageCombinedInfo"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageCombinedInfo")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageTimestamp",
                PDRes.GetPropertyName("MqttBroker.LastMessageTimestamp"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageTimestamp")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageTopic",
                PDRes.GetPropertyName("MqttBroker.LastMessageTopic"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageTopic")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessagePayload",
               PDRes.GetPropertyName("MqttBroker.LastMessagePayload"),
               PDRes.GetPropertyDescription("MqttBroker.LastMessagePayload")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageClient",
                PDRes.GetPropertyName("MqttBroker.LastMessageClient"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageClient")
            );

            // A plain entry with no rule attached.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageQos",
                PDRes.GetPropertyName("MqttBroker.LastMessageQos"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageQos")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "LastMessageRetain",
                PDRes.GetPropertyName("MqttBroker.LastMessageRetain"),
                PDRes.GetPropertyDescription("MqttBroker.LastMessageRetain")
            );

            // A plain entry. It is separate from SpSysRetainedCount further down, and each reads
            // its own key.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "RetainedMessages",
                PDRes.GetPropertyName("MqttBroker.RetainedMessages"),
                PDRes.GetPropertyDescription("MqttBroker.RetainedMessages")
            );


            // UpTime, UpTimeBridge and their two "Formatted" variants are four separate
            // properties, each with a key equal to its name.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "UpTime",
                PDRes.GetPropertyName("MqttBroker.UpTime"),
                PDRes.GetPropertyDescription("MqttBroker.UpTime")
            );

            
            AddPropertyDescription(
               "MqttBrokerComponent",
                "UpTimeBridge",
                PDRes.GetPropertyName("MqttBroker.UpTimeBridge"),
                PDRes.GetPropertyDescription("MqttBroker.UpTimeBridge")
            );

            
            AddPropertyDescription(
              "MqttBrokerComponent",
               "UpTimeFormatted",
               PDRes.GetPropertyName("MqttBroker.UpTimeFormatted"),
               PDRes.GetPropertyDescription("MqttBroker.UpTimeFormatted")
           );

            
            // A plain entry, the last of the uptime group.
            AddPropertyDescription(
              "MqttBrokerComponent",
               "UpTimeBridgeFormatted",
               PDRes.GetPropertyName("MqttBroker.UpTimeBridgeFormatted"),
               PDRes.GetPropertyDescription("MqttBroker.UpTimeBridgeFormatted")
           );

            
            //sys
            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysLoadBytesReceived",
                PDRes.GetPropertyName("MqttBroker.SpSysLoadBytesReceived"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysLoadBytesReceived")
            );

            // SpSysLoadBytesSent and the SpSys entries after it all use the plain form, with a key
            // identical to the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysLoadBytesSent",
                PDRes.GetPropertyName("MqttBroker.SpSysLoadBytesSent"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysLoadBytesSent")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysClientsConnected",
                PDRes.GetPropertyName("MqttBroker.SpSysClientsConnected"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysClientsConnected")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpSysClientsMaximum",
                PDRes.GetPropertyName("MqttBroker.SpSysClientsMaximum"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysClientsMaximum")
            );

            // A plain entry whose key equals the property name.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysMessagesPublishReceived",
                PDRes.GetPropertyName("MqttBroker.SpSysMessagesPublishReceived"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysMessagesPublishReceived")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysMessagesPublishSend",
                PDRes.GetPropertyName("MqttBroker.SpSysMessagesPublishSend"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysMessagesPublishSend")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysMessagesPublishDropped",
                PDRes.GetPropertyName("MqttBroker.SpSysMessagesPublishDropped"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysMessagesPublishDropped")
            );

            // A plain entry with no display mode or rule.
            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpSysRetainedCount",
                PDRes.GetPropertyName("MqttBroker.SpSysRetainedCount"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysRetainedCount")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysSubscriptionsCount",
                PDRes.GetPropertyName("MqttBroker.SpSysSubscriptionsCount"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysSubscriptionsCount")
            );

            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysTime",
                PDRes.GetPropertyName("MqttBroker.SpSysTime"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysTime")
            );

            AddPropertyDescription(
                "MqttBrokerComponent",
                "SpSysUptime",
                PDRes.GetPropertyName("MqttBroker.SpSysUptime"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysUptime")
            );

            // The last description added. Any new property belongs above the SortProperties call
            // that follows.
            AddPropertyDescription(
               "MqttBrokerComponent",
                "SpSysVersion",
                PDRes.GetPropertyName("MqttBroker.SpSysVersion"),
                PDRes.GetPropertyDescription("MqttBroker.SpSysVersion")
            );

            // Sorting runs only after every description above has been added. SortProperties is
            // private and has no other caller in this class.
            SortProperties();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sorts the properties.
        /// </summary>
        private void SortProperties()
        {
            // The basic properties are added before any AddToSortOrder call, so they come ahead of
            // the broker settings listed below.
            AddBasicProperties();

           
            // AddToSortOrder takes plain strings, so a mistyped property name compiles without
            // error. Each name must match a name passed to AddPropertyDescription above. The
            // sequence differs from the registration order: Connection comes first here, although
            // Channels and PayloadProfiles were described before it.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PayloadProfiles");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Clients");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Users");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ClientAccessControl");

            // The two bridge settings come after the six broker settings and ahead of the numeric
            // limits.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BridgeConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BridgeChannels");

            // MaxMessagesPerHour precedes PublishSystemStatistics and MaxNumberOfTopics here,
            // although MaxNumberOfTopics was registered first of these three.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxMessagesPerHour");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishSystemStatistics");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxNumberOfTopics");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ActivatePlotter");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValuesPerTopic");
            // DriverOnOff is the last of the fourteen names. Sp_DriverOnOff, which shares its
            // text, is not in this list.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
        #endregion
        #region Construction

        /// <summary>
        /// An empty constructor. Descriptions are added only when InitPropertyDescriptions is
        /// called, not on construction.
        /// </summary>
        public MqttBrokerComponentPropertyDescriptions()
        {
        }
        #endregion
    }
}

/*
 * Registers the editable properties of the DaliComponent type for a property grid, with localized
 * names, flags and value bounds, and then sets where the settings appear. InitPropertyDescriptions
 * runs the base setup, adds one description per property, and only then calls SortProperties. The
 * sort step uses the same property names as strings. DaliPropertyEditorInfos is a separate static
 * entry point that attaches custom editors to four of these properties. It uses keys built from
 * the same component and property names, so renaming a property means changing the description,
 * the sort entry and the editor key together.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.Common;
using Sydefen.Editors.Dali;
using Sydefen.Editors.EMailer;

namespace Sydefen.ComponentProvider.Descriptions.Dali
{
    /// <summary>
    /// Holds the DaliComponent property catalogue, which is built through the
    /// AddPropertyDescription and AddToSortOrder calls inherited from
    /// ComponentTypePropertyDescriptions.
    /// </summary>
    public class DaliComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Each call passes the component type name, the property name, a display name and a
        /// description. The display name and description are both looked up in
        /// BaseDescriptions.PDRes by a "Dali." resource key, followed optionally by flags and a
        /// validation rule. The resource key is not always the property name, so the two strings
        /// must be kept apart when editing.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base setup runs first, so its own entries exist before the Dali-specific ones
            // are added.
            base.InitPropertyDescriptions();

            // The two flags are joined with a bitwise OR, so this property carries both at once.
            // DaliChannels also receives the channel list editor in InitPropertyEditorInfos under
            // the key "DaliComponent.DaliChannels".
            this.AddPropertyDescription("DaliComponent", "DaliChannels", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.Channels"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.Channels"), PropertyDescriptionTypes.IsReadOnlyString | PropertyDescriptionTypes.IsContainerForComplexValue);
            // This property gets the e-mail account editor through the
            // "DaliComponent.EMailSettings" key registered below.
            this.AddPropertyDescription("DaliComponent", "EMailSettings", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.EMailSettings"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.EMailSettings"));
            this.AddPropertyDescription("DaliComponent", "EMailSendTo", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.EMailSendTo"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.EMailSendTo"));
            // The value is bounded by 30 and 180 through IntegerRangeValidationRule.
            // PropertyDescriptionTypes.None is passed only so that the rule can be given as the
            // next argument.
            this.AddPropertyDescription("DaliComponent", "FirstDurationTestMinTime", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.FirstDurationTestMinTime"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.FirstDurationTestMinTime"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(30, 180));
            this.AddPropertyDescription("DaliComponent", "EMailSendCC", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.EMailSendCC"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.EMailSendCC"));
            this.AddPropertyDescription("DaliComponent", "EMailSendBCC", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.EMailSendBCC"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.EMailSendBCC"));
            this.AddPropertyDescription("DaliComponent", "EMailSendOnEachResult", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.EMailSendOnEachResult"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.EMailSendOnEachResult"));                                    

            // The inter-group delay has bounds of 60 and 3600, while the intra-group delay on the
            // next line allows values from 7 up to the same 3600.
            this.AddPropertyDescription("DaliComponent", "InterGroupDelay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.InterGroupDelay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.InterGroupDelay"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(60, 3600));
            this.AddPropertyDescription("DaliComponent", "IntraGroupDelay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.IntraGroupDelay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.IntraGroupDelay"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(7, 3600));
            this.AddPropertyDescription("DaliComponent", "StopAllTestsOnStart", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.StopAllTestsOnStart"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.StopAllTestsOnStart"));
            this.AddPropertyDescription("DaliComponent", "RequestTestResultsOnStartup", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.RequestTestResultsOnStartup"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.RequestTestResultsOnStartup"));
            this.AddPropertyDescription("DaliComponent", "RequestStatesOnStartup", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.RequestStatesOnStartup"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.RequestStatesOnStartup"));

            // The property StateRequestDelay takes its text from the "Dali.BatchRequestDelay" key
            // rather than a key of its own name. Its bounds are 20 and 500.
            this.AddPropertyDescription("DaliComponent", "StateRequestDelay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.BatchRequestDelay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.BatchRequestDelay"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(20, 500));
            // A lower bound of 0 means zero is an accepted interval here, unlike the delays above.
            this.AddPropertyDescription("DaliComponent", "StateRequestInterval", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.StateRequestInterval"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.StateRequestInterval"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(0, 10));
            this.AddPropertyDescription("DaliComponent", "StateRequestStopWhenTestStarted", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.StateRequestStopWhenTestStarted"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.StateRequestStopWhenTestStarted"));

            // MailEncoding and CsvSeperator both get dedicated editors in InitPropertyEditorInfos.
            // The misspelled "CsvSeperator" must stay identical in the description, the sort entry
            // and the editor key.
            this.AddPropertyDescription("DaliComponent", "MailEncoding", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.MailEncoding"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.MailEncoding"));
            this.AddPropertyDescription("DaliComponent", "CsvSeperator", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.CsvSeperator"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.CsvSeperator"));
            // From here on, the SP-prefixed properties get a description but no AddToSortOrder
            // entry in SortProperties. The send-address ones read their text from the "Dali.Sp…"
            // keys rather than keys matching the property names.
            this.AddPropertyDescription("DaliComponent", "SPDebug", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPDebug"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPDebug"));
            this.AddPropertyDescription("DaliComponent", "SPSendToAddresses", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpEMailSendTo"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpEMailSendTo"));
            this.AddPropertyDescription("DaliComponent", "SPSendCCAddresses", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpEMailSendCC"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpEMailSendCC"));
            this.AddPropertyDescription("DaliComponent", "SPSendBCCAddresses", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpEMailSendBCC"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpEMailSendBCC"));

            // The collective notification and error properties follow. CollectiveErrorDaliLight
            // sits among them without the SP prefix, and its property name and key are written
            // exactly as shown.
            this.AddPropertyDescription("DaliComponent", "SPCollectiveAccousticNotification", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveAccousticNotification"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveAccousticNotification"));
            this.AddPropertyDescription("DaliComponent", "SPCollectiveAcknowledgement", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveAcknowledgement"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveAcknowledgement"));
            this.AddPropertyDescription("DaliComponent", "SPCollectiveErrorEmergencyLight", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveErrorEmergencyLight"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveErrorEmergencyLight"));
            this.AddPropertyDescription("DaliComponent", "SPCollectiveErrorEmergencyLightConverter", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveErrorEmergencyLightConverter"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveErrorEmergencyLightConverter"));
            this.AddPropertyDescription("DaliComponent", "SPCollectiveErrorEmergencySign", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveErrorEmergencySign"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveErrorEmergencySign"));
            this.AddPropertyDescription("DaliComponent", "CollectiveErrorDaliLight", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.CollectiveErrorDaliLight"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.CollectiveErrorDaliLight"));
            this.AddPropertyDescription("DaliComponent", "SPCollectiveViewNotification", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPCollectiveViewNotification"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPCollectiveViewNotification"));                        

            // The start-all-tests group covers four test kinds: battery state, duration,
            // functional and partial duration. Each one uses a resource key equal to its property
            // name.
            this.AddPropertyDescription("DaliComponent","SPStartAllBatStateTests", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartAllBatStateTests"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartAllBatStateTests"));
            this.AddPropertyDescription("DaliComponent","SPStartAllDurationTests",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartAllDurationTests"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartAllDurationTests"));              
            this.AddPropertyDescription("DaliComponent","SPStartAllFunctionalTests",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartAllFunctionalTests"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartAllFunctionalTests"));        
            this.AddPropertyDescription("DaliComponent","SPStartAllPartialDurationTests",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartAllPartialDurationTests"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartAllPartialDurationTests"));

            // The per-group start variants mirror the four start-all entries above, one for each
            // test kind.
            this.AddPropertyDescription("DaliComponent","SPStartBatStateTestsForGroup",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartBatStateTestsForGroup"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartBatStateTestsForGroup"));          
            this.AddPropertyDescription("DaliComponent","SPStartDurationTestsForGroup",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartDurationTestsForGroup"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartDurationTestsForGroup"));            
            this.AddPropertyDescription("DaliComponent","SPStartFunctionalTestsForGroup",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartFunctionalTestsForGroup"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartFunctionalTestsForGroup"));          
            this.AddPropertyDescription("DaliComponent","SPStartPartialDurationTestsForGroup",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStartPartialDurationTestsForGroup"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStartPartialDurationTestsForGroup"));

            this.AddPropertyDescription("DaliComponent","SPStopAllTests",DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPStopAllTests"),DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPStopAllTests"));

            // Unlike InterGroupDelay and IntraGroupDelay, these SP variants are registered with no
            // validation rule, so no range is attached here.
            this.AddPropertyDescription("DaliComponent", "SPInterGroupDelay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPInterGroupDelay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPInterGroupDelay"));
            this.AddPropertyDescription("DaliComponent", "SPIntraGroupDelay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPIntraGroupDelay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPIntraGroupDelay"));

            // SPHistory and SPTestFinishedLog drop the SP prefix in their resource keys
            // ("Dali.History", "Dali.TestFinishedLog").
            this.AddPropertyDescription("DaliComponent", "SPHistory", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.History"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.History"));
            this.AddPropertyDescription("DaliComponent", "SPTestFinishedLog", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.TestFinishedLog"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.TestFinishedLog"));

            // The current-test and batch-running properties use "Dali.Sp…" keys with a lowercase
            // "p", while the property names use "SP".
            this.AddPropertyDescription("DaliComponent", "SPCurrentDurationTest", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpCurrentDurationTest"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpCurrentDurationTest"));
            this.AddPropertyDescription("DaliComponent", "SPCurrentPartialDurationTest", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpCurrentPartialDurationTest"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpCurrentPartialDurationTest"));
            this.AddPropertyDescription("DaliComponent", "SPCurrentFunctionalTest", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpCurrentFunctionalTest"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpCurrentFunctionalTest"));
            this.AddPropertyDescription("DaliComponent", "SPCurrentBatCheck", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpCurrentBatCheck"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpCurrentBatCheck"));
            this.AddPropertyDescription("DaliComponent", "SPDurationBatchRunning", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpDurationBatchRunning"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpDurationBatchRunning"));
            this.AddPropertyDescription("DaliComponent", "SPPartialDurationBatchRunning", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpPartialDurationBatchRunning"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpPartialDurationBatchRunning"));
            this.AddPropertyDescription("DaliComponent", "SPFunctionalBatchRunning", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpFunctionalBatchRunning"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpFunctionalBatchRunning"));
            this.AddPropertyDescription("DaliComponent", "SPCustomBatchRunning", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpCustomBatchRunning"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpCustomBatchRunning"));
            this.AddPropertyDescription("DaliComponent", "SPBatCheckBatchRunning", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpBatCheckBatchRunning"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpBatCheckBatchRunning"));

            // The property name ExportAllData has no prefix, but its resource key is
            // "Dali.SpExportAllData".
            this.AddPropertyDescription("DaliComponent", "ExportAllData", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SpExportAllData"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SpExportAllData"));

            this.AddPropertyDescription("DaliComponent", "SPDaliDisplay", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Dali.SPDaliDisplay"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Dali.SPDaliDisplay"));
                        

            // Sorting comes last because it refers to properties by name, and those properties
            // have been described only by this point.
            this.SortProperties( );
        }

        /// <summary>
        /// Places a subset of the properties into the component and settings categories.
        /// AddBasicProperties runs first, and then each AddToSortOrder call adds one property name
        /// in sequence.
        /// </summary>
        private void SortProperties()
        {
            this.AddBasicProperties( );
            // AutoIncrementID is put in the component category, and it is the only entry there in
            // this method.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // All remaining entries go to the settings category in the order the calls appear.
            // This order differs from the order of the descriptions above.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DaliChannels");

            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"CsvSeperator");

            // The mail block is grouped here with MailEncoding right after EMailSettings, although
            // the two are far apart in the description list.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EMailSettings");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"MailEncoding");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"EMailSendTo");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"EMailSendCC");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"EMailSendBCC");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"EMailSendOnEachResult");
            

            // IntraGroupDelay is placed before InterGroupDelay, which is the reverse of the order
            // in which they were described.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IntraGroupDelay");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InterGroupDelay");

            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"StopAllTestsOnStart");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RequestStatesOnStartup");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME,"RequestTestResultsOnStartup");
                       
            // StateRequestInterval comes before StateRequestDelay, and StopWhenTestStarted closes
            // the state-request block.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StateRequestInterval");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StateRequestDelay");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StateRequestStopWhenTestStarted");
                       
            // FirstDurationTestMinTime is the final settings entry, even though it was described
            // fourth.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FirstDurationTestMinTime");
        }

    }

    /// <summary>
    /// Maps DaliComponent properties to custom editor descriptor types through the shared
    /// EditorsProvider.Singleton registry.
    /// </summary>
    public class DaliPropertyEditorInfos
    {
        /// <summary>
        /// This method is static and is not called from InitPropertyDescriptions, so it runs only
        /// when some other code invokes it. Each key has the form "ComponentType.PropertyName" and
        /// must match the first two arguments of the matching AddPropertyDescription call.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("DaliComponent.DaliChannels", typeof(DaliChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("DaliComponent.EMailSettings", typeof(EmailAccountEditorDescriptor));
            // EditorDescriptorEncoding is written with its full Sydefen.Editors.EMailer namespace,
            // so this type is the one registered.
            EditorsProvider.Singleton.RegisterEditorDescriptor("DaliComponent.MailEncoding", typeof(Sydefen.Editors.EMailer.EditorDescriptorEncoding));
            // The separator editor comes from Sydefen.Editors.Common, under the same misspelled
            // property name used above.
            EditorsProvider.Singleton.RegisterEditorDescriptor("DaliComponent.CsvSeperator", typeof(EditorDescriptorCommonSeparator));
        }
    }
}

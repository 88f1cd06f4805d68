/*
 * Registers descriptions for the debugger properties of DebuggerComponent and for two backup
 * switches of FileLoggerComponent, then fixes the order of the settings. Every block looks up a
 * display name and description in PDRes under a "Debugger." or "FileLogger." key, picks a property
 * group and calls the inherited AddPropertyDescription. Only MaxMessagesPerIdentifier also gets a
 * validation rule. The base registrations run first, and SortProperties runs last, after every
 * property it orders has been described.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.Debugger;
using Sydefen.Resources.Filter;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Debugger
{
    public class DebuggerPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            // Runs the base class registrations before the component-specific ones below, the same
            // order the other description classes here follow.
            base.InitPropertyDescriptions();

            {
                var component = "DebuggerComponent"; 
                var propertyName = "Channels";
                // The key is built from propertyName, so changing the property string also changes
                // which PDRes entry is read, e.g. "Debugger.Channels".
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                // The two flags are combined with bitwise OR, so Channels is tagged with both the
                // Management and the Settings group.
                var pg = PropertyGroups.Management |
                         PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "MaxMessagesPerIdentifier";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                // The value is bounded by 1 and 1000. The rule object is passed as the sixth
                // argument, which the other blocks in this method leave out.
                var validationRule = new IntegerRangeValidationRule(1, 1000);
                AddPropertyDescription(component, propertyName, pn, pd, pg, validationRule);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "AddTimestampToMessages";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "LogToFiles";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                // Storage also has an editor descriptor, StorageEditorDescriptor, registered under
                // "DebuggerComponent.Storage" in DebuggerPropertyEditorInfos.
                var propertyName = "Storage";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "SendAsOneStringOnAdd";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "SendAsOneStringOnReload";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "SendDelayOnReload";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                // SendDelayOnReload is placed in the Operation group and, unlike the two
                // SendAsOneString properties before it, is not named in SortProperties.
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                // This block and the next describe FileLoggerComponent, not DebuggerComponent, and
                // read their text under the "FileLogger." prefix. SortProperties still lists
                // AutoBackup and ZipBackup between Storage and SendAsOneStringOnAdd.
                var component = "FileLoggerComponent"; 
                var propertyName = "AutoBackup";
                var pn = PDRes.GetPropertyName($"FileLogger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"FileLogger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "FileLoggerComponent";
                var propertyName = "ZipBackup";
                var pn = PDRes.GetPropertyName($"FileLogger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"FileLogger.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "RecivedMessagesPerSecond";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                // The two message-rate values below are in the Process group, and neither is
                // handed to AddToSortOrder.
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "SendMessagesPerSecond";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "ClearAllReceived";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                // ClearAllReceived, ClearReceived and DebugClear are all put in the Operation
                // group.
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "ClearReceived";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "DebugClear";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "DebugIn";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                // DebugIn, DebugOut, KnownIdentifiers and SelectedIdentifier make up the Content
                // group for this component.
                var pg = PropertyGroups.Content;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "DebugOut";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Content;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "KnownIdentifiers";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Content;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent";
                var propertyName = "SelectedIdentifier";
                var pn = PDRes.GetPropertyName($"Debugger.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"Debugger.{propertyName}");
                var pg = PropertyGroups.Content;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "DebuggerComponent"; 
                var propertyName = "SpLogToFiles";
                // SpLogToFiles is a separate property in the Operation group, but it reads the
                // LogToFiles resource keys, so both properties are registered with the same name
                // and description strings.
                var pn = PDRes.GetPropertyName($"Debugger.LogToFiles");
                var pd = PDRes.GetPropertyDescription($"Debugger.LogToFiles");
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            // Called only after every AddPropertyDescription above, so each name it orders has
            // already been described.
            SortProperties();
        }

        #endregion

        private void SortProperties()
        {
            // The inherited AddBasicProperties runs first, ahead of the component-specific entries
            // handed to AddToSortOrder below.
            AddBasicProperties();

            // Every entry below goes into the settings category whose name comes from the
            // PropertyGroupRes resource.
            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            // Entries are handed to AddToSortOrder in this sequence: Channels, the message limit
            // and timestamp, file logging and storage, the two backup options, and the two send
            // options last. Properties in the Operation, Process and Content groups are not listed
            // here.
            AddToSortOrder(CategorieNameSettings, "Channels");
            AddToSortOrder(CategorieNameSettings, "MaxMessagesPerIdentifier");
            AddToSortOrder(CategorieNameSettings, "AddTimestampToMessages");
            AddToSortOrder(CategorieNameSettings, "LogToFiles");
            AddToSortOrder(CategorieNameSettings, "Storage");
            AddToSortOrder(CategorieNameSettings, "AutoBackup");
            AddToSortOrder(CategorieNameSettings, "ZipBackup");
            AddToSortOrder(CategorieNameSettings, "SendAsOneStringOnAdd");
            AddToSortOrder(CategorieNameSettings, "SendAsOneStringOnReload");
        }
    }
}

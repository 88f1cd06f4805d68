/*
 * Registers the property descriptions for the DigitalStrom component type, then sets the order of
 * its settings. InitPropertyDescriptions first lets the base class register its own descriptions.
 * It then calls AddPropertyDescription once per property. Each call is keyed by
 * DigitalStromComponentDefinitions.TYPE plus a property name, with display text and description
 * looked up from PDRes by a "DigitalStrom." resource key. Two loops add 256 generated per-scene
 * entries, and a few entries carry editor flags or an integer range rule. SortProperties runs
 * last, after every description exists, and sets the settings-category order through
 * AddBasicProperties and AddToSortOrder.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.DigitalStrom;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DigitalStrom
{
    /// <summary>
    /// AddPropertyDescription, AddBasicProperties and AddToSortOrder come from
    /// ComponentTypePropertyDescriptions; the override below decides which DigitalStrom properties
    /// are described and how they are labelled.
    /// </summary>
    public class DigitalStromComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Label texts come from PDRes, so changing a label is a resource change. A new property
        /// needs a call here and, if it should have a place in the settings list, an AddToSortOrder
        /// entry in SortProperties as well.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base descriptions are registered first, so every DigitalStrom entry below is added
            // on top of what ComponentTypePropertyDescriptions registers.
            base.InitPropertyDescriptions();

            // Channels is the only entry that combines CollectionEditor with Expanded; the next
            // three list properties pass CollectionEditor alone.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Channels, PDRes.GetPropertyName( "DigitalStrom.Channels" ), PDRes.GetPropertyDescription( "DigitalStrom.Channels" ), PropertyFlags.CollectionEditor | PropertyFlags.Expanded );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.UserDefinedActions, PDRes.GetPropertyName( "DigitalStrom.UserDefinedActions" ), PDRes.GetPropertyDescription( "DigitalStrom.UserDefinedActions" ), PropertyFlags.CollectionEditor );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.UserDefinedStates, PDRes.GetPropertyName( "DigitalStrom.UserDefinedStates" ), PDRes.GetPropertyDescription( "DigitalStrom.UserDefinedStates" ), PropertyFlags.CollectionEditor );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.States, PDRes.GetPropertyName( "DigitalStrom.States" ), PDRes.GetPropertyDescription( "DigitalStrom.States" ), PropertyFlags.CollectionEditor );
            // Entries without a flags argument use the shorter AddPropertyDescription overload
            // with only type, name, label and description.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.AcceptAllCertificates, PDRes.GetPropertyName( "DigitalStrom.AcceptAllCertificates" ), PDRes.GetPropertyDescription( "DigitalStrom.AcceptAllCertificates" ) );

            // Connection settings follow: server, port, user, password, application token and
            // timeout.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Server, PDRes.GetPropertyName( "DigitalStrom.Server" ), PDRes.GetPropertyDescription( "DigitalStrom.Server" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Port, PDRes.GetPropertyName( "DigitalStrom.Port" ), PDRes.GetPropertyDescription( "DigitalStrom.Port" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.User, PDRes.GetPropertyName( "DigitalStrom.User" ), PDRes.GetPropertyDescription( "DigitalStrom.User" ) );
            // The definition member is spelled Pasword while the resource key reads
            // DigitalStrom.Password. The two are joined only by this call, so renaming either side
            // means updating it here and the editor registration in
            // DigitalStromPropertyEditorInfos.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Pasword, PDRes.GetPropertyName( "DigitalStrom.Password" ), PDRes.GetPropertyDescription( "DigitalStrom.Password" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ApplicationToken, PDRes.GetPropertyName( "DigitalStrom.ApplicationToken" ), PDRes.GetPropertyDescription( "DigitalStrom.ApplicationToken" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Timeout, PDRes.GetPropertyName( "DigitalStrom.Timeout" ), PDRes.GetPropertyDescription( "DigitalStrom.Timeout" ) );

            // Scene data point behaviour, value refresh and the three readout intervals follow.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReflectStateOnBidirectionalSceneDatapoints, PDRes.GetPropertyName( "DigitalStrom.ReflectStateOnBidirectionalSceneDatapoints" ), PDRes.GetPropertyDescription( "DigitalStrom.ReflectStateOnBidirectionalSceneDatapoints" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.UpdateValues, PDRes.GetPropertyName( "DigitalStrom.UpdateValues" ), PDRes.GetPropertyDescription( "DigitalStrom.UpdateValues" ) );
            // The resource key differs from the definition name here. ConsumptionUpdateIntervall
            // uses the DigitalStrom.PhysicalSensorsReadoutInterval texts, and two lines down
            // PropertyTreeSensorValueUpdateInterval uses DigitalStrom.PropertyTreeReadoutInterval,
            // so searching resources by property name will not find them. None of these three
            // intervals gets a validation rule.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ConsumptionUpdateIntervall, PDRes.GetPropertyName( "DigitalStrom.PhysicalSensorsReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PhysicalSensorsReadoutInterval" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.PhysicalMeterReadoutInterval, PDRes.GetPropertyName( "DigitalStrom.PhysicalMeterReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PhysicalMeterReadoutInterval" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.PropertyTreeSensorValueUpdateInterval, PDRes.GetPropertyName( "DigitalStrom.PropertyTreeReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PropertyTreeReadoutInterval" ) );

            // Request handling, scene data point creation and the driver switch use resource keys
            // that match their member names.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ParallelRequestProcessing, PDRes.GetPropertyName( "DigitalStrom.ParallelRequestProcessing" ), PDRes.GetPropertyDescription( "DigitalStrom.ParallelRequestProcessing" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.CreateDeviceSpecificSceneSps, PDRes.GetPropertyName( "DigitalStrom.CreateDeviceSpecificSceneSps" ), PDRes.GetPropertyDescription( "DigitalStrom.CreateDeviceSpecificSceneSps" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.CreateSceneSps, PDRes.GetPropertyName( "DigitalStrom.CreateSceneSps" ), PDRes.GetPropertyDescription( "DigitalStrom.CreateSceneSps" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.DriverOnOff, PDRes.GetPropertyName( "DigitalStrom.DriverOnOff" ), PDRes.GetPropertyDescription( "DigitalStrom.DriverOnOff" ) );

            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ConvertSensorValues, PDRes.GetPropertyName( "DigitalStrom.ConvertSensorValues" ), PDRes.GetPropertyDescription( "DigitalStrom.ConvertSensorValues" ) );
            // Along with the texts, this entry passes 0 and an IntegerRangeValidationRule with
            // bounds 0 and 23. It is the only entry outside the Sp group that carries a rule.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SceneValueUpdateTime, PDRes.GetPropertyName( "DigitalStrom.SceneValueUpdateTime" ), PDRes.GetPropertyDescription( "DigitalStrom.SceneValueUpdateTime" ), 0, new IntegerRangeValidationRule( 0, 23 ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SceneValueUpdateActive, PDRes.GetPropertyName( "DigitalStrom.SceneValueUpdateActive" ), PDRes.GetPropertyDescription( "DigitalStrom.SceneValueUpdateActive" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReadUnknownSceneValues, PDRes.GetPropertyName( "DigitalStrom.ReadUnknownSceneValues" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadUnknownSceneValues" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ClearScenesOnlyOnUndo, PDRes.GetPropertyName( "DigitalStrom.ClearScenesOnlyOnUndo" ), PDRes.GetPropertyDescription( "DigitalStrom.ClearScenesOnlyOnUndo" ) );

            // The Sp-prefixed entries reuse the resource keys of their non-Sp counterparts, so
            // pairs such as ReadUnknownSceneValues and SpReadUnknownSceneValues show identical
            // labels and descriptions. Only SpClearKnownSceneValues, SpUpdateKnownSceneValues and
            // SpUpdateDeviceValues have keys of their own.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpReadUnknownSceneValues, PDRes.GetPropertyName( "DigitalStrom.ReadUnknownSceneValues" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadUnknownSceneValues" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpSceneValueUpdateActive, PDRes.GetPropertyName( "DigitalStrom.SceneValueUpdateActive" ), PDRes.GetPropertyDescription( "DigitalStrom.SceneValueUpdateActive" ) );
            // SpSceneValueUpdateTime shares the texts of SceneValueUpdateTime but, unlike it, is
            // registered without a range rule.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpSceneValueUpdateTime, PDRes.GetPropertyName( "DigitalStrom.SceneValueUpdateTime" ), PDRes.GetPropertyDescription( "DigitalStrom.SceneValueUpdateTime" ) );
            // Each of the three Sp readout intervals passes 0 and an IntegerRangeValidationRule
            // with bounds 0 and 1440, while the matching non-Sp intervals above carry no rule.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpPhysicalSensorsReadoutInterval, PDRes.GetPropertyName( "DigitalStrom.PhysicalSensorsReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PhysicalSensorsReadoutInterval" ), 0, new IntegerRangeValidationRule( 0, 1440 ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpPhysicalMeterReadoutInterval, PDRes.GetPropertyName( "DigitalStrom.PhysicalMeterReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PhysicalMeterReadoutInterval" ), 0, new IntegerRangeValidationRule( 0, 1440 ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpPropertyTreeReadoutInterval, PDRes.GetPropertyName( "DigitalStrom.PropertyTreeReadoutInterval" ), PDRes.GetPropertyDescription( "DigitalStrom.PropertyTreeReadoutInterval" ), 0, new IntegerRangeValidationRule( 0, 1440 ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpClearKnownSceneValues, PDRes.GetPropertyName( "DigitalStrom.SpClearKnownSceneValues" ), PDRes.GetPropertyDescription( "DigitalStrom.SpClearKnownSceneValues" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpUpdateKnownSceneValues, PDRes.GetPropertyName( "DigitalStrom.SpUpdateKnownSceneValues" ), PDRes.GetPropertyDescription( "DigitalStrom.SpUpdateKnownSceneValues" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpUpdateDeviceValues, PDRes.GetPropertyName( "DigitalStrom.SpUpdateDeviceValues" ), PDRes.GetPropertyDescription( "DigitalStrom.SpUpdateDeviceValues" ) );
            // SpDriverOnOff shows the same DigitalStrom.DriverOnOff texts as DriverOnOff.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SpDriverOnOff, PDRes.GetPropertyName( "DigitalStrom.DriverOnOff" ), PDRes.GetPropertyDescription( "DigitalStrom.DriverOnOff" ) );

            // ConnectionState is registered through the same call as every other entry, with no
            // flags or rule.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ConnectionState, PDRes.GetPropertyName( "DigitalStrom.ConnectionState" ), PDRes.GetPropertyDescription( "DigitalStrom.ConnectionState" ) );

            // Apartment-wide scene entries (save, call, call out and undo) each have a resource
            // key matching the member name.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.SaveScene, PDRes.GetPropertyName( "DigitalStrom.SaveScene" ), PDRes.GetPropertyDescription( "DigitalStrom.SaveScene" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.CallScene, PDRes.GetPropertyName( "DigitalStrom.CallScene" ), PDRes.GetPropertyDescription( "DigitalStrom.CallScene" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.CallSceneOut, PDRes.GetPropertyName( "DigitalStrom.CallSceneOut" ), PDRes.GetPropertyDescription( "DigitalStrom.CallSceneOut" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.UndoScene, PDRes.GetPropertyName( "DigitalStrom.UndoScene" ), PDRes.GetPropertyDescription( "DigitalStrom.UndoScene" ) );

            // Adds one call entry per scene number from 0 to 127, 128 in total.
            // DigitalStromSPNameHelper.GetAppartmentCallSceneSpName produces the property name, so
            // the helper decides which key each number maps to.
            for( int i = 0; i < 128; ++i )
            {
                // The display name is the CallSpecificScene label, a space, the number, and the
                // helper's scene name in parentheses. For i = 5 it becomes label + " 5 (" +
                // GetSceneName(5) + ")". All 128 entries share one description text.
                AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromSPNameHelper.GetAppartmentCallSceneSpName( i ), PDRes.GetPropertyName( "DigitalStrom.CallSpecificScene" ) + " " + i + " (" + DigitalStromSPNameHelper.GetSceneName( i ) + ")",  PDRes.GetPropertyDescription( "DigitalStrom.CallSpecificScene" ) );
            }

            // Covers the same range, 0 to 127, for save entries, built with
            // GetAppartmentSaveSceneSpName and the SaveSpecificScene texts, so the two loops
            // together add 256 descriptions.
            for( int i = 0; i < 128; ++i )
                AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromSPNameHelper.GetAppartmentSaveSceneSpName( i ), PDRes.GetPropertyName( "DigitalStrom.SaveSpecificScene" ) + " " + i + " (" + DigitalStromSPNameHelper.GetSceneName( i ) + ")", PDRes.GetPropertyDescription( "DigitalStrom.SaveSpecificScene" ) );

            // Diagnostic switches Debug, Verbose and Events follow.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Debug, PDRes.GetPropertyName( "DigitalStrom.Debug" ), PDRes.GetPropertyDescription( "DigitalStrom.Debug" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Verbose, PDRes.GetPropertyName( "DigitalStrom.Verbose" ), PDRes.GetPropertyDescription( "DigitalStrom.Verbose" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.Events, PDRes.GetPropertyName( "DigitalStrom.Events" ), PDRes.GetPropertyDescription( "DigitalStrom.Events" ) );

            // ReadEnergy uses the DigitalStrom.ReadAllSensorAndMeterValues texts, another entry
            // whose resource key differs from its member name.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReadEnergy, PDRes.GetPropertyName( "DigitalStrom.ReadAllSensorAndMeterValues" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadAllSensorAndMeterValues" ) );
            // The remaining read commands use keys that match their member names.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReadSensorAndMeterValuesFromPropertyTree, PDRes.GetPropertyName( "DigitalStrom.ReadSensorAndMeterValuesFromPropertyTree" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadSensorAndMeterValuesFromPropertyTree" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReadSensorValuesFromDevice, PDRes.GetPropertyName( "DigitalStrom.ReadSensorValuesFromDevice" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadSensorValuesFromDevice" ) );
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.ReadMeterValuesFromDevice, PDRes.GetPropertyName( "DigitalStrom.ReadMeterValuesFromDevice" ), PDRes.GetPropertyDescription( "DigitalStrom.ReadMeterValuesFromDevice" ) );

            // UpdateSceneNames is the last description added before sorting.
            AddPropertyDescription( DigitalStromComponentDefinitions.TYPE, DigitalStromComponentDefinitions.UpdateSceneNames, PDRes.GetPropertyName( "DigitalStrom.UpdateSceneNames" ), PDRes.GetPropertyDescription( "DigitalStrom.UpdateSceneNames" ) );

            // Sorting runs only after every description, including the 256 generated scene
            // entries, has been added.
            SortProperties();
        }

        /// <summary>
        /// Builds the display order; it is private and is called only at the end of
        /// InitPropertyDescriptions.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties from the base class are placed before any DigitalStrom-specific
            // ordering.
            AddBasicProperties();



            // Every call below targets PropertyGroupRes.SETTINGS_CATEGORY_NAME, in an order that
            // differs from registration: AcceptAllCertificates, for example, is registered before
            // Server but appears here after Pasword. Scene commands, Sp entries, diagnostics and
            // read commands get no position in this list.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.Channels );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.UserDefinedActions );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.UserDefinedStates );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.States );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.Server );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.Port );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.User );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.Pasword );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.AcceptAllCertificates );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.Timeout );
            // The value refresh switch comes first, followed by the three readout intervals.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.UpdateValues );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.ConsumptionUpdateIntervall );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.PhysicalMeterReadoutInterval );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.PropertyTreeSensorValueUpdateInterval );

            // Scene value options follow the intervals in the order read unknown, update active,
            // update time.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.ReadUnknownSceneValues );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.SceneValueUpdateActive );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.SceneValueUpdateTime );

            // Sensor conversion and the undo-only scene clearing form their own small group.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.ConvertSensorValues );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.ClearScenesOnlyOnUndo );

            // The last group places scene data point options together and ends the settings list
            // with DriverOnOff.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.ReflectStateOnBidirectionalSceneDatapoints );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.CreateSceneSps );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.CreateDeviceSpecificSceneSps );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, DigitalStromComponentDefinitions.DriverOnOff );
        }
    }
}

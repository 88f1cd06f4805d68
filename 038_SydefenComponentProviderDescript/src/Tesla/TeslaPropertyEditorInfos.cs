/*
 * Registers three editor descriptors with EditorsProvider, each keyed by "TeslaComponent." plus a
 * property described in TeslaComponentPropertyDescriptions: ConnectionEditorDescriptor for
 * Connection, TeslaVehicleListEditorDescriptor for Vehicles and EditorDescriptorDistanceUnit for
 * DistanceUnit.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Tesla;

namespace Sydefen.ComponentProvider.Descriptions.Tesla
{
    public class TeslaPropertyEditorInfos
    {
        #region Initialisierung PropertyEditorInformations
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor(
                "TeslaComponent.Connection",
                typeof(ConnectionEditorDescriptor),
                null
            );
            EditorsProvider.Singleton.RegisterEditorDescriptor(
                "TeslaComponent.Vehicles",
                typeof(TeslaVehicleListEditorDescriptor),
                null
            );
            EditorsProvider.Singleton.RegisterEditorDescriptor(
                "TeslaComponent.DistanceUnit",
                typeof(EditorDescriptorDistanceUnit),
                null
            );
        }
        #endregion
    }
}

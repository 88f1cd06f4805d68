/*
 * Gives this partial class a public constructor that takes no arguments and runs no code.
 */
namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaVehiclesSharedPropertyCandidateListTrimmer {
        public TeslaVehiclesSharedPropertyCandidateListTrimmer() { }
    }
}

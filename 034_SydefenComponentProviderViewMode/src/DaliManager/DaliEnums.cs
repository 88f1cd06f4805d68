/*
 * Enumerations for the DALI manager: which test list a model holds, numbered flag positions in a
 * test response, and device kinds split into passed, failed and undefined.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
    public enum DaliModelType
    {
        History,
        Pending,
        Passed,
        NotPassed
    }

    /// <summary>
    /// Numbers are set explicitly and run 7 to 12 and 15 to 23, leaving 13 and 14 unassigned, so
    /// reordering members keeps their values.
    /// </summary>
    public enum DaliTestResponseBitPositions
    {
        IsResultRequest = 7,
        WasFunctionTest = 8,
        WasPartialDurationTest = 9,
        WasDurationTest = 10,
        AtLeastOneError = 11,
        BattRequestDone = 12,
        NotValid = 15,
        ErrorCircuit = 16,
        ErrorBatteryInsufficient = 17,
        ErrorBattery = 18,
        ErrorEmergencyLight = 19,
        ErrorFunctionalTestNotStarted = 20,
        ErrorDurationTestNotStarted = 21,
        ErrorFunctionalTestFailed = 22,
        ErrorDurationTestFailed = 23
    }

    public enum DeviceTypeExtended
    {
        EmergencyLuminairePassed,
        EmergencyLuminaireFailed,
        EmergencyLuminaireUndefined,
        ExitSignPassed,
        ExitSignFailed,
        ExitSignUndefined,
        EmergencyLightConverterPassed,
        EmergencyLightConverterFailed,
        EmergencyLightConverterUndefined,
    }
}

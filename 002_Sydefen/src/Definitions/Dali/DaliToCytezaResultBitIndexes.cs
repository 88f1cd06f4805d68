namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Bit positions of a DALI test result word as the gateways' results are brought to it (the
    /// layout the DALI manager's result decoder reads): bits 0-5 the address less one, 7 a result
    /// request, 8 function test, 9 partial duration test, 10 duration test, 11 at least one error,
    /// 12 battery request, 15 not valid, 16-23 the failures, 24-31 the battery value.
    /// </summary>
    public enum DaliToCytezaResultBitIndexes
    {
        FUNCTION_TEST_RESULT = 8,
        DURATION_TEST_RESULT = 10,
        EBB_TESTRESULT = 12,
        FAILUREMASK_INDEX_FAILURE_CIRCUIT_ERROR = 16,
        FAILUREMASK_INDEX_BATTERY_INSUFFICIENT = 17,
        FAILUREMASK_INDEX_BATTERY_ERROR = 18,
        FAILUREMASK_INDEX_EMERGENCY_LIGHTING_ERROR = 19,
        FAILUREMASK_INDEX_FUNCTIONTEST_NOT_STARTED = 20,
        FAILUREMASK_INDEX_DURATIONTEST_NOT_STARTED = 21,
        FAILUREMASK_INDEX_FUNCTIONTEST_FAILED = 22,
        FAILUREMASK_INDEX_DURATIONTEST_FAILED = 23
    }
}

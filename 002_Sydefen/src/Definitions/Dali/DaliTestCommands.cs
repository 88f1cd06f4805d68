namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Tests a DALI emergency-lighting device runs. The DALI component sends the number of the test
    /// as the command of most gateways (None 0 stops the running test).
    /// </summary>
    public enum DaliTestCommands
    {
        /// <summary>
        /// No test.
        /// </summary>
        None,
        StartFunctionTest,
        StartDurationTest,
        BatteryCheck,
        /// <summary>
        /// A partial duration test (the battery discharged for part of the rated time).
        /// </summary>
        PartialTest,
        /// <summary>
        /// A test of a record whose kind is not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// A running test stopped on request (the stop trigger, a stopped batch).
        /// </summary>
        Stop,
        /// <summary>
        /// The device is in emergency operation (a state message, not a test started here).
        /// </summary>
        EmergencyMode,
        /// <summary>
        /// A batch of tests from a list the DALI manager sent (StartTestsFromHistory).
        /// </summary>
        CustomList,
        // The names the DALI manager's views and records give the same tests.
        FunctionTest = StartFunctionTest,
        FunctionalTest = StartFunctionTest,
        DALI_FT = StartFunctionTest,
        DurationTest = StartDurationTest,
        DALI_DT = StartDurationTest,
        PartialDurationTest = PartialTest,
        DALI_PT = PartialTest,
        BatteryTest = BatteryCheck,
        BatterieTest = BatteryCheck,
        BatteryStateRequest = BatteryCheck,
        DALI_BT = BatteryCheck,
        BattStateRequest = BatteryCheck,

        // The DALI component's names of the same tests and states, from its several versions.
        NoTest = None,
        none = None,
        Undefined = None,
        Invalid = None,
        DaliTestInvalid = None,
        TestStopped = Stop,
        FuncTest = StartFunctionTest,
        FT = StartFunctionTest,
        FUNCTIONAL = StartFunctionTest,
        Functional = StartFunctionTest,
        EmergencyLightFunction = StartFunctionTest,
        FuncDur = StartDurationTest,
        DT = StartDurationTest,
        DISCHARGE = StartDurationTest,
        Duration = StartDurationTest,
        EmergencyDuration = StartDurationTest,
        PartDur = PartialTest,
        PT = PartialTest,
        PARTIAL_DURATION = PartialTest,
        PartialDuration = PartialTest,
        EmergencyPartialDuration = PartialTest,
        Batt_Check = BatteryCheck,
        ST = BatteryCheck,
        BATTERY = BatteryCheck,
        BatteryRequest = BatteryCheck,
        PeriodicBatteryChargeTest = BatteryCheck
    }
}

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Steps of a partial duration test of a DALI device: a duration test started, stopped after
    /// the channel's partial duration time, then a battery check whose value decides the result.
    /// The versions of the DALI component name each step under several names.
    /// </summary>
    public enum PartialDurationTestStates
    {
        /// <summary>
        /// No partial duration test runs.
        /// </summary>
        Idle,
        /// <summary>
        /// The duration test of a partial test is asked for; not confirmed by the device yet.
        /// </summary>
        Startup,
        /// <summary>
        /// The duration test runs; the partial duration timer waits for its end.
        /// </summary>
        DuractionTest,
        /// <summary>
        /// The discharge was stopped; the battery check after it runs, and its value ends the
        /// partial test.
        /// </summary>
        DurationTestBatteryCheck,
        /// <summary>
        /// The discharge is being stopped and checked.
        /// </summary>
        DurationTestDischargeCheck,

        IDLE = Idle,
        NotRunning = Idle,
        NoPartailyTestInProgress = Idle,
        PartialDurationInitiateStarted = Startup,
        PartTestTimerRunning = DuractionTest,
        PartialDurationStarted = DuractionTest,
        BattCheckTestInProgress = DurationTestBatteryCheck,
        CheckingBatCharge = DurationTestBatteryCheck,
        WaitForNextTimer = DurationTestBatteryCheck
    }
}

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The same result word under the names of another version of the DALI component: a gateway
    /// that reports only a lamp and an emergency test failure gets its word built from these.
    /// </summary>
    public enum DaliTestResultDataPoint
    {
        /// <summary>
        /// An external request for the test result, not a result.
        /// </summary>
        TestStarted = 7,
        /// <summary>
        /// The device ran its (function) test.
        /// </summary>
        Apparated = 8,
        AnyFailureTestResult = 11,
        InvalidTestResult = 15,
        LampFailure = 19,
        EmergencyTestlFailed = 22
    }
}

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Kind of the bus object a DALI message of the message log came from or went to.
    /// </summary>
    public enum DaliCytezaObjectTypes
    {
        Unknown,
        DeviceGroupState,
        DeviceTestTrigger,
        DaliTestTrigger,
        DaliTestState,
        DaliTestResult,
        DaliPushButtonState,
        RemoteProcedureCall
    }
}

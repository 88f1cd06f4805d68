namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The OCPP version a charge point speaks. The channel editor names them v16/v201, the
    /// local controller V16/V20; each pair is one value.
    /// </summary>
    public enum Version
    {
        V16,
        v16 = V16,
        V20,
        v201 = V20,
    }
}

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// The direction of a Homematic channel (sender, receiver), None when the central unit names
    /// none, NA for a datapoint.
    /// </summary>
    public enum Directions
    {
        None,
        Sender,
        Receiver,
        NA
    }
}

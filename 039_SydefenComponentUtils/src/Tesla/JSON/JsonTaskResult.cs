namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The result of a command and, when it failed, the reason the car gave.
    /// </summary>
    public class JsonTaskResult
    {
        public bool result { get; set; }

        public string reason { get; set; }
    }
}

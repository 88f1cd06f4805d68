namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The answer of a command: {"response": {"result": true, "reason": ""}}.
    /// </summary>
    public class JsonTaskResponse
    {
        public JsonTaskResult response { get; set; }
    }
}

namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The answer of the mobile access request: {"response": true}.
    /// </summary>
    public class JsonMobileEnabled
    {
        public bool? response { get; set; }
    }
}

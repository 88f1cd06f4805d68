namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Body of POST /veldaza/api/devices/{id}: the action (a name of Actions) and its value
    /// (a number, or a colour object for Color), none for On and Off.
    /// </summary>
    public class ActionRequest
    {
        public string Action { get; set; }
        public object Value { get; set; }
    }
}

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Body of PUT /api/v1/values/{id}: the action (a name of Actions) and its value
    /// (a number, or a colour object for setColor), none for on and off.
    /// </summary>
    public class ActionRequest
    {
        public string Action { get; set; }
        public object Value { get; set; }
    }
}

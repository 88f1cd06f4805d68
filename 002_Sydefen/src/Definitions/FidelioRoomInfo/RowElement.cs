namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// One event or reservation of a reply: its fields.
    /// </summary>
    public class RowElement
    {
        public FieldsContainer Fields { get; set; }
    }
}

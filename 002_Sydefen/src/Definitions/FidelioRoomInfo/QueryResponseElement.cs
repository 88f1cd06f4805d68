namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The rows a query found.
    /// </summary>
    public class QueryResponseElement
    {
        public RowsContainer Rows { get; set; }
    }
}

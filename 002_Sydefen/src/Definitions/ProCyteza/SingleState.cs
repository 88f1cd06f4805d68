namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// One value of a device's state: what it is (queryType) and its value.
    /// </summary>
    public class SingleState
    {
        public QueryTypes queryType { get; set; }
        public object value { get; set; }
    }
}

namespace Sydefen.Definitions
{
    /// <summary>
    /// Settings that a property registers together with its editor descriptor; the descriptor gets them as the
    /// data of its Initialize. Tag carries what a property adds beyond the settings of a derived class.
    /// </summary>
    public class EditorData
    {
        public object Tag { get; set; }
    }
}

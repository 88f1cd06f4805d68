namespace Sydefen.Editor.UI
{
    /// <summary>
    /// The wait form the main form shows while a long job runs: the editors' wait form (016).
    /// </summary>
    public class WaitForm1 : Sydefen.Editors.OpcUaClient.WaitForm1
    {
    }
}

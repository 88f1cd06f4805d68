namespace Sydefen.Definitions.Controller
{
    /// <summary>
    /// The direction setting of the controller component; the property grid edits it with a button editor
    /// (EditorsProvider), the item provider serializes it as XML.
    /// </summary>
    public class ControllerDirection
    {
    }
}

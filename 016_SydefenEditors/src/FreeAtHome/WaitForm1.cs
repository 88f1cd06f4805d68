namespace Sydefen.Editors.FreeAtHome
{
    /// <summary>
    /// The wait form the free@home channel editor shows while it imports the System Access
    /// Point's configuration: the editors' wait form.
    /// </summary>
    public class WaitForm1 : Sydefen.Editors.WaitForm1
    {
    }
}

namespace Sydefen.Definitions.eSankey
{
    /// <summary>
    /// When the eSankey chart takes its channel values: on its trigger input, cyclically (every
    /// TriggerInterval seconds), or both; in the order of the trigger editor's texts.
    /// </summary>
    public enum eSankeyTrigger
    {
        Input,
        Cyclic,
        InputAndCyclic
    }
}

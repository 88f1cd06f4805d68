namespace Sydefen.Definitions.Enums
{
    /// <summary>
    /// Options of a component property.
    /// </summary>
    public enum ePropertyOptions : ushort
    {
        /// <summary>The property can be changed while the solution runs.</summary>
        ERUNTIMEPROPERTY = 0x0001
    }
}

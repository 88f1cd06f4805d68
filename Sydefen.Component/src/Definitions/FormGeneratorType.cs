namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// How the editor builds the input of a property given to AddProperty.
    /// </summary>
    public enum FormGeneratorType : ushort
    {
        /// <summary>
        /// A fixed property of a simple type (number, text, switch).
        /// </summary>
        STATIC_SimpleType = 0
    }
}

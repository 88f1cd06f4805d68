namespace Sydefen.Definitions.SolutionConversion
{
    /// <summary>
    /// A step of the conversion of old solution files, registered for an XML path of a file type.
    /// </summary>
    public interface IXmlNodeManipulator
    {
    }
}

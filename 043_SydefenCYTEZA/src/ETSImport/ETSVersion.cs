/*
 * Version tags for ETS import: ETS6 (value 0) and Unkown (1).
 */
namespace Sydefen.CYTEZA.ETSImport
{
    public enum ETSVersion
    {
        ETS6, Unkown
    }
}

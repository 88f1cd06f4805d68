/*
 * Returns a fixed licence key string from one static method.
 */
namespace Sydefen.CYTEZA.FT12
{
    public class SerialNetKey
    {
        public static string GetLicenceKey() { return "YOUR-SERIALPORTS-LICENCE-KEY"; }

    }
}

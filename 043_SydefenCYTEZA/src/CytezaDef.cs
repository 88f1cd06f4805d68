/*
 * Defines one shared constant: a telegram archive limit of 100000.
 */
namespace Sydefen.CYTEZA
{
    public class CytezaDef
    {
        public const int MAX_TELEGRAM_ARCHIVE_COUNT = 100000;
    }
}

/*
 * One record of a received block: its identifier digit and accumulated text.
 */
namespace Sydefen.Utils.ESPA444
{
    public class Record
    {
        public RecordTypesDataIdentifier RecordType;
        public string Data = "";
    }
}

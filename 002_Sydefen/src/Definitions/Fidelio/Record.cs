using System.Collections.Generic;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A FIAS record: its two-character record id (GI check-in, GO check-out, GC guest change,
    /// XL message, LS link start, ...) and its fields.
    /// </summary>
    public class Record
    {
        public string recordID;
        public List<Field> fields = new List<Field>();

        public Record()
        {
        }

        public Record(string recordID, List<Field> fields)
        {
            this.recordID = recordID;
            this.fields = fields ?? new List<Field>();
        }
    }
}

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A field of a FIAS record: its two-character field id (RN room number, G# reservation
    /// number, DA date, TI time, ...) and its value.
    /// </summary>
    public class Field
    {
        public string fieldID;
        public string value;

        public Field()
        {
        }

        public Field(string fieldID, string value)
        {
            this.fieldID = fieldID;
            this.value = value;
        }
    }
}

using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// The four class-of-service points of a room: their names (empty: the translated default) and
    /// the values each sends when its class is set (On) or left (Off).
    /// </summary>
    [Serializable]
    public class ClassOfServiceSettings : ICloneable
    {
        public string SpNameBarred { get; set; } = "";
        public string SpNameLocal { get; set; } = "";
        public string SpNameNational { get; set; } = "";
        public string SpNameNoRestrictions { get; set; } = "";

        public DataPointDataEdit BarredOnValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(true));
        public DataPointDataEdit BarredOffValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(false));
        public DataPointDataEdit LocalOnValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(true));
        public DataPointDataEdit LocalOffValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(false));
        public DataPointDataEdit NationalOnValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(true));
        public DataPointDataEdit NationalOffValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(false));
        public DataPointDataEdit NoRestrictionsOnValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(true));
        public DataPointDataEdit NoRestrictionsOffValue { get; set; } = new DataPointDataEdit(new DataPointBooleanValue(false));

        public object Clone()
        {
            ClassOfServiceSettings clone = (ClassOfServiceSettings)MemberwiseClone();
            clone.BarredOnValue = (DataPointDataEdit)BarredOnValue.Clone();
            clone.BarredOffValue = (DataPointDataEdit)BarredOffValue.Clone();
            clone.LocalOnValue = (DataPointDataEdit)LocalOnValue.Clone();
            clone.LocalOffValue = (DataPointDataEdit)LocalOffValue.Clone();
            clone.NationalOnValue = (DataPointDataEdit)NationalOnValue.Clone();
            clone.NationalOffValue = (DataPointDataEdit)NationalOffValue.Clone();
            clone.NoRestrictionsOnValue = (DataPointDataEdit)NoRestrictionsOnValue.Clone();
            clone.NoRestrictionsOffValue = (DataPointDataEdit)NoRestrictionsOffValue.Clone();
            return clone;
        }
    }
}

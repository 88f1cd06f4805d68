using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A culture kept by its LCID, so it can be serialized with the project; Ci gives the culture
    /// (the format of numbers and dates a component writes).
    /// </summary>
    [Serializable]
    public class CultureInfoSurrogate
    {
        #region Attributes
        [NonSerialized]
        private CultureInfo _Ci;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// LCID of the culture (CultureInfo.LCID).
        /// </summary>
        public int LCID { get; set; }

        [XmlIgnore]
        public CultureInfo Ci
        {
            get
            {
                if (_Ci == null || _Ci.LCID != LCID)
                {
                    _Ci = CultureInfo.GetCultureInfo(LCID);
                }
                return _Ci;
            }
            set
            {
                _Ci = value;
                LCID = value.LCID;
            }
        }
        #endregion Properties

        #region Methods
        public static CultureInfoSurrogate Create(int lcid)
        {
            return new CultureInfoSurrogate() { LCID = lcid };
        }

        public override string ToString()
        {
            return Ci.DisplayName;
        }
        #endregion Methods

        /// <summary>
        /// Converts a surrogate to and from the culture's name (e.g. "de-DE").
        /// </summary>
        public class CultureInfoSurrogateConverter : System.ComponentModel.TypeConverter
        {
            public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
            }

            public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string name = value as string;
                return name != null ? Create(CultureInfo.GetCultureInfo(name).LCID) : base.ConvertFrom(context, culture, value);
            }

            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                CultureInfoSurrogate surrogate = value as CultureInfoSurrogate;
                return destinationType == typeof(string) && surrogate != null ? surrogate.Ci.Name : base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}

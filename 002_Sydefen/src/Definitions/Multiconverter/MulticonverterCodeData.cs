using System;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// The code of a multiconverter: the Parse method in C# and in Visual Basic, which of the two
    /// is compiled, and the password that guards editing it.
    /// </summary>
    [Serializable]
    public class MulticonverterCodeData
    {
        private string _cSharpCode = string.Empty;
        private string _vbCode = string.Empty;
        private bool _visualBasic;
        private string _pwd = string.Empty;
        /// <summary>
        /// Made once per data object and kept with it, so a password encrypted with it can be
        /// decrypted after the data was stored and loaded again.
        /// </summary>
        private string _key = Guid.NewGuid().ToString("N");

        public MulticonverterCodeData()
        {
        }

        public MulticonverterCodeData(string cSharpCode, string vbCode)
        {
            _cSharpCode = cSharpCode;
            _vbCode = vbCode;
        }

        public string CSharpCode
        {
            get { return _cSharpCode; }
            set { _cSharpCode = value; }
        }

        public string VBCode
        {
            get { return _vbCode; }
            set { _vbCode = value; }
        }

        /// <summary>
        /// True when the Visual Basic code is compiled, false for the C# code.
        /// </summary>
        public bool VisualBasic
        {
            get { return _visualBasic; }
            set { _visualBasic = value; }
        }

        /// <summary>
        /// The password asked for before the code is edited; empty means none.
        /// </summary>
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }

        /// <summary>
        /// The key the owner encrypts the password with when it stores it.
        /// </summary>
        public string GetKey()
        {
            return _key;
        }
    }
}

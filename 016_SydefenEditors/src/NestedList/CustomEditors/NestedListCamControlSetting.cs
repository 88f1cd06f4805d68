/*
 * Holds one camera connection setting: an address, a camera type, a user name and a password, each
 * kept in a plain field behind a get/set property that accepts any value without checks. Clone
 * copies all four values into a new instance, and ToString shows only the address.
 */
using Sydefen.Definitions.NestedList;

namespace Sydefen.Editors.NestedList.CustomEditors
{
    public class NestedListCamControlSetting
    {
        #region Properties

        private string _Url = string.Empty;
        /// <summary>
        /// A new instance starts as CameraType.Invalid until a type is assigned.
        /// </summary>
        private CameraType _CameraTyp = CameraType.Invalid;
        private string _UserName = string.Empty;
        private string _Password = string.Empty;

        public string Url
        {
            get { return _Url; }
            set
            {
                _Url = value;
            }
        }

        public CameraType CameraTyp
        {
            get { return _CameraTyp; }
            set
            {
                _CameraTyp = value;
            }
        }

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
            }
        }

        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
            }
        }

        #endregion

        #region Clone and ToString

        /// <summary>
        /// Returns object, so callers must cast the result back to NestedListCamControlSetting.
        /// </summary>
        public object Clone()
        {
            NestedListCamControlSetting ncs = new NestedListCamControlSetting();
            ncs.Url = this.Url;
            ncs.CameraTyp = this.CameraTyp;
            ncs.UserName = this.UserName;
            ncs.Password = this.Password;

            return ncs;
        }

        /// <summary>
        /// The display text is just Url, so a fresh instance shows as an empty string.
        /// </summary>
        public override string ToString()
        {
            return Url;
        }

        #endregion

    }
}

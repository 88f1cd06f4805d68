using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Drawing.Design;
using Sydefen.UI.Common;

namespace Sydefen.Editors.Common
{
    /// <summary>
    /// Beschreibt einen Dialog zum aktuellen Profil der Gerätekofiguration
    /// </summary>
    public partial class DeviceProfileWizzard : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DeviceProfileWizzard()
        {
            // Builds the localized controls; the OK and Cancel buttons close a modal dialog with
            // their DialogResult.
            InitializeComponent();
        }
    }
}

using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Form wich is showned to ask for optional conditions
    /// </summary>
    public partial class EIBImportOptions : XtraForm
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EIBImportOptions()
        {
            // The checkbox defaults and captions come from the form's resources.
            InitializeComponent();
        }

        /// <summary>
        /// Indicates the value for import not connected objects
        /// </summary>
        public bool ImportNotConnectedObjects
        {
            // Reads the live checkbox, so the value is only meaningful while the form is not yet
            // disposed, typically right after ShowDialog returns OK.
            get { return this.chkImportNotConnectedObjects.Checked; }
        }

        /// <summary>
        /// Inidicates the value of overwrite manually changed
        /// </summary>
        public bool OverwriteManuallyChangedTypes
        {
            // Like ImportNotConnectedObjects, this reflects the checkbox state and has to be read
            // before the form is disposed.
            get { return this.chkOverwriteManualChangedEisTypes.Checked; }
        }
    }
}

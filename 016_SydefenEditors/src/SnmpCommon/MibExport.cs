/*
 * Dialog for choosing how to export a MIB. Each export button stores its own flag value and the
 * typed name, and closes the dialog with OK. Cancel closes it with Cancel and leaves both fields
 * unchanged.
 */
using System;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.SnmpCommon
{
    public partial class MibExport : XtraForm
    {
        public MibExport()
        {
            InitializeComponent();
        }

        private void simpleButton_ExportParentName_Click(object sender, EventArgs e)
        {
            ExportWithFullOID = false;
            MibName = textEdit_MibName.Text;
        }

        private void simpleButton_ExportObjectId_Click(object sender, EventArgs e)
        {
            ExportWithFullOID = true;
            MibName = textEdit_MibName.Text;
        }
    }
}

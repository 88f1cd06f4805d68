/*
 * Popup panel for editing a MibModuleIdentity. It keeps a private clone as its working copy and
 * fills the text boxes from it on Load. OK writes every box back into the copy and accepts the
 * owning popup, while Cancel cancels the popup without writing anything.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions.Snmp;

namespace Sydefen.Editors.SnmpCommon
{
    public partial class SnmpIdentityUserControl : UserControl
    {
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        private MibModuleIdentity _Identity;
        /// <summary>
        /// Both accessors clone, so neither the caller's object nor the working copy is ever
        /// shared. A null value makes the setter throw.
        /// </summary>
        public MibModuleIdentity Identity
        {
            get { return _Identity.Clone() as MibModuleIdentity; }
            set { _Identity = value.Clone() as MibModuleIdentity; }
        }

        public SnmpIdentityUserControl()
        {
            InitializeComponent();
            this.Load += SnmpIdentityUserControl_Load;
        }

        /// <summary>
        /// Load is raised when the control is first shown, so Identity must be set before that
        /// first display.
        /// </summary>
        private void SnmpIdentityUserControl_Load(object sender, EventArgs e) {

            textBox_ContactInfo.Text = _Identity.contactInfo;
            textBox_Description.Text = _Identity.description;
            textBox_LastUpdated.Text = _Identity.lastUpdated;
            textBox_Name.Text = _Identity.name;
            textBox_ObjectId.Text = _Identity.objectId;
            textBox_Organziation.Text = _Identity.organization;
            textBox_Revision.Text = _Identity.revision;
            textBox_RevisionDescription.Text = _Identity.revisionDescription;

        }

        private void button_OK_Click(object sender, EventArgs e) {
            _Identity.contactInfo= textBox_ContactInfo.Text;
            _Identity.description= textBox_Description.Text;
            _Identity.lastUpdated= textBox_LastUpdated.Text;
            _Identity.name= textBox_Name.Text;
            _Identity.objectId= textBox_ObjectId.Text;
            _Identity.organization= textBox_Organziation.Text;
            _Identity.revision= textBox_Revision.Text;
            _Identity.revisionDescription= textBox_RevisionDescription.Text;

            // OwnerEdit must be assigned before either button is clicked, or these calls throw.
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

    }
}

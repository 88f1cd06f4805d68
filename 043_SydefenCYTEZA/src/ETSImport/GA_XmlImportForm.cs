/*
 * Options dialog for an import. A radio group picks the group address structure and a check box
 * picks whether manually changed types are overwritten. The caller reads both choices through the
 * two getters once the OK button has closed the form.
 */
namespace Sydefen.CYTEZA.ETSImport {
    using System;
    using System.Windows.Forms;
    using Sydefen.Definitions;

    public partial class GA_XmlImportForm : DevExpress.XtraEditors.XtraForm {
        public GA_XmlImportForm() {
            this.InitializeComponent();
            // Index 1 maps to eThreeLevel in GetAddressStructure, so three-level is the default
            // choice.
            this.radioGrpAddrStruct.SelectedIndex = 1;// 3 Level
        }

        public bool GetOverrideDPTsMode() {
            return this.chkOverwriteManualChangedEisTypes.Checked;
        }

        public ETSDef.GroupAddressStructure GetAddressStructure() {
            ETSDef.GroupAddressStructure retValue = ETSDef.GroupAddressStructure.eUnknown;
            try {
                // Index 0 is two-level, 1 is three-level and 2 is free; no selection (-1) or any
                // other index leaves eUnknown.
                switch (this.radioGrpAddrStruct.SelectedIndex) {
                    case 0: retValue = ETSDef.GroupAddressStructure.eTwoLevel;
                        break;
                    case 1: retValue = ETSDef.GroupAddressStructure.eThreeLevel;
                        break;
                    case 2: retValue = ETSDef.GroupAddressStructure.eFree;
                        break;
                    default:
                        break;
                }
            } catch (Exception e) {
                SimpleTrace.DebugError(e.ToString());
            }

            return retValue;
        }
    }
}

/*
 * Edits a DriverAndDeviceConfig inside a popup owned by a PopupContainerEdit. Setting EditValue
 * copies the given config and loads its fields into the check box, the IP text box and the port,
 * rack, slot and MPI spinners. OK writes the controls back into that copy and then closes the
 * popup; Cancel closes it without writing anything back.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.Profibus;

namespace Sydefen.Editors.Profibus
{
    public partial class DriverUserControl : UserControl
    {
        /// <summary>
        /// Must be assigned before OK or Cancel is clicked, because both handlers call into it to
        /// close the popup.
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        private DriverAndDeviceConfig Config = new DriverAndDeviceConfig();

        public DriverUserControl()
        {
            InitializeComponent();
        }

        public DriverAndDeviceConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                if (value != null)
                {
                    // Stores a clone, so the controls write into this working copy and never into
                    // the caller's object; the getter returns the working copy itself.
                    Config = (DriverAndDeviceConfig)value.Clone();
                }
                else
                {
                    Config = new DriverAndDeviceConfig();
                }
                FillControl();
            }
        }

        private void FillControl()
        {
            // Only ETHERNET checks the box; any other interface leaves it unchecked.
            chkIbh.Checked = Config.Interface == Interface.ETHERNET ? true : false;

            textEdit_IBHIp.Text = Config.IbhLinkIp;
            spinEdit_IBHPort.Value = Config.IbhLinkPort;

            numericUpDown_IBHRack.Value = Config.IbhRack;
            numericUpDown_IBHSlot.Value = Config.IbhSlot;
            numericUpDown_IBHMPI.Value = Config.IbhMpi;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            if (chkIbh.Checked)
            {
                Config.Interface = Interface.ETHERNET;
            }

            Config.IbhLinkIp = textEdit_IBHIp.Text;
            Config.IbhLinkPort = (ushort)spinEdit_IBHPort.Value;

            Config.IbhRack = (byte)numericUpDown_IBHRack.Value;
            Config.IbhSlot = (byte)numericUpDown_IBHSlot.Value;
            Config.IbhMpi = (byte)numericUpDown_IBHMPI.Value;


            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        private void ShowSelectedOptionsTab()
        {
            if (chkIbh.Checked)
            {
                tabCrtlService.SelectedTabPage = tabPage_IBH;
            }
        }

        private void chkProwl_CheckedChanged(object sender, EventArgs e)
        {
            // Switches to the IBH tab only when the box becomes checked; unchecking it leaves the
            // selected tab as it is.
            if (chkIbh.Checked)
            {
                ShowSelectedOptionsTab();
            }
        }

    }
}

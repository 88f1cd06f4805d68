using System;
using System.Windows.Forms;
using Sydefen.Definitions.Koubachi;

namespace Sydefen.Editors.Koubachi
{
    /// <summary>
    /// Dialog of the Koubachi devices and plants: the name of each channel's data points, its kind,
    /// the product a device is, the device's id and the plant's id.
    /// </summary>
    public class KoubachiChannelListEditorForm : ChannelGridEditorForm<KoubachiChannelList, KoubachiChannel>
    {
        private KoubachiLoginData _LoginData;

        public KoubachiChannelListEditorForm()
            : base("Koubachi")
        {
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ChannelType)), ValueType = typeof(ChannelType) }, "ChannelType", "Kind");
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ProductType)), ValueType = typeof(ProductType) }, "ProductType", "Product");
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceId", "Device ID");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "PlantId", "Plant ID");
        }

        /// <summary>
        /// The entries of the dialog; the list's login is handed on as it came.
        /// </summary>
        public new KoubachiChannelList EditValue
        {
            get
            {
                KoubachiChannelList list = base.EditValue;
                list.LoginData = _LoginData;
                return list;
            }
            set
            {
                _LoginData = value?.LoginData;
                base.EditValue = value;
            }
        }
    }
}

using System;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.LightwareModular;

namespace Sydefen.Editors.LightwareModular
{
    /// <summary>
    /// Dialog of the Lightware modular devices: the name, serial number, IP address and whether a
    /// device is an input or an output. The list's names that may not be given are handed on as
    /// they came.
    /// </summary>
    public class DevicesForm : ChannelGridEditorForm<LightwareModularDeviceList, LightwareModularDevice>
    {
        private StringList _UnallowedNames;

        public DevicesForm()
            : base("Lightware modular")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Serial", "Serial");
            AddColumn(new DataGridViewTextBoxColumn(), "IpAddress", "IP address");
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(Types)), ValueType = typeof(Types) }, "ProductType", "Kind");
        }

        public new LightwareModularDeviceList EditValue
        {
            get
            {
                LightwareModularDeviceList list = base.EditValue;
                list.UnallowedNames = _UnallowedNames ?? list.UnallowedNames;
                return list;
            }
            set
            {
                _UnallowedNames = value?.UnallowedNames;
                base.EditValue = value;
            }
        }
    }
}

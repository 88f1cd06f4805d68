using System.Windows.Forms;
using Sydefen.Definitions.PhillipsHue;

namespace Sydefen.Editors.PhillipsHue
{
    /// <summary>
    /// Dialog of the Hue bridge's lamps: the name of each lamp's data points and its number at the bridge.
    /// </summary>
    public class PhillipsHueLampListEditorForm : ChannelGridEditorForm<PhillipsHueChannelList, PhillipsHueChannel>
    {
        private PhillipsHueServerData _ServerData;

        public PhillipsHueLampListEditorForm()
            : base("Philips Hue lamps")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Number", "Number");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "LampName", "Lamp name");
        }

        /// <summary>
        /// The entries of the dialog; the list's ServerData is handed on as it came.
        /// </summary>
        public new PhillipsHueChannelList EditValue
        {
            get
            {
                PhillipsHueChannelList list = base.EditValue;
                list.ServerData = _ServerData;
                return list;
            }
            set
            {
                _ServerData = value?.ServerData;
                base.EditValue = value;
            }
        }
    }
}

using System.Windows.Forms;
using Sydefen.Definitions.PhillipsHue;

namespace Sydefen.Editors.PhillipsHue
{
    /// <summary>
    /// Dialog of the Hue bridge's scenes: the name of each scene's data point and its id at the bridge.
    /// </summary>
    public class PhillipsHueScenesListEditorForm : ChannelGridEditorForm<PhillipsHueSceneList, PhillipsHueScene>
    {
        private PhillipsHueServerData _ServerData;

        public PhillipsHueScenesListEditorForm()
            : base("Philips Hue scenes")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "SceneId", "Scene ID");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "SceneName", "Scene name");
        }

        /// <summary>
        /// The entries of the dialog; the list's ServerData is handed on as it came.
        /// </summary>
        public new PhillipsHueSceneList EditValue
        {
            get
            {
                PhillipsHueSceneList list = base.EditValue;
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

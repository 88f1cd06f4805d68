using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.CustomizedDevExpress;

namespace Sydefen.Editor.UI.FilesWindow
{
    /// <summary>
    /// The view of the files window: the list of the files and the button that adds one.
    /// </summary>
    public class FilesUserControl : NonTransparentXtraUserControl, IFilesView, IUserControlView
    {
        private readonly ListBox _Files = new ListBox();
        private readonly SimpleButton _Add = new SimpleButton();

        public FilesUserControl()
        {
            _Files.Dock = DockStyle.Fill;
            _Add.Dock = DockStyle.Bottom;
            _Add.Text = "Add...";
            _Add.Click += (sender, e) => OnButtonClick?.Invoke();
            Controls.Add(_Files);
            Controls.Add(_Add);
        }

        public event Action OnButtonClick;

        public XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            Enabled = !bSimulationActive;
        }

        public void ShowFiles(string[] files)
        {
            _Files.Items.Clear();
            foreach (string sFile in files)
            {
                _Files.Items.Add(Path.GetFileName(sFile));
            }
        }
    }
}

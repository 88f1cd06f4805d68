using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.UI;
using Sydefen.Utils.MediaManager;

namespace Sydefen.Editor.UI.Test
{
    /// <summary>
    /// The developer tools' test of the background media editor: the global media library's
    /// control in a window of its own.
    /// </summary>
    public class TestForm : XtraForm
    {
        private readonly MediaLibraryControl _MediaLibrary = new MediaLibraryControl();

        public TestForm()
        {
            Text = "Background media editor";
            ClientSize = new System.Drawing.Size(560, 440);
            StartPosition = FormStartPosition.CenterParent;
            _MediaLibrary.Dock = DockStyle.Fill;
            Controls.Add(_MediaLibrary);
        }

        public void SetGlobalMediaManager(GlobalMediaManager gmm)
        {
            _MediaLibrary.InitMediaLibraryControl(gmm);
        }
    }
}

/*
 * Hosts the media library layout built by InitializeComponent as an embeddable editor view:
 * UControl hands the control itself to its host, and ToggleSimulationMode locks the whole library
 * while a simulation runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Components;
using DevExpress.XtraEditors;

namespace Sydefen.Editor.UI.GlobalMediaLibraryWindow
{
    public partial class GlobalMediaLibraryUserControl : Sydefen.Editor.UI.CustomizedDevExpress.NonTransparentXtraUserControl, IGlobalMediaLibraryView
    {
        public GlobalMediaLibraryUserControl()
        {
            InitializeComponent();
        }

        #region IGlobalMediaLibraryView Members

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // Setting Enabled to false also disables every child tab and list, so no media can be
            // picked or changed until the simulation ends.
            this.Enabled = !bSimulationActive;
        }

        #endregion

        #region IUserControlView Members

        public XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(Sydefen.Definitions.UIUpdateCommand uuc, object Value)
        {
            switch (uuc)
            {
                default:
                    break;
            }
        }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public void Clear()
        {
            
        }
        #endregion
    }
}

using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.NestedList.SwitchTextEditor
{

    public partial class NestedListSwitchTextRepositoryItem : RepositoryItemPopupContainerEdit
    {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

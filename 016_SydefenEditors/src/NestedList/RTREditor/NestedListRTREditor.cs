/*
 * A DevExpress popup container edit tied to NestedListRTRRepositoryItem. The static constructor
 * registers that item's editor before the first instance is created. EditorTypeName returns the
 * item's registered name, so the editor and its properties resolve to the same registry entry.
 */
using Sydefen.Utils.WinForms;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraBars;

namespace Sydefen.Editors.NestedList.RTREditor
{
    [ToolboxItem(false)]
    public class NestedListRTREditor : PopupContainerEdit
    {

        private System.ComponentModel.IContainer components = null;

        public NestedListRTREditor() : base()
        {
        }

        public new NestedListRTRRepositoryItem Properties
        {
            get
            {
                // The "as" cast returns null when the base properties are not a
                // NestedListRTRRepositoryItem, so callers must handle null.
                return base.Properties as NestedListRTRRepositoryItem;
            }
        }

        public override string EditorTypeName
        {
            get
            {
                return NestedListRTRRepositoryItem.CustomPopupEditName;
            }
        }

        static NestedListRTREditor()
        {
            NestedListRTRRepositoryItem.RegisterCustomEdit();
        }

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

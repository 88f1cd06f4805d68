/*
 * A DevExpress popup container edit bound to NestedListSwitchTextRepositoryItem. The static
 * constructor registers the item's editor before the first instance is created, and EditorTypeName
 * returns the same registered name. Properties exposes the base properties as that item type, or
 * null when they are of another type.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Windows;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.WinForms;

namespace Sydefen.Editors.NestedList.SwitchTextEditor
{
    /// <summary>
    /// Hidden from the designer toolbox, because the editor is reached through its repository item.
    /// </summary>
    [ToolboxItem(false)]
    public class NestedListSwitchTextEditor : PopupContainerEdit
    {

        private System.ComponentModel.IContainer components = null;


        public NestedListSwitchTextEditor() : base()
        {
        }

        public new NestedListSwitchTextRepositoryItem Properties
        {
            get
            {
                return base.Properties as NestedListSwitchTextRepositoryItem;
            }
        }

        public override string EditorTypeName
        {
            get
            {
                return NestedListSwitchTextRepositoryItem.CustomPopupEditName;
            }
        }

        static NestedListSwitchTextEditor()
        {
            NestedListSwitchTextRepositoryItem.RegisterCustomEdit();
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

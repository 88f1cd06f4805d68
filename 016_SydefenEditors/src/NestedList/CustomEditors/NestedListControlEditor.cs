/*
 * A popup container editor tied to NestedListControlRepositoryItem. Its static constructor calls
 * that item's RegisterCustomEdit before any instance is built. Its Properties accessor gives typed
 * access to the base settings object. The component container is released in Dispose when it has
 * been created.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.NestedList;
using Sydefen.Editors.NestedList.CustomEditors;
using Sydefen.Editors;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;

namespace Sydefen.Editors.NestedList.CustomEditors
{
    /// <summary>
    /// Editor for the PPC ID repository
    /// </summary>
    public class NestedListControlEditor : PopupContainerEdit
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Runs once per application domain, before the first instance is created or any static
        /// member is used.
        /// </summary>
        static NestedListControlEditor() 
        {
            NestedListControlRepositoryItem.RegisterCustomEdit();
        }

        public NestedListControlEditor()
        {

        }

        /// <summary>
        /// Returns a fixed name that the editor reports as its repository item type name.
        /// </summary>
        public override string EditorTypeName
        {
            get
            {
                return "NestedListPPCIDRepositoryItem";
            }
        }

        /// <summary>
        /// The as-cast yields null if the base properties object is of another type.
        /// </summary>
        new public NestedListControlRepositoryItem Properties
        {
            get { return base.Properties as NestedListControlRepositoryItem; }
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
            components = new System.ComponentModel.Container();
        }
    }
}

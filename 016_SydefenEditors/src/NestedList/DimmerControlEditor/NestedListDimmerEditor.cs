/*
 * A DevExpress popup-container editor whose static constructor calls
 * NestedListDimmerRepositoryItem.RegisterCustomEdit once per application domain, before the first
 * instance is built. Its Properties expose the base settings typed as that repository item.
 */
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace Sydefen.Editors.NestedList.DimmerControlEditor
{
    public class NestedListDimmerEditor : PopupContainerEdit
    {
        static NestedListDimmerEditor()
        {
            NestedListDimmerRepositoryItem.RegisterCustomEdit();
        }

        public NestedListDimmerEditor()
        {
        }

        public override string EditorTypeName
        {
            get
            {
                return "NestedListControlRepositoryItem";
            }
        }

        public new NestedListDimmerRepositoryItem Properties
        {
            get
            {
                // The `as` cast yields null when the base settings object is not a
                // NestedListDimmerRepositoryItem, so callers get null rather than an exception.
                return base.Properties as NestedListDimmerRepositoryItem;
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only a managed dispose with an existing container releases the container, and the base
        /// class is then disposed in every case.
        /// </summary>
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

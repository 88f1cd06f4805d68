using DevExpress.XtraEditors;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
    /// <summary>
    /// This the editor control instance in the grid
    /// We have nothing to set here except passing back the repository item,
    /// should we need it for the RepositoryItem-EditValue type converter
    /// </summary>
    public class RTFEditor : PopupContainerEdit
    {

        /// <summary>
        /// Touching the editor class first also registers the pair, so either type can be used
        /// first.
        /// </summary>
        static RTFEditor()
        {
            RepositoryItemRTFEditor.RegisterCustomEdit();
        }

        public RTFEditor() : base()
        {
        }

        public override string EditorTypeName
        {
            get
            {
                // Has to match RepositoryItemRTFEditor.CustomPopupEditName for the framework to
                // pair the two.
                return "RepositoryItemRTFEditor";
            }
        }

        /// <summary>
        /// The repository item of this editor
        /// </summary>
        public new RepositoryItemRTFEditor Properties
        {
            get
            {
                // Gives the item as its own type; this is null if another item type was assigned.
                return base.Properties as RepositoryItemRTFEditor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}

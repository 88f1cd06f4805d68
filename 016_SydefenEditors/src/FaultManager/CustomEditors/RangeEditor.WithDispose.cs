using DevExpress.XtraEditors;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
    /// <summary>
    /// This the editor control instance in the grid
    /// We have nothing to set here except passing back the repository item,
    /// should we need it for the RepositoryItem-EditValue type converter
    /// </summary>
    public class RangeEditor : PopupContainerEdit
    {

        static RangeEditor()
        {
            // Registers the pair even when this grid editor is created before any item.
            RepositoryItemRangeEditor.RegisterCustomEdit();
        }

        public RangeEditor() : base()
        {
        }

        public override string EditorTypeName
        {
            get
            {
                // Has to match RepositoryItemRangeEditor.CustomPopupEditName for the framework to
                // pair the two.
                return "RepositoryItemRangeEditor";
            }
        }

        /// <summary>
        /// The repository item of this editor
        /// </summary>
        public new RepositoryItemRangeEditor Properties
        {
            get
            {
                // Gives the item as its own type; this is null if another item type was assigned.
                return base.Properties as RepositoryItemRangeEditor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}

using DevExpress.XtraEditors;

namespace Sydefen.Editors.NestedList.PageIdEditor
{
    /// <summary>
    /// Pop-up editor of the page a nested list node opens (its landscape page); the static
    /// constructor registers its repository item before the first instance.
    /// </summary>
    public class NestedListPPCIDEditor : PopupContainerEdit
    {
        static NestedListPPCIDEditor()
        {
            NestedListPPCIDRepositoryItem.RegisterCustomEdit();
        }

        public NestedListPPCIDEditor()
        {
        }

        /// <summary>
        /// The name the repository item registers under.
        /// </summary>
        public override string EditorTypeName
        {
            get { return NestedListPPCIDRepositoryItem.CustomPopupEditName; }
        }

        public new NestedListPPCIDRepositoryItem Properties
        {
            get { return base.Properties as NestedListPPCIDRepositoryItem; }
        }
    }
}

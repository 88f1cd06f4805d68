using DevExpress.XtraEditors;

namespace Sydefen.Editors.NestedList.DPSettingsEditor
{
    /// <summary>
    /// The grid editor of a nested list node's door phone settings: a popup container edit whose
    /// repository item is NestedListDPRepositoryItem (registered under its CustomPopupEditName).
    /// </summary>
    public class NestedListDPEditor : PopupContainerEdit
    {
        static NestedListDPEditor()
        {
            NestedListDPRepositoryItem.RegisterCustomEdit();
        }

        public override string EditorTypeName
        {
            get { return NestedListDPRepositoryItem.CustomPopupEditName; }
        }

        public new NestedListDPRepositoryItem Properties
        {
            get { return base.Properties as NestedListDPRepositoryItem; }
        }
    }
}

using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;

namespace Sydefen.Editors.NestedList.CustomEditors
{
    /// <summary>
    /// Repository of the camera settings' popup (NestedListCamControlEditPopup); see NestedListPopupRepositoryItem.
    /// </summary>
    /// 
    [UserRepositoryItem("RegisterCustomEdit")]
    public class NestedListControlRepositoryItem : NestedListPopupRepositoryItem<NestedListCamControlEditPopup, NestedListCamControlSetting>
    {
        
        /// <summary>
        /// Registered name for this editor class; the static constructor adds it under this name.
        /// </summary>
        public const string CustomPopupEditName = "NestedListPPCIDRepositoryItem";

        /// <summary>
        /// Registers the editor once, when the type is first used, so the designer can create it by
        /// name.
        /// </summary>
        static NestedListControlRepositoryItem() 
        {
            RegisterCustomEdit();
        }

        public static void RegisterCustomEdit()
        {
            // Maps the name to the editor, this repository item, the view info and a button
            // painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(NestedListControlEditor), typeof(NestedListControlRepositoryItem),
                typeof(PopupContainerEditViewInfo), new ButtonEditPainter(), true));
        }
    }
}

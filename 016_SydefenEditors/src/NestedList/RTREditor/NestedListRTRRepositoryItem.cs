using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;

namespace Sydefen.Editors.NestedList.RTREditor
{
    /// <summary>
    /// Repository of the RTR settings' popup (NestedListRTREditPopup); see NestedListPopupRepositoryItem.
    /// </summary>
    /// 
    [UserRepositoryItem("RegisterCustomEdit")]
    public class NestedListRTRRepositoryItem : NestedListPopupRepositoryItem<NestedListRTREditPopup, NestedListRTRSettings>
    {
        
        /// <summary>
        /// Registered name for this editor class; the static constructor adds it under this name.
        /// </summary>
        public const string CustomPopupEditName = "NestedListRTRRepositoryItem";

        /// <summary>
        /// Registers the editor once, when the type is first used, so the designer can create it by
        /// name.
        /// </summary>
        static NestedListRTRRepositoryItem() 
        {
            RegisterCustomEdit();
        }

        public static void RegisterCustomEdit()
        {
            // Maps the name to the editor, this repository item, the view info and a button
            // painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(NestedListRTREditor), typeof(NestedListRTRRepositoryItem),
                typeof(PopupContainerEditViewInfo), new ButtonEditPainter(), true));
        }
    }
}

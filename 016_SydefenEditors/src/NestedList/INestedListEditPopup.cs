using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.NestedList
{
    /// <summary>
    /// A list entry's popup control as NestedListPopupRepositoryItem hosts it: EditValue shows and
    /// gives back a copy of the settings; OK and Cancel raise ButtonClicked (AcceptValue tells
    /// which).
    /// </summary>
    public interface INestedListEditPopup<TSettings>
    {
        TSettings EditValue { get; set; }

        event CloseUpEventHandler ButtonClicked;
    }
}

/*
 * Registers a custom XtraEditors popup editor under the name "DataPointValueEditor". The entry
 * pairs the DataPointValueEditor control with this repository item, the popup view info, a
 * button-edit painter and the button-edit accessibility class. The static constructor calls
 * Register, so registration happens when the type is first used, and EditorTypeName returns the
 * same name so the repository item resolves to that entry.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using System.Windows.Automation.Peers;
using DevExpress.Accessibility;

namespace Sydefen.Editor.WpfControls.DataPointEditor
{
    /// <summary>
    /// The attribute names the static Register method so DevExpress design-time tooling can invoke
    /// it.
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemDataPointValueEditor : RepositoryItemPopupBase
    {
        internal const string EditorName = "DataPointValueEditor";
        /// <summary>
        /// Runs once, before the first instance or static member access, so any use of the type
        /// registers the editor first.
        /// </summary>
        static RepositoryItemDataPointValueEditor() { Register(); }
        public RepositoryItemDataPointValueEditor() : base() { }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
                    typeof(DataPointValueEditor),
                    typeof(RepositoryItemDataPointValueEditor), typeof(PopupBaseEditViewInfo),
                    new ButtonEditPainter(), true, null, typeof(ButtonEditAccessible)));
        }

        /// <summary>
        /// Must equal the name passed to Register, or the item will not match its registration.
        /// </summary>
        public override string EditorTypeName { get { return EditorName;} }
    }
}

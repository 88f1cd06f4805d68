using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
	/// <summary>
	/// Defines the ConfirmationEditor.
	/// </summary>
	public class ConfirmationEditor : PopupContainerEdit
	{
		/// <summary>
		/// Registers the repository item before any instance exists, so the editor type name
		/// resolves in the designer and at runtime.
		/// </summary>
		static ConfirmationEditor()
		{
			// Mandatory. Registers the RepositoryItemConfirmationEditor.
			RepositoryItemConfirmationEditor.RegisterCustomEdit();
		}

		/// <summary>
		/// Initializes a new instance of the ConfirmationEditor class.
		/// </summary>
		public ConfirmationEditor() : base() { }

		/// <summary>
		/// Gets the name of the editor's type defined in the Repository.
		/// </summary>
		public override string EditorTypeName
		{
			// Must match RepositoryItemConfirmationEditor.CustomPopupEditName, the name used at
			// registration.
			get { return "RepositoryItemConfirmationEditor"; }
		}

		/// <summary>
		/// Gets the repository item that specifies the editor settings.
		/// </summary>
		public new RepositoryItemConfirmationEditor Properties
		{
			get
			{
				// Null if the base properties are not a RepositoryItemConfirmationEditor.
				return base.Properties as RepositoryItemConfirmationEditor;
			}
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}

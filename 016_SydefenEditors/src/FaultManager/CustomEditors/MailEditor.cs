using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
	/// <summary>
	/// Defines the MailEditor.
	/// </summary>
	public class MailEditor : PopupContainerEdit
	{
		/// <summary>
		/// Registers the repository item before any instance exists, so the editor type name
		/// resolves.
		/// </summary>
		static MailEditor()
		{
			// Mandatory. Registers the RepositoryItemMailEditor.
			RepositoryItemMailEditor.RegisterCustomEdit();
		}

		/// <summary>
		/// Initializes a new instance of the MailEditor class.
		/// </summary>
		public MailEditor() : base() { }

		/// <summary>
		/// Gets the name of the editor's type defined in the Repository.
		/// </summary>
		public override string EditorTypeName
		{
			// Must match RepositoryItemMailEditor.CustomPopupEditName, the name used at
			// registration.
			get { return "RepositoryItemMailEditor"; }
		}

		/// <summary>
		/// Gets the repository item that specifies the editor settings.
		/// </summary>
		public new RepositoryItemMailEditor Properties
		{
			get
			{
				return base.Properties as RepositoryItemMailEditor;
			}
		}
	}
}

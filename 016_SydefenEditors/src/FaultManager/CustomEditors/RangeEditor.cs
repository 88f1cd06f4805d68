using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
	/// <summary>
	/// Defines the RangeEditor.
	/// </summary>
	public class RangeEditor : PopupContainerEdit
	{
		/// <summary>
		/// Registers the repository item before any instance exists, so the editor type name
		/// resolves.
		/// </summary>
		static RangeEditor()
		{
			// Mandatory. Registers the RepositoryItemRangeEditor.
			RepositoryItemRangeEditor.RegisterCustomEdit();
		}

		/// <summary>
		/// Initializes a new instance of the RangeEditor class.
		/// </summary>
		public RangeEditor() : base() { }

		/// <summary>
		/// Gets the name of the editor's type defined in the Repository.
		/// </summary>
		public override string EditorTypeName
		{
			// Must match the name RepositoryItemRangeEditor registers under.
			get { return "RepositoryItemRangeEditor"; }
		}

		/// <summary>
		/// Gets the repository item that specifies the editor settings.
		/// </summary>
		public new RepositoryItemRangeEditor Properties
		{
			get
			{
				return base.Properties as RepositoryItemRangeEditor;
			}
		}
	}
}

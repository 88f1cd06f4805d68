namespace Sydefen.Editors
{
	using DevExpress.XtraEditors.Repository;


	/// <summary>
	/// Ist ein PropertyBrowserEditor, der für das Bearbeiten von Farbes zuständig ist.
	/// </summary>
	public class RepositoryItemColorEditSydefen : RepositoryItemColorEdit
	{
		/// <summary>
		/// Adds no behaviour yet; it gives color properties a type of their own.
		/// </summary>
		public RepositoryItemColorEditSydefen() : base()
		{
		}
	}
}

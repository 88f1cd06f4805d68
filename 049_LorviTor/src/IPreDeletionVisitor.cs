namespace LorviTor
{
	/// <summary>
	/// Summary description for IPreDeletionVisitor.
	/// </summary>
	public interface IPreDeletionVisitor
	{
		/// <summary>
		/// Called while the object is still whole, before it is removed.
		/// </summary>
		void VisitThis(IElement willBeDeleted);
		void VisitThis(ILink willBeDeleted);
	}
}

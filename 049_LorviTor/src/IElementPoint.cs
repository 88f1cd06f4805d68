namespace LorviTor
{
	using System.Collections;

	/// <summary>
	/// Summary description for IElementPoint.
	/// </summary>
	public interface IElementPoint : IPoint
	{
		bool IsLinked();
		IElement GetElement();
		/// <summary>
		/// Whether the point's signal is inverted; changed through CreateSetPointInversionComand.
		/// </summary>
		bool Inverted
		{
			get;
		}

		/// <summary>
		/// The links attached to this point; IsLinked tells whether there are any.
		/// </summary>
		ICollection Links
		{
			get;
		}
	}
}

namespace OutlookBar
{
	/// <summary>
	/// Used by OutlookBarCategoryItem.CalculateItemSize to choose how an item's height is measured.
	/// </summary>
	public enum CategoryLayoutTypes
	{

		/// <summary>
		/// The text of an item is shown below its image
		/// </summary>
		TextBelowImage,

		/// <summary>
		/// The text of an item is shown to the right of its image
		/// </summary>
		TextRight
	};
}

namespace OutlookBar{
	/// <summary>
	/// How do the items in the categories look? Default: Icon and text
	/// </summary>
	public enum CategoryHighlightTypes
	{
		/// <summary>
		/// Icon and text is shown
		/// </summary>
		ImageAndText,

		/// <summary>
		/// Only the icon is shown
		/// </summary>
		ImageOnly,

		/// <summary>
		/// Only the text is shown
		/// </summary>
		TextOnly
	};
}

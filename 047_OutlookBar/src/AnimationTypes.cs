namespace OutlookBar{
	/// <summary>
	/// How do animations - e.g. when categories are opening - look like?
	/// </summary>
	public enum AnimationTypes
	{
		/// <summary>
		/// Starts a little bit slower, ends a little bit faster
		/// </summary>
		FastSlow,

		/// <summary>
		/// No animation
		/// </summary>
		None,

		/// <summary>
		/// Starts a little bit faster, ends a little bit slower
		/// </summary>
		SlowFast,

		/// <summary>
		/// Moves in equal steps
		/// </summary>
		Linear
	};
}

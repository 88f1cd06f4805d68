namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// Category names used by the test attributes. Runners filter by these strings, so renaming one
	/// silently drops tests from existing filters.
	/// </summary>
	public static class TestSupportConstants
	{
		/// <summary>
		/// The category reserved for unit tests.
		/// </summary>
		/// <remarks>All tests that do not require something like an ADO.NET connection to the database,
		/// web or network access, or any other I/O operations are unit tests.</remarks>
		public const string UnitTestsCategory = "UnitTests";

		/// <summary>
		/// The category reserved for acceptance tests.
		/// </summary>
		public const string AcceptanceTestsCategory = "AcceptanceTests";

		/// <summary>
		/// The category reserved for automated system integration tests.
		/// </summary>
		public const string IntegrationTestsCategory = "IntegrationTests";

		/// <summary>
		/// The category reserved for performance tests.
		/// </summary>
		/// <seealso cref="PerformanceTestAttribute">PerformanceTestAttribute</seealso>
		public const string PerformanceTestsCategory = "PerformanceTests";

		/// <summary>
		/// The category reserved for manual tests of the user interface.
		/// </summary>
		public const string UserInterfaceTestsCategory = "UserInterfaceTests";

		/// <summary>
		/// The category reserved for smoke tests.
		/// </summary>
		public const string SmokeTestsCategory = "SmokeTests";

		/// <summary>
		/// The category reserved for tests that are excluded during local development VM builds, because they take too long
		/// (for example, awaiting realtime response from the file system watcher) or cause too many problems in a
		/// resource-constrained VM environment (such as GUI-based tests).
		/// </summary>
		public const string IgnoreOnLocalBuildCategory = "IgnoreOnLocalBuild";
	}
}

using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies performance tests (category is <see cref="TestSupportConstants.PerformanceTestsCategory">PerformanceTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.PerformanceTestsCategory" />
	/// <seealso cref="UnitTestAttribute" />
	/// <seealso cref="IntegrationTestAttribute" />
	/// <seealso cref="SmokeTestAttribute" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Experimental]
	public sealed class PerformanceTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PerformanceTestAttribute"></see> class.
		/// </summary>
		public PerformanceTestAttribute() : base(TestSupportConstants.PerformanceTestsCategory)
		{
		}
	}
}

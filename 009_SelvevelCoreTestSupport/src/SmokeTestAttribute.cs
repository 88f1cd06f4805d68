using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies smoke tests (category is <see cref="TestSupportConstants.SmokeTestsCategory">SmokeTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.SmokeTestsCategory" />
	/// <seealso cref="UnitTestAttribute" />
	/// <seealso cref="IntegrationTestAttribute" />
	/// <seealso cref="AcceptanceTestAttribute" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Stable]
	public sealed class SmokeTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SmokeTestAttribute"></see> class.
		/// </summary>
		public SmokeTestAttribute() : base(TestSupportConstants.SmokeTestsCategory)
		{
		}
	}
}

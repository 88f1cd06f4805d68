using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies system automated Integration Tests (category is <see cref="TestSupportConstants.IntegrationTestsCategory">IntegrationTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.IntegrationTestsCategory" />
	/// <seealso cref="UnitTestAttribute" />
	/// <seealso cref="AcceptanceTestAttribute" />
	/// <seealso cref="SmokeTestAttribute" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Stable]
	public sealed class IntegrationTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IntegrationTestAttribute"></see> class.
		/// </summary>
		public IntegrationTestAttribute() : base(TestSupportConstants.IntegrationTestsCategory)
		{
		}
	}
}

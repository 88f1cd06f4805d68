using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies acceptance tests (category is <see cref="TestSupportConstants.AcceptanceTestsCategory">AcceptanceTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.AcceptanceTestsCategory" />
	/// <seealso cref="SmokeTestAttribute" />
	/// <seealso cref="UnitTestAttribute" />
	/// <seealso cref="IntegrationTestAttribute" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Stable]
	public sealed class AcceptanceTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AcceptanceTestAttribute"></see> class.
		/// </summary>
		public AcceptanceTestAttribute() : base(TestSupportConstants.AcceptanceTestsCategory)
		{
		}
	}
}

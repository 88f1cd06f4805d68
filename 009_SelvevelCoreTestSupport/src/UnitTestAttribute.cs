using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies a Unit Tests (category is <see cref="TestSupportConstants.UnitTestsCategory">UnitTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.UnitTestsCategory" />
	/// <seealso cref="IntegrationTestAttribute" />
	/// <seealso cref="AcceptanceTestAttribute" />
	/// <seealso cref="SmokeTestAttribute" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Stable]
	public sealed class UnitTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnitTestAttribute"></see> class.
		/// </summary>
		public UnitTestAttribute() : base(TestSupportConstants.UnitTestsCategory)
		{
		}
	}
}

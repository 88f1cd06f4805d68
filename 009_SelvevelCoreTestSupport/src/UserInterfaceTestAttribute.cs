using System;
using NUnit.Framework;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// NUnit TestFixture attribute that identifies a manual Test of the User Interface (category is <see cref="TestSupportConstants.UserInterfaceTestsCategory">UserInterfaceTests</see>).
	/// </summary>
	/// <seealso cref="TestSupportConstants.UserInterfaceTestsCategory" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class UserInterfaceTestAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserInterfaceTestAttribute"></see> class.
		/// </summary>
		public UserInterfaceTestAttribute() : base(TestSupportConstants.UserInterfaceTestsCategory)
		{
		}
	}
}

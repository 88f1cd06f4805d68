using System;
using NUnit.Framework;
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// Marks a fixture with the IgnoreOnLocalBuild category so local builds can exclude it by
	/// category filter; not sealed, unlike the other category attributes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	[Stable]
	public class IgnoreOnLocalBuildAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IgnoreOnLocalBuildAttribute"></see> class.
		/// </summary>
		public IgnoreOnLocalBuildAttribute()
			: base(TestSupportConstants.IgnoreOnLocalBuildCategory)
		{
		}
	}
}

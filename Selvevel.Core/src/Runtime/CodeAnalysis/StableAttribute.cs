using System;

namespace Selvevel.Core.Runtime.CodeAnalysis
{
	/// <summary>
	/// Marks an API as stable: callers may rely on it not changing.
	/// </summary>
	/// <seealso cref="ExperimentalAttribute" />
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class StableAttribute : Attribute
	{
	}
}

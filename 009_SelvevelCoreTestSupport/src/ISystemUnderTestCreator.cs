/*
 * Contract for objects that build and return a system-under-test instance.
 */
using Selvevel.Core.Runtime.CodeAnalysis;

namespace Selvevel.Core.TestSupport
{
	[Experimental]
	public interface ISystemUnderTestCreator
	{
		object CreateSystemUnderTestInstance();
	}
}

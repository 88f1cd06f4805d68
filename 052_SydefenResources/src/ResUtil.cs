/*
 * Returns this library's assembly, the one UserManagerRes reads resources from.
 */
using System.Reflection;

namespace Sydefen.Resources
{
	public class ResUtil
	{
		public ResUtil()
		{
		}

		public static Assembly GetAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}
	}
}

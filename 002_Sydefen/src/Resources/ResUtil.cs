using System.Resources;
using System.Reflection;


namespace Sydefen.Resources
{
	/// <summary>
	/// Static class with useful extensions concerning resources.
	/// </summary>
	public class ResUtil
	{
        public ResUtil()
		{
		}

        public static Assembly GetAssembly()
        {
            // Returns the assembly holding this method, not the caller's.
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
	}
}

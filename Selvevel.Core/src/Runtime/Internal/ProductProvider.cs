using Selvevel.Core.Runtime;

namespace Selvevel.Core.Runtime.Internal
{
	/// <summary>
	/// Supplies a <see cref="Product"/> with its platform configuration, built from the defaults of every section.
	/// </summary>
	public class ProductProvider
	{
		/// <summary>
		/// Creates a new platform configuration with the default sections.
		/// </summary>
		public IPlatformConfiguration CreatePlatformConfiguration()
		{
			return new PlatformConfiguration();
		}
	}
}

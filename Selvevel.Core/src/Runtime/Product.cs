using System;
using Selvevel.Core.Runtime.Internal;

namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The running product; its <see cref="PlatformConfiguration"/> comes from the product provider it is made with.
	/// </summary>
	public sealed class Product
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Product"/> class.
		/// </summary>
		/// <param name="provider">Supplies the platform configuration; asked once, here.</param>
		public Product(ProductProvider provider)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}
			m_PlatformConfiguration = provider.CreatePlatformConfiguration();
		}

		/// <summary>
		/// Gets the configuration of the platform.
		/// </summary>
		public IPlatformConfiguration PlatformConfiguration
		{
			get { return m_PlatformConfiguration; }
		}

		private readonly IPlatformConfiguration m_PlatformConfiguration;
	}
}

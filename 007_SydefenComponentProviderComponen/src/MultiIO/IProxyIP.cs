/*
 * Base proxy contract with just Open and Close; the HTTP and TCP/UDP proxy interfaces extend it.
 */
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IProxyIP
	{
		void Open();
		void Close();
	}
}

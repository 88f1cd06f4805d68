using System;

namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// Locates the services of the running product by type or by id.
	/// </summary>
	public interface IServiceRegistry : IServiceProvider
	{
		bool HasService(string id);

		bool HasService(Type serviceType);

		bool HasService<T>();

		T GetService<T>();

		T GetService<T>(string id);

		bool TryGetService(string id, out object service);

		bool TryGetService(Type serviceType, out object service);

		bool TryGetService<T>(out T service);

		bool TryGetService(Type serviceType, string id, out object service);

		bool TryGetService<T>(string id, out T service);
	}
}

/*
 * Gives tests a service registry shared per thread: the first TestServiceRegistry on a thread
 * creates a Registry and passes it to ServiceRegistry.AssignInstance, later ones reuse it, and
 * disposing the last one hands it to ServiceRegistry.RemoveAssignedInstance. The inner Registry
 * keeps services by string id and by registered type, starting with the configuration sections of
 * a new Product.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selvevel.Core.Runtime;
using Selvevel.Core.Runtime.Internal;
using Selvevel.Core.Utilities.IO;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// A minimal IoC container to facilitate the unit testing of component classes.
	/// </summary>
	public class TestServiceRegistry : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TestServiceRegistry" /> class.
		/// </summary>
		public TestServiceRegistry()
		{
			// Process-wide counter, so ids stay distinct across threads.
			m_InstanceId = Interlocked.Increment(ref m_InstanceCount);
			lock (m_Lock)
			{
				// The list is thread-static, so null means no live instance on this thread and
				// this one becomes the owner; otherwise the first tracked instance's registry and
				// id are copied, e.g. instance 5, created while instance 3 is the first live one
				// on the thread, uses id 3.
				if (m_TrackedInstances == null)
				{
					m_TrackedInstances = new List<IDisposable>();
					m_Registry = new Registry();
					m_AssignedInstanceId = m_InstanceId;
					ServiceRegistry.AssignInstance(m_Registry, m_InstanceId, new NullLog());
				}
				else
				{
					var first = (TestServiceRegistry)m_TrackedInstances[0];
					m_Registry = first.m_Registry;
					m_AssignedInstanceId = first.m_AssignedInstanceId;
				}
			}
			m_TrackedInstances.Add(this);
		}

		/// <summary>
		/// Registers a named instance of type <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type of instance being registered.</typeparam>
		/// <param name="key">The identifier of the <paramref name="instance"/> to register.</param>
		/// <param name="instance">An instance of type <typeparamref name="T"/> that should be stored in the registry.</param>
		public void Add<T>(string key, T instance)
		{
			m_Registry.Add(key, instance);
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting managed resources.
		/// </summary>
		public void Dispose()
		{
			// Repeat calls stop here; once the last instance is disposed the list is null and
			// going on would throw.
			if (m_Disposed) return;
			m_TrackedInstances.Remove(this);
			lock (m_Lock)
			{
				// Only the last live instance on the thread releases the registry; e.g. with two
				// live instances, the first Dispose leaves one and the registry stays assigned.
				if (m_TrackedInstances.Count == 0)
				{
					m_TrackedInstances = null;
					ServiceRegistry.RemoveAssignedInstance(m_Registry, m_AssignedInstanceId, new NullLog());
					m_Registry = null;
				}
			}
			m_Disposed = true;
		}

		/// <summary>
		/// Every entry goes into both maps, keyed by the generic argument of Add rather than the
		/// object's runtime type.
		/// </summary>
		private class Registry : IServiceRegistry
		{
			public Registry()
			{
				// Registers the configuration root and its sections under fixed ids and their
				// interface types.
				m_Product = new Product(new ProductProvider());
				Add<IPlatformConfiguration>("selvevel.core.runtime.configuration", m_Product.PlatformConfiguration);
				Add<IPlatformCachingConfiguration>("selvevel.core.runtime.configuration.Caching", m_Product.PlatformConfiguration.Caching);
				Add<IPlatformPluginsConfiguration>("selvevel.core.runtime.configuration.Plugins", m_Product.PlatformConfiguration.Plugins);
				Add<IPlatformCommandsConfiguration>("selvevel.core.runtime.configuration.Commands", m_Product.PlatformConfiguration.Commands);
				Add<IPlatformIoCConfiguration>("selvevel.core.runtime.configuration.IoC", m_Product.PlatformConfiguration.IoC);
				Add<IPlatformPreferencesConfiguration>("selvevel.core.runtime.configuration.Preferences", m_Product.PlatformConfiguration.Preferences);
				Add<IPlatformLoggingConfiguration>("selvevel.core.runtime.configuration.Logging", m_Product.PlatformConfiguration.Logging);
				Add<IPlatformLocalizationConfiguration>("selvevel.core.runtime.configuration.Localization", m_Product.PlatformConfiguration.Localization);

				m_TemporaryDirectory = new TemporaryDirectory();
			}

			public object GetService(Type serviceType)
			{
				object instance;
				if (!TryGetService(serviceType, out instance))
				{
					throw new InvalidOperationException("Cannot locate service '" + serviceType.FullName + "'.");
				}
				return instance;
			}

			public bool HasService(string id)
			{
				return m_InstanceById.ContainsKey(id);
			}

			public bool HasService(Type serviceType)
			{
				return m_InstanceByType.ContainsKey(serviceType);
			}

			public bool HasService<T>()
			{
				return m_InstanceByType.ContainsKey(typeof(T));
			}

			public T GetService<T>()
			{
				return (T)GetService(typeof(T));
			}

			/// <summary>
			/// Throws KeyNotFoundException for an absent id and InvalidCastException when the
			/// stored object is not a T.
			/// </summary>
			public T GetService<T>(string id)
			{
				return (T)m_InstanceById[id];
			}

			public bool TryGetService(string id, out object service)
			{
				return m_InstanceById.TryGetValue(id, out service);
			}

			/// <summary>
			/// Exact type first, then the first registered type assignable to the request in
			/// enumeration order, so a request for an interface a registered type implements
			/// returns that entry.
			/// </summary>
			public bool TryGetService(Type serviceType, out object service)
			{
				if (m_InstanceByType.TryGetValue(serviceType, out service))
				{
					return true;
				}
				foreach (var entry in m_InstanceByType)
				{
					if (serviceType.IsAssignableFrom(entry.Key))
					{
						service = entry.Value;
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Exact registered type only, with no assignable fallback.
			/// </summary>
			public bool TryGetService<T>(out T service)
			{
				object instance;
				if (m_InstanceByType.TryGetValue(typeof(T), out instance))
				{
					service = (T)instance;
					return true;
				}
				service = default(T);
				return false;
			}

			public bool TryGetService(Type serviceType, string id, out object service)
			{
				throw new NotSupportedException("API Flaw, not implemented for tests.");
			}

			public bool TryGetService<T>(string id, out T service)
			{
				object instance;
				if (m_InstanceById.TryGetValue(id, out instance))
				{
					service = (T)instance;
					return true;
				}
				service = default(T);
				return false;
			}

			/// <summary>
			/// Dictionary.Add throws ArgumentException on a repeated id or a second registration
			/// under the same T.
			/// </summary>
			public void Add<T>(string id, T instance)
			{
				m_InstanceById.Add(id, instance);
				m_InstanceByType.Add(typeof(T), instance);
			}

			private readonly Product m_Product;
			private readonly TemporaryDirectory m_TemporaryDirectory;

			private readonly Dictionary<Type, object> m_InstanceByType = new Dictionary<Type, object>();
			private readonly Dictionary<string, object> m_InstanceById = new Dictionary<string, object>();
		}

		private static readonly object m_Lock = new object();
		private readonly int m_InstanceId;
		private static int m_InstanceCount;

		[ThreadStatic]
		private static List<IDisposable> m_TrackedInstances;
		private bool m_Disposed;
		private Registry m_Registry;
		private int m_AssignedInstanceId;
	}
}

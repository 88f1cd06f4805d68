using System;

namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// Holds the one <see cref="IServiceRegistry"/> of the process. An owner assigns its registry under its id and
	/// removes it again under the same id, so an owner cannot remove a registry that another one assigned.
	/// </summary>
	public static class ServiceRegistry
	{
		/// <summary>
		/// Makes <paramref name="instance"/> the registry of the process, replacing any registry assigned before.
		/// </summary>
		/// <param name="instance">The registry to assign.</param>
		/// <param name="ownerId">The id of the owner that assigns it; the same id removes it.</param>
		/// <param name="log">Where the assignment is reported.</param>
		public static void AssignInstance(IServiceRegistry instance, int ownerId, ILog log)
		{
			if (instance == null)
			{
				throw new ArgumentNullException("instance");
			}
			lock (m_Lock)
			{
				if (m_Instance != null)
				{
					log.Warn("Service registry of owner " + m_OwnerId + " replaced by the one of owner " + ownerId + ".");
				}
				m_Instance = instance;
				m_OwnerId = ownerId;
			}
			log.Debug("Service registry of owner " + ownerId + " assigned.");
		}

		/// <summary>
		/// Removes <paramref name="instance"/> when it is the assigned registry and was assigned under
		/// <paramref name="ownerId"/>; otherwise the assigned registry stays and a warning is logged.
		/// </summary>
		/// <param name="instance">The registry to remove.</param>
		/// <param name="ownerId">The id it was assigned under.</param>
		/// <param name="log">Where the removal is reported.</param>
		public static void RemoveAssignedInstance(IServiceRegistry instance, int ownerId, ILog log)
		{
			lock (m_Lock)
			{
				if (!ReferenceEquals(m_Instance, instance) || m_OwnerId != ownerId)
				{
					log.Warn("Service registry of owner " + ownerId + " is not the assigned one; nothing removed.");
					return;
				}
				m_Instance = null;
				m_OwnerId = 0;
			}
			log.Debug("Service registry of owner " + ownerId + " removed.");
		}

		private static readonly object m_Lock = new object();
		private static IServiceRegistry m_Instance;
		private static int m_OwnerId;
	}
}

using System;

namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// Hands out loggers by name or by type, optionally from a named logger repository.
	/// </summary>
	public interface ILogProvider
	{
		ILog GetLogger(string name);

		ILog GetLogger(string name, string repository);

		ILog GetLogger(Type type);

		ILog GetLogger(Type type, string repository);
	}
}

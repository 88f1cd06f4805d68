using System;

namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// Event data of a change of the runtime state, see <see cref="IStatusMessageProvider.RaiseRuntimeChanged"/>.
	/// </summary>
	public class RuntimeChangedEventArgs : EventArgs
	{
	}
}

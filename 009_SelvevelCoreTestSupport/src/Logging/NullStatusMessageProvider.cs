/*
 * Status message provider whose RaiseRuntimeChanged does nothing, so runtime-changed notifications
 * are dropped.
 */
using Selvevel.Core.Runtime;
using Selvevel.Core.Utilities;

namespace Selvevel.Core.TestSupport.Logging
{
	public sealed class NullStatusMessageProvider : IStatusMessageProvider
	{
		#region IStatusMessageProvider Members

		public void RaiseRuntimeChanged(object sender, RuntimeChangedEventArgs e)
		{
		}

		#endregion
	}
}

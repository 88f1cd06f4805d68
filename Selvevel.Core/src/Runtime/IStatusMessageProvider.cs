namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The sink that components report changes of their runtime state to.
	/// </summary>
	public interface IStatusMessageProvider
	{
		/// <summary>
		/// Reports that the runtime state of <paramref name="sender"/> changed.
		/// </summary>
		void RaiseRuntimeChanged(object sender, RuntimeChangedEventArgs e);
	}
}

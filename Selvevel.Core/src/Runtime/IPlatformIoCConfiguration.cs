namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The IoC (inversion of control) section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformIoCConfiguration
	{
	}
}

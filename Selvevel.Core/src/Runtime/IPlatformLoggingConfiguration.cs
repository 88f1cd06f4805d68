namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Logging section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformLoggingConfiguration
	{
	}
}

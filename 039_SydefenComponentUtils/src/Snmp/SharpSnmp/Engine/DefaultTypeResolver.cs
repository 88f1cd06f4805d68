using System;
using System.Reflection;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
  /// <summary>
  /// Default <see cref="ITypeResolver"/> implementation.
  /// </summary>
  public class DefaultTypeResolver : ITypeResolver
  {
    /// <summary>
    /// Loads the specified type.
    /// </summary>
    /// <param name="assembly">The loaded assembly name.</param>
    /// <param name="name">The type name.</param>
    /// <remarks>You should return a <see cref="NullMessageHandler"/> for the non-existing types.</remarks>
    /// <returns>A valid <see cref="Type" />.</returns>
    public Type Load(string assembly, string name)
    {      
      // Every name resolves to NullMessageHandler, so no requested handler type is ever actually
      // loaded.
      return typeof(NullMessageHandler);
    }

    /// <summary>   
    /// Gets the assemblies.
    /// </summary>
    /// <returns>Provider assemblies.</returns>
    public Assembly[] GetAssemblies()
    {
      // The empty array means no assemblies are offered for handler discovery.
      return new Assembly[] { };
    }
  }
}

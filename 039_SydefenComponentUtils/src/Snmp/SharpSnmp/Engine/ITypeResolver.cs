using System;
using System.Reflection;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Load resolves a type from assembly and type names, and both may be fully qualified.
    /// GetAssemblies lists the assemblies available for that lookup.
    /// </summary>
    public interface ITypeResolver
    {
        /// <summary>Load the specified assembly with specified name.</summary>
        /// <param name="assembly">Fully qualified assembly name. Can be fully qualified with culture, versioning, etc.</param>
        /// <param name="name">Type name which can be fully qualified with namespaces, etc.</param>
        /// <returns>The <see cref="T:System.Type" /> of assembly.</returns>
        System.Type Load(string assembly, string name);

        /// <summary>
        /// Gets available assemblies.
        /// </summary>
        System.Reflection.Assembly[] GetAssemblies();
    }
}

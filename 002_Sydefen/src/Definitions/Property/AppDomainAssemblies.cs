using System;
using System.Collections.Generic;
using System.Reflection;

namespace Sydefen.Definitions.Property
{
    /// <summary>
    /// The assemblies loaded into the program's domain, where types named in stored data are
    /// looked up. The list is taken once and taken again by RefreshDomainDLLs (after further
    /// assemblies were loaded).
    /// </summary>
    public class AppDomainAssemblies
    {
        private static readonly AppDomainAssemblies _Singleton = new AppDomainAssemblies();

        private List<Assembly> _SydefenDomainDLLs;

        public static AppDomainAssemblies Singleton
        {
            get { return _Singleton; }
        }

        private AppDomainAssemblies()
        {
            RefreshDomainDLLs();
        }

        public List<Assembly> SydefenDomainDLLs
        {
            get { return _SydefenDomainDLLs; }
        }

        public void RefreshDomainDLLs()
        {
            _SydefenDomainDLLs = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
        }
    }
}

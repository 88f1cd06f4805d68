using System;
using System.Collections;

using System.Reflection;
using System.IO;
using Sydefen.Definitions;

namespace Sydefen.Utils.AssemblyTools
{
	/// <summary>
	/// Loads assemblies and creates instances of their types.
	/// </summary>
    public class  AssemblyFunctions
	{
		/// <summary>
		/// Cache of assemblies loaded by file name, keyed by the exact string passed in, so
		/// different spellings of the same file load it again.
		/// </summary>
		private static Hashtable _Assemblies = new Hashtable();

		#region Public Statics

		/// <summary>
		/// Get instance from component
		/// </summary>
		/// <param name="sAssembly">[required] assembly name</param>
		/// <param name="sNamespaceType">[required] Namespace and Type</param>
		/// <returns> object</returns>

		public static Object GetInstanceFromAssembly(string sAssembly, string sNamespaceType)
		{
			Object oInstance = null;

			string sNamespace = string.Empty;
			string sType = string.Empty;

			GetTypeAndNamespace(sNamespaceType, ref sNamespace, ref sType);

			// When the type is not found, oType is null and CreateInstance throws, which is traced
			// and rethrown.
			Type oType = GetTypeFromAssembly(sAssembly, sNamespace, sType);
			try
			{
				oInstance = Activator.CreateInstance(oType);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error (string.Format("Creating Instance: Assembly: {0}, Namespace {1}, Type: {2}, Error: {3}", sAssembly, sNamespace, sType, exc.ToString()));
				throw;
			}
			return oInstance;
		}

		/// <summary>
		/// Get instance from component
		/// </summary>
		/// <param name="sAssembly">[required] assembly name</param>
		/// <param name="sNamespaceType">[required] Namespace and Type</param>
		/// <returns> object</returns>

        public static Object GetInstanceFromAssembly(string sAssembly, string sNamespaceType, Object[] oParameters)
		{
			Object oInstance = null;
			string sNamespace = string.Empty;
			string sType = string.Empty;
			GetTypeAndNamespace(sNamespaceType, ref sNamespace, ref sType);

			Type oType = GetTypeFromAssembly(sAssembly, sNamespace, sType);

			try
			{
				oInstance = Activator.CreateInstance(oType, oParameters);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
				throw;
			}
			return oInstance;
		}

		/// <summary>
		/// Get instance from component
		/// </summary>
		/// <param name="sAssembly">[required] assembly name</param>
		/// <param name="sNamespace">[required] namespace</param>
		/// <param name="sComponentType">[required] component type</param>
		/// <returns> object</returns>
        public static Object GetInstanceFromAssembly(string sAssembly, string sNamespace, string sComponentType)
        { 
            Object oInstance = null;
			Type oType = GetTypeFromAssembly(sAssembly,sNamespace,sComponentType);

            try
            {
                oInstance = Activator.CreateInstance(oType);
            }
            catch (Exception exc)
            {
				SimpleTrace.Error(string.Format( "Creating Type: Assembly: {0}, Namespace {1}, Type: {2}, Error: {3}", sAssembly, sNamespace, sComponentType, exc.ToString()));
                throw;
            }
            return oInstance;
        }

		/// <summary>
		/// Get Type from component
		/// </summary>
		/// <param name="sAssembly">[required] assembly name</param>
		/// <param name="sNamespace">[required] namespace</param>
		/// <param name="sComponentType">[required] component type</param>
		/// <returns> type</returns>

        public static Type GetTypeFromAssembly(string sAssembly, string sNamespace, string sComponentType)
        {
            Type oType = null;
            Assembly oAssembly = GetAssembly(sAssembly);
            if (oAssembly != null)
            {
                oType = oAssembly.GetType(sNamespace + "." + sComponentType);
            }
            else
            {
                // Fallback resolves by assembly-qualified name, with the file name minus extension
                // used as the assembly name.
                oType = System.Type.GetType(sNamespace + "." + sComponentType + ", " + Path.GetFileNameWithoutExtension(sAssembly));
            }

            return oType;
        }

        #endregion

		#region Public methods

		/// <summary>
		/// Get Assembly
		/// </summary>
		/// <param name="sAssembly">Name of the assembly</param>
		/// <returns>Assembly</returns>
        private static Assembly GetAssembly(string sAssembly)
        {
            Assembly oAssembly = null;

            
            if ( ! _Assemblies.ContainsKey(sAssembly) )
            {
                //  Load the assembly

                Assembly oAssemblyLoad = Assembly.GetCallingAssembly();
                string sLocation = oAssemblyLoad.Location;
				// Resolved next to the calling assembly's location; because of inlining, the
				// reported caller can vary.
				string sFilename = System.IO.Path.Combine(Path.GetDirectoryName(sLocation), sAssembly);
                // LoadFile throws if the file is missing, so the GetAssembly null branch in
                // GetTypeFromAssembly is never reached.
                oAssembly = Assembly.LoadFile(sFilename);
                
                _Assemblies[sAssembly] = oAssembly;
            }
            else
            {
                oAssembly = (Assembly)_Assemblies[sAssembly];
            }

            return oAssembly;
        }

		/// <summary>
		/// Get Namespace and Type values
		/// </summary>
		/// <param name="sNamespaceType">namespace with the type</param>
		/// <param name="sNamespace">return namespace</param>
		/// <param name="sType">return type</param>

        public static void GetTypeAndNamespace(string sNamespaceType, ref string sNamespace, ref string sType)
		{
			int nLastPeriod = sNamespaceType.LastIndexOf('.');
			// With no period the ref values are left unchanged; example: "A.B.C" gives namespace
			// "A.B" and type "C".
			if (nLastPeriod != -1)
			{
				sType = sNamespaceType.Substring(nLastPeriod + 1, sNamespaceType.Length - nLastPeriod - 1);
				sNamespace = sNamespaceType.Substring(0,nLastPeriod);
			}
		}

        public static string GetAssemblyNameContainingType(string typeName)
        {
            foreach(Assembly asm in Sydefen.Definitions.Property.AppDomainAssemblies.Singleton.SydefenDomainDLLs)
            {
                // Case-insensitive lookup; the domain list is refreshed and searched again only
                // after a miss.
                Type type = asm.GetType(typeName, false, true);
                if (type != null)
                {
                    return asm.FullName;
                }
            }
            Sydefen.Definitions.Property.AppDomainAssemblies.Singleton.RefreshDomainDLLs();
            foreach (Assembly asm in Sydefen.Definitions.Property.AppDomainAssemblies.Singleton.SydefenDomainDLLs)
            {
                Type type = asm.GetType(typeName, false, true);
                if (type != null)
                {
                    return asm.FullName;
                }
            }
            // A sentinel string is returned instead of null when no assembly holds the type.
            return "not found";
        }



		#endregion

	}
}

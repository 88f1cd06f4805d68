// Stand-in for EIBA.Interop.EtecFwk.EtecFramework, the COM class that starts the ETS database engine and opens
// ETS databases. That engine is not on this machine: starting and closing work (they hold no resources), opening
// a database fails with a COMException naming the missing engine, as the COM call does where the server is not
// registered. Callers (CYTEZA.EtecDomHost.DomHost and the ETS export dialog) report that error to the user.
using System;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;

namespace EIBA.Interop.EtecFwk
{
    public class EtecFramework
    {
        /// <summary>HRESULT REGDB_E_CLASSNOTREG: the COM class is not registered.</summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        private bool _started;
        private bool _terminated;
        private IDomRoot _domRoot;

        /// <summary>Starts the framework for the given application feature.</summary>
        public void startup(string appBaseFeatureName)
        {
            CheckNotTerminated();
            _started = true;
        }

        /// <summary>Opens an ETS database; the engine is not on this machine, so this always fails.</summary>
        public void openDatabase(string databaseFilename, string userName, string password)
        {
            CheckNotTerminated();
            throw new COMException("The ETS database engine (EtecDOM COM server) is not installed on this machine; cannot open '"
                + databaseFilename + "'.", REGDB_E_CLASSNOTREG);
        }

        public void closeDatabase()
        {
            _domRoot = null;
        }

        /// <summary>Root of the opened database, null while none is open.</summary>
        public IDomRoot DomRoot
        {
            get { return _domRoot; }
        }

        /// <summary>Shuts the framework down; <paramref name="startedByHost"/> tells whether the caller started it.</summary>
        public void shutdown(bool startedByHost)
        {
            closeDatabase();
            _started = false;
        }

        public void terminate()
        {
            _terminated = true;
        }

        private void CheckNotTerminated()
        {
            if (_terminated)
                throw new InvalidOperationException("The framework has been terminated.");
        }
    }
}

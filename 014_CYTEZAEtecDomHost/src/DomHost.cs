/*
 * Wraps one EtecFramework per host and manages COM initialization shared across all hosts. The
 * constructor creates the framework, calls CoInitialize while the static flag is clear, and adds
 * the host to a static synchronized list that keeps it referenced. Callers then use Startup,
 * OpenDatabase, DomRoot and CloseDatabase. Dispose shuts down and terminates the framework,
 * removes the host from the list, and calls CoUninitialize once the list is empty.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;
using EIBA.Interop.EtecFwk;

namespace CYTEZA.EtecDomHost {
internal static class Ole32
{
    [DllImport("ole32.dll")]
    public static extern int  CoInitialize (IntPtr pvReserved);

    [DllImport("ole32.dll")]
    public static extern void  CoUninitialize ();
}

public class DomHost :
    IDisposable
{
/*
    constructors  /destructor
*/
public  DomHost (
    Boolean     startupFramework
    )
{
    m_pFramework = new EtecFramework();

    if (!sm_comInitialized) {
        // Later hosts skip this while the flag stays set, reusing the existing initialization.
        Ole32.CoInitialize(IntPtr.Zero);
        sm_comInitialized = true;
    }
    
    m_startupFramework = startupFramework;
    
    // The following is to prevent finalization of the framework.
    sm_domHosts.Add(this);    
}
private void  terminate ()
{
    if (m_pFramework != null) {
        m_pFramework.shutdown(m_startupFramework);
        m_pFramework.terminate();         
        m_pFramework = null;
    }
    
    sm_domHosts.Remove(this);
    
    // With two hosts, disposing one leaves Count 1 and COM stays up; disposing the other reaches 0
    // and uninitializes.
    if (sm_domHosts.Count == 0) {
        Ole32.CoUninitialize();
        sm_comInitialized = false;
    }
} 
protected virtual void  Dispose (Boolean disposing)
{
    if (disposing) {
        // Call of user's Dispose or destructor.
        terminate();
    }
}
public void  Dispose ()
{
    Dispose(true);
    // Inhibit asynchronous call of finalize.
    System.GC.SuppressFinalize(this);
}

/*
    ETS database
*/
public void  Startup (
    String      appBaseFeatureName
    )
{
    m_pFramework.startup(appBaseFeatureName);
}
public void  OpenDatabase (
    String      databaseFilename,
    String      userName,
    String      password
    )
{
    m_pFramework.openDatabase(databaseFilename, userName, password);
}
public void  CloseDatabase ()
{
    // terminate nulls the field, so this null check lets CloseDatabase run after Dispose.
    if (m_pFramework != null) {
        m_pFramework.closeDatabase();
    }
}
public IDomRoot  DomRoot
{
    get { return m_pFramework.DomRoot; }
}

private         EtecFramework   m_pFramework;
private         Boolean         m_startupFramework;

private static  ArrayList   sm_domHosts = ArrayList.Synchronized(new ArrayList ());
private static  Boolean     sm_comInitialized = false;

}   // end of class DomHost
}   // end of namespace CYTEZA.EtecDomHost

// Stand-in for the SHDocVw interop types, written from the project's calls: IWebBrowser2 as a COM dispatch interface
// (its interface id as the type library gives it) with ExecWB called by its dispatch id, and the two enums used.
using System;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    public enum OLECMDID { OLECMDID_OPTICAL_ZOOM = 63 }

    public enum OLECMDEXECOPT { OLECMDEXECOPT_DODEFAULT = 0, OLECMDEXECOPT_PROMPTUSER = 1, OLECMDEXECOPT_DONTPROMPTUSER = 2, OLECMDEXECOPT_SHOWHELP = 3 }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        [DispId(502)]
        void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, [In, Optional] ref object pvaIn, [In, Out, Optional] IntPtr pvaOut);
    }
}

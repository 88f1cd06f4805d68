/*
 * Operating system family Win32 dispatches on; None means undetected.
 */
using System.Windows.Forms;


namespace SerialNET
{
    internal enum Platform
    {
        None,
        WinXP,
        WinCE 
    }
}

using System;

namespace Sydefen.Utils
{
    /// <summary>
    /// Handler of the exceptions nothing else caught; a program hooks it to
    /// AppDomain.CurrentDomain.UnhandledException at its start.
    /// </summary>
    public interface ICustomExceptionHandler
    {
        void OnUnhandledException(object sender, UnhandledExceptionEventArgs e);
    }
}

using System;
using Sydefen.Definitions;
using Sydefen.Utils.ExceptionDialogExt;

namespace Sydefen.Utils
{
    /// <summary>
    /// Handler of unhandled exceptions for programs with a user interface: the exception is
    /// written to the trace, then shown in the exception dialog.
    /// </summary>
    public class CustomExceptionHandlerWithUI : ICustomExceptionHandler
    {
        #region ICustomExceptionHandler Members

        /// <summary>
        /// The trace gets the exception first, so it is kept even when the dialog cannot be shown.
        /// An exception object that is no Exception (thrown by other languages) is only traced.
        /// </summary>
        public void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            SimpleTrace.Error("Unhandled exception" + (e.IsTerminating ? " (terminating)" : string.Empty) + ": " + Convert.ToString(e.ExceptionObject));

            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                try
                {
                    ExceptionDialog.Show(ex);
                }
                catch (Exception dialogException)
                {
                    SimpleTrace.Error("The exception dialog could not be shown: " + dialogException.ToString());
                }
            }
        }

        #endregion
    }
}

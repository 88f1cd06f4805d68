/*
 * Runs on a worker thread and posts a USB scan callback to the AsyncOperation, so the callback
 * executes in that operation's synchronization context. Errors while posting are logged.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Threading;

namespace Sydefen.CYTEZA.Configuration
{
    internal class UsbDevicesRetrieverThread
    {
        public UsbDevicesRetrieverThread(ScanUsbDevicesCallback calb, System.ComponentModel.AsyncOperation oper)
        {
            _Callback = calb;
            _Operation = oper;
        }

        /// <summary>
        /// StateInfo is unused; the signature fits a thread-pool or parameterized thread start
        /// delegate.
        /// </summary>
        public void ThreadProc(object StateInfo)
        {
                try
                {
                    _Operation.Post(delegate(object state)
                        {
                            if (_Callback != null)
                                _Callback.Invoke();
                        }, null);
                }
                catch (ThreadAbortException)
                {
                    // Cancels the pending abort, so the thread leaves this method normally instead
                    // of rethrowing.
                    Thread.ResetAbort();
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error(exp.ToString());
                }
        }

        #region private
        private System.ComponentModel.AsyncOperation _Operation;
        private PPCID _ComponentID;
        private ScanUsbDevicesCallback _Callback;
        #endregion
    }
}

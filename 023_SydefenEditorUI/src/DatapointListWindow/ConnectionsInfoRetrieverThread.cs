/*
 * Retrieves the datapoints of all connection components on a worker thread. It follows the same
 * pattern as the single-component retriever but carries no refresh flag. ThreadProc applies the
 * stored culture, fetches the list from the facade, and posts it to the callback via the
 * AsyncOperation's context.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using System.ComponentModel;
using System.ServiceModel;
using System.Globalization;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;


namespace Sydefen.Editor.UI.DatapointListWindow
{
    public class ConnectionsInfoRetrieverThread
    {
        private AsyncOperation _Operation;
        private ConnectionComponentInfoListCallback _Callback;
        private CultureInfo _ActualCultureInfo;
        

        public ConnectionsInfoRetrieverThread(ConnectionComponentInfoListCallback calb, AsyncOperation oper, CultureInfo ciActual)
        {
            _Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
        }

        public void ThreadProc(Object StateInfo)
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;

                ConnectionComponentInfoList rblst = ComponentModelFacade.Singleton.GetConnectionsComponentDatapoints();
                
                // The delegate captures rblst, so the callback receives exactly the list fetched
                // on this thread.
                _Operation.Post(delegate(object state)
                {
                    if (_Callback != null)
                        _Callback(rblst);
                }, null);
            }
            catch (ThreadAbortException)
            {
                // The abort is cancelled so the thread exits without rethrowing; no result is
                // posted.
                Thread.ResetAbort();
            }
            catch (Exception exp)
            {
                // Other exceptions are only traced, and the callback is not called.
                SimpleTrace.Error (exp.ToString());
            }
        }
    }
}

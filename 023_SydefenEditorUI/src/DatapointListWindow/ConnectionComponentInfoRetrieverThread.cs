/*
 * Fetches one component's connection datapoints on a worker thread and returns them through a
 * callback. The constructor stores the component ID, callback, AsyncOperation, culture and refresh
 * flag. ThreadProc then applies the culture, queries the facade, and posts the result together
 * with the refresh flag. Failures are traced and no callback follows.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using System.ComponentModel;
using System.ServiceModel;
using System.Globalization;
using System.Threading;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions;


namespace Sydefen.Editor.UI.DatapointListWindow
{
    public class ConnectionComponentInfoRetrieverThread
    {
        private AsyncOperation _Operation;
        private PPCID _ComponentID;
        private ConnectionComponentInfoCallback _Callback;
        private CultureInfo _ActualCultureInfo;
        private bool _Refresh;

        public ConnectionComponentInfoRetrieverThread(PPCID ComponentID, ConnectionComponentInfoCallback calb, AsyncOperation oper, CultureInfo ciActual, bool bRefresh)
        {
            _ComponentID = ComponentID;
            _Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
            _Refresh = bRefresh;
        }

        public void ThreadProc(Object StateInfo)
        {
            try
            {
                // The caller's culture is applied so that anything formatted or localized during
                // the fetch matches the requesting side.
                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;
                ConnectionComponentInfo rb = ComponentModelFacade.Singleton.GetConnectionComponentDatapoints(_ComponentID);
                
                // The callback runs through the synchronization context the AsyncOperation was
                // created on, not on this worker thread; a null callback silently drops the
                // result.
                _Operation.Post(delegate(object state)
                {
                    if (_Callback != null)
                        _Callback(rb, _Refresh);
                }, null);
            }
            catch (ThreadAbortException)
            {
                // Cancelling the abort stops the exception from propagating, so the thread ends
                // quietly without posting anything.
                Thread.ResetAbort();
            }
            catch (Exception exp)
            {
                // Any other failure is only traced; the callback never runs, so the caller gets no
                // notification at all.
                SimpleTrace.Error (exp.ToString());
            }
        }
    }
}

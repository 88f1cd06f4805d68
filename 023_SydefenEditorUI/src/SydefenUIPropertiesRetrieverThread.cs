/*
 * Fetches the UI property rows of one component on a worker thread and returns them through an
 * AsyncOperation. The callback therefore runs in the synchronization context the operation belongs
 * to. The caller's culture is applied to the worker before the fetch, and any failure is traced
 * instead of reaching the callback.
 */
using System.ComponentModel;
using System.Threading;
using Sydefen.WcfService.ServicesProvider;
using Sydefen.WcfService.ServiceContracts;
using Sydefen.UI.Controls.ObjectList;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI
{
    public class SydefenUIPropertiesRetrieverThread
    { 
        private AsyncOperation _Operation;
        private PPCID _ComponentID;
        UIPropertyRowsBagCallback _Callback;
        /// <summary>
        /// Used as both the culture and the UI culture of the worker thread, so property texts are
        /// built in the caller's language.
        /// </summary>
        System.Globalization.CultureInfo _ActualCultureInfo = null;

        public SydefenUIPropertiesRetrieverThread(PPCID ComponentID,  UIPropertyRowsBagCallback calb, 
            AsyncOperation oper, System.Globalization.CultureInfo ciActual)
        {
            _ComponentID = ComponentID;
            _Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
        }

        /// <summary>
        /// Thread method retrieves the UI properties of the component
        /// and passes them to the callback via the async operation
        /// </summary>
        /// <param name="StateInfo"></param>
        public void ThreadProc(object StateInfo)
        {
            try
            {

                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;

                UIPropertyRowsBag uprb = ComponentModelFacade.Singleton.GetComponentUIProperties(_ComponentID);
                // Post only queues the delegate; a null callback discards the bag.
                this._Operation.Post(delegate(object state)
                {
                    if (_Callback != null)
                    {
                        _Callback(ref uprb);
                    }

                }, null);

            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread ends the method normally.
                Thread.ResetAbort();
            }
            catch (System.Exception e)
            {
                // Errors are traced and the callback is not invoked.
                SimpleTrace.Error(e.ToString());
            }
        }
    }
}

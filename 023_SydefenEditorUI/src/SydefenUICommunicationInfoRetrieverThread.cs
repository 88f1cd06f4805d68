/*
 * Fetches the communication info of one component on a worker thread and hands it back through an
 * AsyncOperation. The callback therefore runs in the synchronization context the operation belongs
 * to. The caller's culture is copied onto the worker thread first, and failures are traced instead
 * of reaching the callback.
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
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI
{
    public class SydefenUICommunicationInfoRetrieverThread
    { 
        private AsyncOperation _Operation;
        private PPCID _ComponentID;
        CommunicationInfoCallback _Callback;
        /// <summary>
        /// Applied as both the culture and the UI culture of the worker thread, so text built
        /// during the fetch follows the caller's language and formats.
        /// </summary>
        System.Globalization.CultureInfo _ActualCultureInfo = null;

        public SydefenUICommunicationInfoRetrieverThread(PPCID ComponentID,  CommunicationInfoCallback calb, 
            AsyncOperation oper, System.Globalization.CultureInfo ciActual)
        {
            _ComponentID = ComponentID;
            _Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
        }

        /// <summary>
        /// Thread method retrieves the communication info of the component
        /// and passes it to the callback via the async operation
        /// </summary>
        /// <param name="StateInfo"></param>
        public void ThreadProc(object StateInfo)
        {
            try
            {

                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;

                CommunicationInfo uprb = ComponentModelFacade.Singleton.GetCommunicationInfo(_ComponentID);
                // Post returns at once and the delegate runs later in the operation's context; a
                // null callback simply drops the result.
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
                // ResetAbort cancels the abort, so the method ends normally instead of the
                // exception being raised again.
                Thread.ResetAbort();
            }
            catch (System.Exception e)
            {
                // Any other failure is traced and the callback is never called.
                SimpleTrace.Error(e.ToString());
            }
        }
    }
}

/*
 * Fetches the communication infos of several components on a worker thread and posts them as one
 * list through an AsyncOperation, so the callback runs in the operation's synchronization context.
 * The facade is called once per ID, and the list keeps the order of the IDs. An empty ID list
 * posts an empty list. If any call throws, nothing is posted and the error is only traced.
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
    public class SydefenUICommunicationInfosRetrieverThread
    { 
        private AsyncOperation _Operation;
        private PPCIDList _ComponentIDs;
        CommunicationInfoListCallback _Callback;
        /// <summary>
        /// Set on the worker as both culture and UI culture before the loop, so every fetch uses
        /// the caller's language and formats.
        /// </summary>
        System.Globalization.CultureInfo _ActualCultureInfo = null;

        public SydefenUICommunicationInfosRetrieverThread(PPCIDList ComponentIDs, CommunicationInfoListCallback calb, 
            AsyncOperation oper, System.Globalization.CultureInfo ciActual)
        {
            _ComponentIDs = ComponentIDs;
            _Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
        }

        /// <summary>
        /// Thread method retrieves the communication infos of the components
        /// and passes them to the callback via the async operation
        /// </summary>
        /// <param name="StateInfo"></param>
        public void ThreadProc(object StateInfo)
        {
            try
            {

                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;

                CommunicationInfoList cil = new CommunicationInfoList();

                foreach (PPCID ppcid in _ComponentIDs)
                {
                    CommunicationInfo uprb = ComponentModelFacade.Singleton.GetCommunicationInfo(ppcid);
                    cil.Add(uprb);
                }

                // Posted once, only after every ID has been fetched.
                this._Operation.Post(delegate(object state)
                {
                    if (_Callback != null)
                    {
                        _Callback(ref cil);
                    }

                }, null);

            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread leaves the method normally.
                Thread.ResetAbort();
            }
            catch (System.Exception e)
            {
                // Nothing is posted on failure, not even the infos fetched so far.
                SimpleTrace.Error(e.ToString());
            }
        }
    }
}

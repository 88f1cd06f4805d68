/*
 * Merges the UI properties of several components on a worker thread and hands the result back
 * through an AsyncOperation. ThreadProc takes on the captured caller culture, asks the component
 * model facade for the merged rows, then posts the callback.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
    public class SydefenComponentListPropertiesRetrieverThread
    {
        public SydefenComponentListPropertiesRetrieverThread(PPCIDList ComponentIDs, UIPropertyRowsBagCallback calb, AsyncOperation oper, CultureInfo ciActual)
		{
			_ComponentIDs = ComponentIDs;
			_Callback = calb;
            _Operation = oper;
            _ActualCultureInfo = ciActual;
		}

        public void ThreadProc(Object StateInfo)
        {
            // Post runs the callback on the operation's synchronization context, not on this
            // worker, and the null check on the callback happens there.
            try
            {
                //culture des aktuellen Threads aendern
                Thread.CurrentThread.CurrentCulture = _ActualCultureInfo;
                // Both cultures come from the caller, so culture-dependent work in the facade call
                // matches the calling thread.
                Thread.CurrentThread.CurrentUICulture = _ActualCultureInfo;

                //Merge Eigenschaften von allen betroffenen Komponenten
                UIPropertyRowsBag uprb = ComponentModelFacade.Singleton.GetComponentsUIMergedProperties(_ComponentIDs);

                //asynchroner Aufruf
                _Operation.Post(delegate { if (_Callback != null) _Callback(ref uprb); }, null);                
            }
            catch (ThreadAbortException)
            {
                // Cancels the pending abort so it isn't rethrown after this catch; no callback is
                // posted.
                Thread.ResetAbort();
            }
            catch (Exception exc)
            {
                // Any other failure is only traced, and the callback is never invoked.
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

		private AsyncOperation _Operation;        
		private UIPropertyRowsBagCallback _Callback;
        private PPCIDList _ComponentIDs = new PPCIDList();
        private CultureInfo _ActualCultureInfo;
    }
}

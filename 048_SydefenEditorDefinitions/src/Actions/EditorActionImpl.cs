/*
 * Binds a name, a callback and its parameter so the action can run later: Execute calls the
 * callback with the stored parameter, and Dispose drops both, after which Execute does nothing.
 */
using System;



namespace Sydefen.Editor.Definitions.Actions
{
    public class EditorActionImpl : IEditorAction, IDisposable
    {
         private string _Name = String.Empty ;

        private ExecuteActionDelegate _Delegate;
        private IEditorActionParameter _AParam;

         /// <summary>
         /// apram isn't checked and may be null; it reaches the callback unchanged.
         /// </summary>
         public EditorActionImpl(string sActionName, ExecuteActionDelegate adel, IEditorActionParameter apram)
        {
           
            _Name = sActionName;
            _Delegate = adel;
            _AParam = apram;
        }

        #region IEditorAction Members

        public void Execute()
        {
            if (_Delegate != null)
            {
                _Delegate(_AParam);
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _Name = String.Empty;
            _Delegate = null;
            _AParam = null;
        }

        #endregion
    }
}

/*
 * Sets one property of one component to a new value through the component-model facade, with undo.
 * Do first saves a copy of the current value and its flags, then triggers the new value. Undo
 * triggers the saved value, and Redo triggers the new one again. A successful step notifies the
 * application controller through the command facade, with the last argument true only for Undo. A
 * failed step builds an error text from the property name, component id and reason, and passes it
 * to the component properties presenter.
 */
using System;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.ComponentModel;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    public class PropertyChangeCommand : IPropertyCommand
    {
        private PPCID _ID;
        private String _PropertyName = String.Empty;
        private object _Value;

        /// <summary>
        /// Null until Do runs, so an Undo before Do triggers null as the value.
        /// </summary>
        private object _PreviousValue;

        #region IEditorCommand Member

        public UInt64 CommandID { get; set; }
        public PPCID ID
        {
            get { return _ID; }
        }
        #endregion

        #region IPropertyCommand Member

        public String PropertyName
        {
            get { return _PropertyName; }
        }

        public object Value
        {
            get { return _Value; }
        }

        public object PreviousValue
        {
            get { return _PreviousValue; }
        }

        #endregion

        #region ctor

        public PropertyChangeCommand(PPCID ID, String sPropertyName, Object objValue)
        {
            _ID = ID;
            _PropertyName = sPropertyName;
            _Value = objValue;
            _PreviousValue = null;
        }
        #endregion

        private IEditorCommandFacade _CmdFacade;

        public IEditorCommandFacade CmdFacade
        {
            set { _CmdFacade = value; }
        }
        public String Text
        {
            get { return _Text; }
        }
        private String _Text = String.Empty;

        /// <summary>
        /// Flags reported by GetPropertyValueCopy for the property, captured in Do alongside the
        /// previous value.
        /// </summary>
        private UInt32 _Flags;

        public UInt32 Flags
        {
            get { return _Flags; }
        }
        #region IEditorCommand Member

        public bool Do(EditorCommandSender CmdSender)
        {
            Boolean bRes = false;
            String sReason = null;
            try
            {
                // Taken before the new value is written, so it holds the value to restore on Undo.
                _PreviousValue = ComponentModelFacade.Singleton.GetPropertyValueCopy(_ID,_PropertyName, out _Flags);
                
                bRes = ComponentModelFacade.Singleton.TriggerPropertyValue(_ID, _PropertyName, _Value, out sReason);

                if (bRes)
                {
                    _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
                }
                // Skipped if an exception is thrown above, in which case Text keeps its former
                // value.
                _Text = string.Format(CommandMessages.INFO_MSG_PROPERTY_CHANGED, _PropertyName, _ID);
            }
            catch (Exception ex)
            {
                // The exception text becomes the reason shown in the error message below.
                sReason = ex.ToString();
                SimpleTrace.Error(ex.ToString());
            }
            // In Do, the error is shown only when the change came from the properties user
            // interface; other senders just get false. Undo and Redo report every failure.
            if (!bRes && CmdSender == EditorCommandSender.UserInterfaceProperties)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format(CommandMessages.ERROR_MSG_CHANGE_PROPERTY, _PropertyName, _ID));
                sb.AppendLine(sReason);

                // The third argument is true here, since bRes is false.
                _CmdFacade.ExecuteCommandInComponentPropertiesPresenter(this, false, !bRes, sb.ToString());
            }

            return bRes;
        }

        public bool Undo()
        {
            Boolean bRes = false;
            String sReason = null;


            // Undo and Redo have no try block, so an exception from the facade propagates to the
            // caller instead of being logged.
            bRes = ComponentModelFacade.Singleton.TriggerPropertyValue(_ID, _PropertyName, _PreviousValue, out sReason);

            if (bRes)
            {
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, true);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format(CommandMessages.ERROR_MSG_CHANGE_PROPERTY, _PropertyName, _ID));
                sb.AppendLine(sReason);

                _CmdFacade.ExecuteCommandInComponentPropertiesPresenter(this, false, !bRes, sb.ToString());
            }
            return bRes;
        }

        public bool Redo()
        {
            Boolean bRes = false;
            String sReason = null;
            
            bRes = ComponentModelFacade.Singleton.TriggerPropertyValue(_ID, _PropertyName, _Value, out sReason);

            if (bRes)
            {
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, false);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format(CommandMessages.ERROR_MSG_CHANGE_PROPERTY, _PropertyName, _ID));
                sb.AppendLine(sReason);

                _CmdFacade.ExecuteCommandInComponentPropertiesPresenter(this, false, !bRes, sb.ToString());
            }
            return bRes;
        }
        #endregion
    }

}

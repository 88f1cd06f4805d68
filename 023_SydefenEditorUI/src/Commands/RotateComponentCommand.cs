using System;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;

using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// Undoable command that sets an absolute rotation angle on a set of components. Undo writes
    /// OldAngle and Redo writes NewAngle.
    /// </summary>
    public class RotateComponentCommand : IPageCommand
    {
        #region IEditorCommand Members
        // old angle
        private double _OldAngle;

        public double OldAngle
        {
            get
            {
                return _OldAngle;
            }
        }

        //  new angle
        private double _NewAngle;

        public double NewAngle
        {
            get
            {
                return _NewAngle;
            }
        }

        private PPCIDList _IDs;
        /// <summary>
        /// The IDs of the components on the page which shall be rotated
        /// </summary>
        public PPCIDList IDs
        {
            get { return _IDs; }
        }

        private PPCID _ID;

        public PPCID ID
        {
            get { return _ID; }
        }

        private IEditorCommandFacade _CmdFacade;
        // the facade is needed to let the application controller perform a
        // layout update on the ui after executing the command
        public IEditorCommandFacade CmdFacade
        {
            set { _CmdFacade = value; }
        }

        /// <summary>
        /// One oldAngle is kept for all components, so Undo gives every component the same angle
        /// even if they differed before Do.
        /// </summary>
        public RotateComponentCommand(PPCID PageID, PPCIDList ComponentIDs, double oldAngle, double newAngle)
        {
            this._ID = PageID;
            this._IDs = ComponentIDs;
            this._OldAngle = oldAngle;
            this._NewAngle = newAngle;

        }

        public ulong CommandID
        {
            get;
            set;
        }
        private string _Text = string.Empty;
        public string Text
        {
            get { return _Text; }
        }

        public bool Do(EditorCommandSender CmdSender)
        {
            bool retVal = false;
            try
            {
                _Text = string.Format("Rotate component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    // The value read here is never used; the angle is assigned, not added.
                    double oldValue = Convert.ToDouble(ecvm.GetValue("RotationAngle"));
                    string MsgBoxText = String.Empty;
                    ecvm.TriggerValue("RotationAngle", NewAngle, ref MsgBoxText);
                }
                // notify the model and the ui that a property of the model has changed
                // mark page as modified
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);
                // update user interface
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this);
                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Runs the same steps as Do with OldAngle, so repeated Undo or Redo calls are harmless:
        /// each one writes a fixed value.
        /// </summary>
        public bool Undo()
        {
            bool retVal = false;

            try
            {
                _Text = string.Format("Rotate component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    double oldValue = Convert.ToDouble(ecvm.GetValue("RotationAngle"));
                    string MsgBoxText = String.Empty;
                    ecvm.TriggerValue("RotationAngle", OldAngle, ref MsgBoxText);
                }
                // notify the model and the ui that a property of the model has changed
                // mark page as modified
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);
                // update user interface
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Redo, this, true);
                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        public bool Redo()
        {
            bool retVal = false;

            try
            {
                _Text = string.Format("Rotate component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    // redo rotation
                    double oldValue = Convert.ToDouble(ecvm.GetValue("RotationAngle"));
                    string MsgBoxText = String.Empty;
                    ecvm.TriggerValue("RotationAngle", NewAngle, ref MsgBoxText);
                }
                // notify the model and the ui that a property of the model has changed
                // mark page as modified
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);
                // update user interface
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Redo, this);
                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }
        #endregion //IEditorCommand Members
    }
}

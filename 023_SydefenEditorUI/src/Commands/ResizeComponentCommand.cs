/*
 * An undoable editor command that moves and resizes a set of components on one page by fixed
 * deltas. Do, Undo and Redo each fetch every component's view model from the component-model
 * singleton and read X, Y, Width and Height. They write adjusted values with TriggerValue, then
 * mark the page modified and notify the application controller through CmdFacade. Each returns
 * true on success. Any exception is logged and gives false, and components already processed keep
 * their new values. CmdFacade must be set before any of them runs.
 */
using System;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;

using System.Drawing;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
    public class ResizeComponentCommand : IPageCommand
    {
        #region IEditorCommand Members
        /// <summary>
        /// Component ids are processed in list order. The page id in _ID is used only to flag that
        /// page as modified.
        /// </summary>
        private PPCIDList _IDs;
        /// <summary>
        /// The IDs of the components on the page which shall be moved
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
        // position delta (distance)
        private Point _PositionChange = new Point(10,10);
        // width/height delta (distance)
        private Point _HeightWidthChange = new Point(10, 10);
        /// <summary>
        /// the amount of the changes of all components (position and width/height)
        /// </summary>
        public Point PositionChange
        {
            get { return _PositionChange; }
        }
        public Point HeightWidthChange
        {
            get { return _HeightWidthChange; }
        }
        /// <summary>
        /// This is write-only and must be assigned before Do, Undo or Redo. They call it after all
        /// values are written, and a null facade makes them throw, log and return false.
        /// </summary>
        private IEditorCommandFacade _CmdFacade;
        public IEditorCommandFacade CmdFacade
        {
            // the facade is needed to let the application controller perform a
            // layout update on the ui after executing the command
            set { _CmdFacade = value; }
        }
        /// <summary>
        /// Stays empty until the first Do, Undo or Redo sets it.
        /// </summary>
        private string _Text = string.Empty;

        /// <summary>
        /// The deltas are stored as given. In both points X is horizontal and Y vertical, so
        /// HeightWidthChange.X applies to Width and .Y to Height. This is the only constructor, so
        /// the (10,10) initializers are always replaced.
        /// </summary>
        public ResizeComponentCommand(PPCID PageID, PPCIDList ComponentIDs, Point positionChange, Point heightWidthChange)
        {
            _ID = PageID;
            _IDs = ComponentIDs;
            _PositionChange = positionChange;
            _HeightWidthChange = heightWidthChange;
        }

        public ulong CommandID
        {
            get;
            set;
        }
        public string Text
        {
            get { return _Text; }
        }
        public bool Do(EditorCommandSender CmdSender)
        {
            bool retVal = false;
            try
            {
                _Text = string.Format("Resize component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    // set the values
                    string MsgBoxText = String.Empty;
                    // The new position is the old value plus the delta, set to zero if the sum is
                    // negative. For example, X=5 with delta 3 gives 8, while X=5 with delta -10
                    // gives 0 rather than -5.
                    int oldValue = Convert.ToInt32(ecvm.GetValue("X"));
                    int newValue = 0;
                    if (0 <= oldValue + PositionChange.X)
                    {
                        newValue = oldValue + PositionChange.X;
                    }
                    // MsgBoxText is passed by ref to every TriggerValue call for this component
                    // and is reset for the next one.
                    ecvm.TriggerValue("X", newValue, ref MsgBoxText);
                    oldValue = Convert.ToInt32(ecvm.GetValue("Y"));
                    newValue = 0;
                    if (0 <= oldValue + PositionChange.Y)
                    {
                        newValue = oldValue + PositionChange.Y;
                    }
                    ecvm.TriggerValue("Y", newValue, ref MsgBoxText);

                    // Width and Height use the same zero floor as the position. For example, Width
                    // 20 with delta -30 gives 0.
                    oldValue = Convert.ToInt32(ecvm.GetValue("Width"));
                    int oldValue2 = Convert.ToInt32(ecvm.GetValue("Height"));
                    newValue = 0;
                    if (0 <= oldValue + HeightWidthChange.X)
                    {
                        newValue = oldValue + HeightWidthChange.X;
                    }
                    ecvm.TriggerValue("Width", newValue, ref MsgBoxText);

                    oldValue2 = Convert.ToInt32(ecvm.GetValue("Height"));
                    newValue = 0;
                    if (0 <= oldValue2 + HeightWidthChange.Y)
                    {
                        newValue = oldValue2 + HeightWidthChange.Y;
                    }
                    ecvm.TriggerValue("Height", newValue, ref MsgBoxText);
                }
                // mark page as modified
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);
                // update user interface
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this);
                // Set only after the page flag and the controller notification have both
                // succeeded.
                retVal = true;
            } catch
            (Exception e)
            {
                // Any failure, such as Convert.ToInt32 on a non-numeric property, ends the loop
                // early. Earlier components keep the values written so far.
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        public bool Undo()
        {
            bool retVal = false;

            try
            {
                _Text = string.Format("Resize component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    // undo the changes
                    int oldValue = Convert.ToInt32(ecvm.GetValue("X"));
                    // Undo subtracts the stored deltas from the current values with no zero floor,
                    // so it relies on the values being as Do left them. For example, X=18 after a
                    // +8 delta becomes 10.
                    int oldValue2 = Convert.ToInt32(ecvm.GetValue("Y"));
                    string MsgBoxText = String.Empty;
                    ecvm.TriggerValue("X", oldValue - PositionChange.X, ref MsgBoxText);
                    ecvm.TriggerValue("Y", oldValue2 - PositionChange.Y, ref MsgBoxText);
                    oldValue = Convert.ToInt32(ecvm.GetValue("Width"));
                    oldValue2 = Convert.ToInt32(ecvm.GetValue("Height"));
                    ecvm.TriggerValue("Width", oldValue - HeightWidthChange.X, ref MsgBoxText);
                    ecvm.TriggerValue("Height", oldValue2 - HeightWidthChange.Y, ref MsgBoxText);
                }
                // mark page as modified
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);
                // update user interface
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Redo, this, true);
                // Undo notifies with EditorCommandSender.Redo and an extra true argument, while
                // Redo below passes Redo without it.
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
                _Text = string.Format("Resize component");
                for (int i = 0; i < _IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(_IDs[i]);
                    // redo movement and resizing
                    string MsgBoxText = String.Empty;
                    // Redo adds the full deltas to the current values without the zero floor used
                    // in Do.
                    int oldValue = Convert.ToInt32(ecvm.GetValue("X"));
                    ecvm.TriggerValue("X", oldValue + PositionChange.X, ref MsgBoxText);
                    oldValue = Convert.ToInt32(ecvm.GetValue("Y"));
                    ecvm.TriggerValue("Y", oldValue + PositionChange.Y, ref MsgBoxText);
                    oldValue = Convert.ToInt32(ecvm.GetValue("Width"));
                    int oldValue2 = Convert.ToInt32(ecvm.GetValue("Height"));
                    ecvm.TriggerValue("Width", oldValue + HeightWidthChange.X, ref MsgBoxText);
                    ecvm.TriggerValue("Height", oldValue2 + HeightWidthChange.Y, ref MsgBoxText);

                }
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

/*
 * Moves a set of components on one page by a fixed offset, with undo. Do and Redo read each
 * component's X and Y from its view model, write back the position plus the offset, and report
 * both new values through the command facade. Undo does the same with the offset subtracted. After
 * the loop the page is flagged as modified, including on Undo. Because the offset is relative,
 * Undo only returns components to where they were if nothing else moved them in between. Any
 * exception is logged, and the method returns false.
 */
using System;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.IDs;
using System.Drawing;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;

namespace Sydefen.Editor.UI.Commands
{
    public class MoveComponentInsidePageCommand: IPageCommand
    {
        /// <summary>
        /// Components to move; each is looked up through the component-model facade by its id on
        /// every Do, Undo and Redo.
        /// </summary>
        private PPCIDList _IDs;

        /// <summary>
        /// Offset added on Do and Redo and subtracted on Undo; it is (0,0) until the constructor
        /// sets it.
        /// </summary>
        private Point _DeltaPosition = new Point(0,0);


        #region IPageCommand Member


        private PPCID _ID;

        #endregion


        private IEditorCommandFacade _CmdFacade;

        #region IEditorCommand Member

        public IEditorCommandFacade CmdFacade
        {
            set { _CmdFacade = value; }
        }

        public UInt64 CommandID { get; set; }
        public String Text
        {
            get { return _Text; }
        }
        private String _Text = String.Empty;


        #endregion

        #region IPageCommand Member


        public Point DeltaPosition
        {
            get { return _DeltaPosition; }
        }



        public PPCIDList IDs
        {
            get { return _IDs; }
        }

        public PPCID ID
        {
            get { return _ID; }
        }



        #endregion

        #region ctor


        public MoveComponentInsidePageCommand(PPCID PageID, PPCIDList ComponentIDs, Point ptDeltaPosition)
        {

            _ID = PageID;
            _IDs = ComponentIDs;

            _DeltaPosition = ptDeltaPosition;
        }
        #endregion

        #region IEditorCommand Member

        /// <summary>
        /// Example: a component at (100, 50) with offset (20, -5) ends at (120, 45), and Undo then
        /// gives (100, 50) again. Unlike the other commands here, no controller notification is
        /// sent, only per-property value changes.
        /// </summary>
        public bool Do(EditorCommandSender CmdSender)
        {
            Boolean bRes = false;
            try
            {
                _Text = string.Format("Move component");
                // Receives a reason text from TriggerValue; the same variable is passed to every
                // call and its content is never read.
                String s = String.Empty;
                for (int i = 0; i < IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(IDs[i]);

                    // Get values
                    Int32 x = Convert.ToInt32(ecvm.GetValue("X"));
                    Int32 y = Convert.ToInt32(ecvm.GetValue("Y"));

                    // Both sums are computed from the values read before either write, so X and Y
                    // move independently.
                    ecvm.TriggerValue("X", x + DeltaPosition.X, ref s);
                    ecvm.TriggerValue("Y", y + DeltaPosition.Y, ref s);

                    _CmdFacade.NotifyPropertyValueChange("X", x + DeltaPosition.X);
                    _CmdFacade.NotifyPropertyValueChange("Y", y + DeltaPosition.Y);
                }
                // Runs once after all components are moved; it is skipped if any component throws.
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);

                bRes = true;
            }
            catch (Exception ex)
            {
                // An exception part way through the list leaves the components already handled
                // moved and the page not flagged, and the method returns false.
                SimpleTrace.Error(ex.ToString());
            }
                return bRes;
        }

        public bool Undo()
        {
            Boolean bRes = false;
            try
            {
                _Text = string.Format("Move component");
                String s = String.Empty;
                for (int i = 0; i < IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(IDs[i]);

                    // Get values
                    Int32 x = Convert.ToInt32(ecvm.GetValue("X"));
                    Int32 y = Convert.ToInt32(ecvm.GetValue("Y"));

                    ecvm.TriggerValue("X", x - DeltaPosition.X, ref s);
                    ecvm.TriggerValue("Y", y - DeltaPosition.Y, ref s);

                    _CmdFacade.NotifyPropertyValueChange("X", x-DeltaPosition.X);
                    _CmdFacade.NotifyPropertyValueChange("Y", y-DeltaPosition.Y);
                }
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);

                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bRes;
        }

        public bool Redo()
        {
            Boolean bRes = false;
            try
            {
                _Text = string.Format("Move component");
                String s = String.Empty;
                for (int i = 0; i < IDs.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(IDs[i]);

                    // Get values
                    Int32 x = Convert.ToInt32(ecvm.GetValue("X"));
                    Int32 y = Convert.ToInt32(ecvm.GetValue("Y"));

                    ecvm.TriggerValue("X", x + DeltaPosition.X, ref s);
                    ecvm.TriggerValue("Y", y + DeltaPosition.Y, ref s);

                    _CmdFacade.NotifyPropertyValueChange("X", x + DeltaPosition.X);
                    _CmdFacade.NotifyPropertyValueChange("Y", y + DeltaPosition.Y);
                }
                ComponentModelFacade.Singleton.SetPageModified(_ID, true);

                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bRes;
        }

        #endregion
    }
}

/*
 * Deletes one layer from a page through the component-model facade and can put it back. The
 * constructor captures the page, layer id, name and state. Do and Redo delete by page and layer
 * id, and Undo reinserts a layer with the captured id, name and state. Each step reports to the
 * application controller through the facade assigned to CmdFacade, which must be set before Do,
 * Undo or Redo runs. The last argument of that report is true only for Undo.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;


namespace Sydefen.Editor.UI.Commands
{
    public class DeleteLayerCommand:ILayerCommand
    {
        #region empty & property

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

        #region ILayerCommand Member


        public PPCID PageID
        {
            get { return _PageID; }
        }

        public Byte LayerID
        {
            get { return _LayerID; }
        }
        public Byte PreviousLayerID
        {
            get { return _PreviousLayerID; }
        }

        public String LayerName
        {
            get { return _LayerName; }
        }

        public Byte LayerState
        {
            get { return _LayerState; }
        }

        

        #endregion

        private PPCID _PageID;
        private Byte _LayerID;
        private Byte _PreviousLayerID;
        private String _LayerName;
        private Byte _LayerState;
        #endregion

        #region ctor



        public DeleteLayerCommand(PPCID ppcidPageID, Byte byLayerID, String sLayerName, Byte byLayerState)
        {
            _PageID = ppcidPageID;
            _LayerID = byLayerID;
            _LayerName = sLayerName;
            _LayerState = byLayerState;

        }
        #endregion

        #region ILayerCommand Member

        Boolean IEditorCommand.Do(EditorCommandSender CmdSender)
        {
            // Text is filled only here, so it stays empty until Do runs; for layer 3 it reads
            // "Delete Layer: 3".
            _Text = "Delete Layer: "+_LayerID.ToString();

                // The subtraction is done as an int before conversion, so for layer 5 this stores
                // 4. For layer 0 the value -1 is outside the byte range, and Convert.ToByte throws
                // OverflowException before anything is deleted.
                _PreviousLayerID = Convert.ToByte( _LayerID-1 );

                ComponentModelFacade.Singleton.DeleteLayer(_PageID, _LayerID);
                
                _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
                return true;
        }

        Boolean IEditorCommand.Undo()
        {
            ComponentModelFacade.Singleton.InsertLayer(_PageID, _LayerID, _LayerName, _LayerState);

            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, true);
            return true;
        }

        Boolean IEditorCommand.Redo()
        {
            ComponentModelFacade.Singleton.DeleteLayer(_PageID, _LayerID);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, false);
            return true;
        }

        #endregion
    }
}

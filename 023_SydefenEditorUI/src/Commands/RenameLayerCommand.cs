/*
 * Renames a layer on a page and can restore its former name. Do renames through the
 * component-model facade and keeps the name that call returns as the old name, which Undo writes
 * back; Redo applies the new name again. Each step notifies the application controller through
 * CmdFacade, which must be set first, with the last argument true only for Undo.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    public class RenameLayerCommand:ILayerCommand
    {
        private PPCID _PageID;
        /// <summary>
        /// Set only by Do, so it is null if Undo runs before Do.
        /// </summary>
        private String _OldLayerName;
        private String _NewLayerName;
        private Byte _LayerID;

        #region properties

        private IEditorCommandFacade _CmdFacade;

        public PPCID PageID
        {
            get { return _PageID; }
        }

        public String OldLayerName
        {
            get { return _OldLayerName; }
        }

        public String NewLayerName
        {
            get { return _NewLayerName; }
        }

        public Byte LayerID
        {
            get { return _LayerID; }
        }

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
        #endregion
        #region ctor
        public RenameLayerCommand(PPCID PageID, String NewLayerName, Byte LayerID)
        {
            _PageID = PageID;
            _NewLayerName = NewLayerName;
            _LayerID = LayerID;
            
        }
        #endregion

        #region IEditorCommand Member

        /// <summary>
        /// The result is true whenever the facade call returns; an exception from it propagates to
        /// the caller.
        /// </summary>
        public bool Do(EditorCommandSender CmdSender)
        {
            Boolean bRes = false;

            _OldLayerName = ComponentModelFacade.Singleton.RenameLayer(_PageID, _LayerID, _NewLayerName);
            // For old name "Base" and new name "Top" this gives "Rename Layer 'Base' to 'Top'".
            _Text = string.Format("Rename Layer '{0}' to '{1}'", _OldLayerName, _NewLayerName);

            _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
            bRes = true;

            return bRes;
        }

        public bool Undo()
        {
            Boolean bRes = false;

            // Uses the same page and layer id as Do, so it relies on the layer still having that
            // id.
            ComponentModelFacade.Singleton.RenameLayer(_PageID, _LayerID, _OldLayerName);

            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, true);
            bRes = true;

            return bRes;
        }

        public bool Redo()
        {
            Boolean bRes = false;

            ComponentModelFacade.Singleton.RenameLayer(_PageID, _LayerID, _NewLayerName);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, false);
            bRes = true;

            return bRes;
        }

        #endregion
    }
}

/*
 * Central command hub of the editor. Do executes a command, and each successful command that is
 * not excluded is recorded on an undo list and empties the redo list. Undo and Redo move commands
 * between the two lists while the UI is locked. The class also relays commands to the page, layer,
 * project, net, communication, properties, undo/redo and application presenters through events,
 * and each relay method raises its event or traces a warning when nothing is subscribed.
 * Recording, undo and redo take effect only after ActivateUndo is set to true.
 */
using System.Collections.Generic;

using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions;
using Sydefen.Editor.UI.Commands;
using Sydefen.Definitions.NestedList;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editor.UI
{
    public class EditorCommandFacade : IEditorCommandFacade
    {
        #region Private Fields
        /// <summary>
        /// Backs the lazily created Singleton; nothing in this class resets it.
        /// </summary>
        private static IEditorCommandFacade _EditorCommandFacade = null;
        /// <summary>
        /// Static, so command IDs keep rising across all instances; the first registered command
        /// gets 0.
        /// </summary>
        private static ulong _CommandCounter = 0;

        /// <summary>
        /// Used as a stack: the last element is the most recent command, and that element is what
        /// Undo and GetLastCommand take.
        /// </summary>
        List<IEditorCommand> _UndoCommandList = new List<IEditorCommand>();
        /// <summary>
        /// Filled by successful undos and emptied whenever a command is recorded through Do.
        /// </summary>
        List<IEditorCommand> _RedoCommandList = new List<IEditorCommand>();

        /// <summary>
        /// Guards list changes in Undo, Redo and RegisterCommandForUndo; the commands' own Undo and
        /// Redo run outside it.
        /// </summary>
        private readonly object _SynchUndoRedo = new object();

        /// <summary>
        /// Off by default, so nothing is recorded and Undo/Redo do nothing until ActivateUndo is
        /// set.
        /// </summary>
        private bool _IsUndoActivated = false;
        #endregion


        #region Properties
        /// <summary>
        /// Creates the instance on first access and returns that same instance afterwards.
        /// </summary>
        public static IEditorCommandFacade Singleton
        {
            get
            {
                if (_EditorCommandFacade == null)
                {
                    _EditorCommandFacade = new EditorCommandFacade();
                }
                return _EditorCommandFacade;
            }
	    }
        #endregion

        #region Callback clls to UI
        public event UICommandDelegate OnUpdateUI;

        /// <summary>
        /// Undo and Redo call this with Lock before their work and UnLock after it; without a
        /// subscriber only a warning is traced.
        /// </summary>
        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
            if (OnUpdateUI != null)
            {
                OnUpdateUI(uuc, Value);
            }
            else
            {
                SimpleTrace.Warning("OnUpdateUI not connected");
            }
        }

        public event NotifyDestinationDelegate NotifyPagePresenter;

        /// <summary>
        /// Like the other relay methods, this passes the command and the undo flag unchanged to the
        /// subscribers of its event.
        /// </summary>
        public void ExecuteCommandInPageManager(IEditorCommand pcmd, bool Undo)
        {
            if (NotifyPagePresenter != null)
            {
                NotifyPagePresenter(pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyPagePresenter not connected");
            }
        }

        public event NotifyDestinationDelegate NotifyLayerPresenter;

        public void ExecuteCommandInLayerPresenter(IEditorCommand cmd, bool bUndo)
        {
            if (NotifyLayerPresenter != null)
            {
                NotifyLayerPresenter(cmd, bUndo);
            }
            else
            {
                SimpleTrace.Warning("NotifyLayerPresenter not connected");
            }
        }

        public event NotifyDestinationDelegate NotifyProjectPresenter;

        public void ExecuteCommandInSolutionViewPresenter(IEditorCommand pcmd, bool Undo)
        {
            if (NotifyProjectPresenter != null)
            {
                NotifyProjectPresenter(pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyProjectPresenter not connected");
            }
        }

        public event NotifyDestinationDelegate NotifyNetPresenter;

        public void OnNotifyNetPresenter(IEditorCommand pcmd, bool Undo)
        {
            if (NotifyNetPresenter != null)
            {
                NotifyNetPresenter(pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyNetPresenter not connected");
            }
        }

        public event NotifyDestinationDelegate NotifyComunicationPresenter;
        public void ExecuteCommandInCommunicationPresenter(IEditorCommand pcmd, bool Undo)
        {
            if (NotifyComunicationPresenter != null)
            {
                NotifyComunicationPresenter(pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyComunicationPresenter not connected");
            }
        }

        public event NotifyDestinationDelegateNoReturnValue NotifyUndoRedoPresenter;

        /// <summary>
        /// Undo passes false after a successful undo and true after a failed one. Redo passes true
        /// on success and false on failure. RegisterCommandForUndo passes true.
        /// </summary>
        public void OnNotifyUndoRedoPresenter(IEditorCommand pcmd, bool Undo)
        {
            if (NotifyUndoRedoPresenter != null)
            {
                NotifyUndoRedoPresenter(pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyUndoRedoPresenter not connected");
            }
        }

        public event NotifyDestinationDelegateWithError NotifyComponentPropertiesPresenter;

        public void ExecuteCommandInComponentPropertiesPresenter(IEditorCommand pcmd, bool Undo, bool bError, string ErrorMessage)
        {
            if (NotifyComponentPropertiesPresenter != null)
            {
                NotifyComponentPropertiesPresenter(pcmd, Undo, bError, ErrorMessage);
            }
            else
            {
                SimpleTrace.Warning("NotifyComponentPropertiesPresenter not connected");
            }
        }

        public event NotifyDestinationDelegateSenderNoReturnValue NotifyApplicationController;

        public void OnNotifyApplicationController(EditorCommandSender sender, IEditorCommand pcmd, bool Undo)
        {
            if (NotifyApplicationController != null)
            {
                NotifyApplicationController(sender, pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyApplicationController not connected");
            }
        }

        public event NotifyDestinationDelegateSenderNoReturnValue NotifyApplicationControllerAfterCommand;

        public void OnNotifyApplicationControllerAfterCommand(EditorCommandSender sender, IEditorCommand pcmd, bool Undo)
        {
            if (NotifyApplicationControllerAfterCommand != null)
            {
                NotifyApplicationControllerAfterCommand(sender, pcmd, Undo);
            }
            else
            {
                SimpleTrace.Warning("NotifyApplicationControllerAfterCommand not connected");
            }
        }



        public event NotifyPropertyValueChangeDelegate OnNotifyPropertyValueChange;

        public void NotifyPropertyValueChange(string sPropertyame, object Value)
        {
            if (OnNotifyPropertyValueChange != null)
            {
                OnNotifyPropertyValueChange(sPropertyame, Value);
            }
            else
            {
                SimpleTrace.Warning("OnNotifyPropertyValueChange not connected");
            }
        }
        #endregion

        public event NotifyWithoutParamsDelegate NotifyUndoRedoPresenterClearRedo;

        /// <summary>
        /// Raised right after the redo list has been emptied for a newly recorded command.
        /// </summary>
        public void OnNotifyUndoRedoPresenterClearRedo()
        {
            if (NotifyUndoRedoPresenterClearRedo != null)
            {
                NotifyUndoRedoPresenterClearRedo();
            }
            else
            {
                SimpleTrace.Warning("NotifyUndoRedoPresenterClearRedo not connected");
            }
        }

        /// <summary>
        /// Returns the top of the undo stack without removing it, or null when the stack is empty.
        /// </summary>
        public IEditorCommand GetLastCommand()
        {
            if (this._UndoCommandList.Count > 0)
            {
                return _UndoCommandList[_UndoCommandList.Count - 1];
            }
            else
            {
                return null;
            }
        }

        public bool ActivateUndo
        {
            get
            {
                return this._IsUndoActivated;
            }
            set
            {
                _IsUndoActivated = value;
            }
            
        }

        public void Do()
        {
        }

        /// <summary>
        /// Empties both lists without raising any presenter event.
        /// </summary>
        public void Clear()
        {
            _UndoCommandList.Clear();
            _RedoCommandList.Clear();
        }

        public void Undo()
        {
            // When undo is not activated the call returns at once, without locking the UI.
            if (this._IsUndoActivated)
            {
                try
                {
                    // The UI is locked before any work and unlocked in finally, so an exception
                    // from cmd.Undo still leaves it unlocked.
                    UpdateUI(UIUpdateCommand.Lock, null);

                    IEditorCommand cmd = null;
                    // The top command is popped under the lock; on an empty stack cmd stays null
                    // and the method only locks and unlocks the UI.
                    lock (_SynchUndoRedo)
                    {
                        if (_UndoCommandList.Count > 0)
                        {
                            cmd = _UndoCommandList[_UndoCommandList.Count - 1];
                            _UndoCommandList.RemoveAt(_UndoCommandList.Count - 1);
                        }
                    }


                    if (cmd != null)
                    {
                        // The command runs its own undo outside the lock, so list access is not
                        // held up by command work.
                        bool bSuccess = cmd.Undo();
                        if (bSuccess)
                        {
                            lock (_SynchUndoRedo)
                            {
                                // A successful undo makes the command available to Redo.
                                _RedoCommandList.Add(cmd);
                            }
                            OnNotifyUndoRedoPresenter(cmd, false);

                        }
                        else
                        {
                            // On failure the command goes onto neither list, so it drops out of
                            // the history.
                            SimpleTrace.Warning("Undo command failed: " + cmd.Text);
                            lock (_SynchUndoRedo)
                            {
                                _UndoCommandList.Remove(cmd);
                            }
                            OnNotifyUndoRedoPresenter(cmd, true);
                        }
                    }

                }
                finally
                {
                    UpdateUI(UIUpdateCommand.UnLock, null);
                }
            }

        }

        public void Redo()
        {
            // Mirrors Undo: it returns at once unless undo is activated and locks the UI around
            // the work.
            if (this._IsUndoActivated)
            {
                try
                {
                    UpdateUI(UIUpdateCommand.Lock, null);
                    IEditorCommand cmd = null;

                    lock (_SynchUndoRedo)
                    {
                        if (_RedoCommandList.Count > 0)
                        {
                            cmd = _RedoCommandList[_RedoCommandList.Count - 1];
                            _RedoCommandList.RemoveAt(_RedoCommandList.Count - 1);
                        }
                    }


                    if (cmd != null)
                    {
                        bool bSuccess = cmd.Redo();
                        if (bSuccess)
                        {
                            lock (_SynchUndoRedo)
                            {
                                // A successful redo puts the command back on the undo stack.
                                _UndoCommandList.Add(cmd);
                            }
                            OnNotifyUndoRedoPresenter(cmd, true);

                        }
                        else
                        {

                            lock (_SynchUndoRedo)
                            {
                                // A failed redo puts the command back on the redo stack, so a
                                // later Redo tries it again.
                                _RedoCommandList.Add(cmd);
                            }
                            OnNotifyUndoRedoPresenter(cmd, false);
                        }
                    }
                }
                finally
                {
                    UpdateUI(UIUpdateCommand.UnLock, null);
                }
            }
        }

        private void RegisterCommandForUndo(IEditorCommand cmd)
        {
            // DeleteEmptyNets, CreateEmptyNetCommand and RenameNetCommand never enter the history.
            // IsExcludedCommand checks the same three types before Do reaches this method.
            if (cmd is DeleteEmptyNets)
            {
                return;
            }
            if (cmd is CreateEmptyNetCommand)
            {
                return;
            }

            if (cmd is RenameNetCommand)
            {
                return;
            }

            
            if (_IsUndoActivated)
            {
                lock (_SynchUndoRedo)
                {
                    // The ID is taken before the counter is incremented: with the counter at 7,
                    // the command gets 7 and the counter becomes 8.
                    cmd.CommandID = _CommandCounter;
                    _CommandCounter++;
                    _UndoCommandList.Add(cmd);
                }
                OnNotifyUndoRedoPresenter(cmd, true);
            }
        }

        #region IEditorCommandFacade Members


        /// <summary>
        /// Passes the facade itself as the one the command will use.
        /// </summary>
        public bool Do(IEditorCommand cmd, EditorCommandSender ecs)
        {
            return ConfigureTriggerDoAndRegisterCommandForUndo(cmd, ecs,  this);
        }

        #endregion

        private bool ConfigureTriggerDoAndRegisterCommandForUndo(IEditorCommand cmd, EditorCommandSender ecs, IEditorCommandFacade ecf)
        {
            bool ok = false;
            // Set before cmd.Do so the command can reach the facade while it runs.
            cmd.CmdFacade = ecf;
            if (cmd.Do(ecs))
            {
                // Shared-property-candidate list changes and excluded types are not recorded and
                // do not clear the redo list, but they still count as success.
                if (!IsISharedPropertyCandidateListPropertyCommand(cmd) && !IsExcludedCommand(cmd))
                {
                    RegisterCommandForUndo(cmd);
                    // The redo list is cleared even when undo is not activated and
                    // RegisterCommandForUndo recorded nothing.
                    _RedoCommandList.Clear();
                    OnNotifyUndoRedoPresenterClearRedo();
                }
                ok = true;
            }
            // The result is false only when cmd.Do returns false, and then nothing is recorded.
            return ok;
        }

        private bool IsExcludedCommand(IEditorCommand cmd)
        {
            return ((cmd is DeleteEmptyNets) || (cmd is CreateEmptyNetCommand) || (cmd is RenameNetCommand));
        }

        /// <summary>
        /// Returns true only for a PropertyChangeCommand whose Value is an
        /// ISharedPropertyCandidateList or a NestedListDefinitionList; any other command gives
        /// false.
        /// </summary>
        private bool IsISharedPropertyCandidateListPropertyCommand(IEditorCommand cmd)
        {
            bool retVal = false;
            PropertyChangeCommand pc = cmd as PropertyChangeCommand;
            if (pc != null)
            {
                if ((pc.Value is ISharedPropertyCandidateList) || (pc.Value is NestedListDefinitionList))
                {
                    retVal = true;
                }
            }
            return retVal;
        }
    }
}

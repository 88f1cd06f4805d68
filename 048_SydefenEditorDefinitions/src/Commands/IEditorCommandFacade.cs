/*
 * Contract for the hub that runs commands: Do executes a command on behalf of a sender, while
 * Undo, Redo, Clear and GetLastCommand work on its command state. Each event sits next to a method
 * taking the same parameters as the event's delegate, so listeners subscribe to the event while
 * other code calls the method. The delegates after the interface give those event signatures.
 */
using System;


using Sydefen.Definitions;

namespace Sydefen.Editor.Definitions.Commands
{
    public interface IEditorCommandFacade
    {
        bool Do(IEditorCommand cmd, EditorCommandSender ecs);

        void Undo();

        void Redo();
        void Clear();

        bool ActivateUndo { get; set; }

        event NotifyDestinationDelegateNoReturnValue NotifyUndoRedoPresenter;
        void OnNotifyUndoRedoPresenter(IEditorCommand pcmd, bool Undo);

        event NotifyDestinationDelegateWithError NotifyComponentPropertiesPresenter;
        /// <summary>
        /// The event's delegate returns bool but this method is void, so a handler's result can't
        /// reach the caller through it.
        /// </summary>
        void ExecuteCommandInComponentPropertiesPresenter(IEditorCommand pcmd, bool Undo, bool bError, String ErrorMessage);

        event NotifyDestinationDelegateSenderNoReturnValue NotifyApplicationController;
        void OnNotifyApplicationController(EditorCommandSender sender, IEditorCommand pcmd, bool Undo);

        event NotifyDestinationDelegateSenderNoReturnValue NotifyApplicationControllerAfterCommand;
        /// <summary>
        /// Calls through an IEditorCommandFacade reference that leave out Undo get false from this
        /// declaration.
        /// </summary>
        void OnNotifyApplicationControllerAfterCommand(EditorCommandSender sender, IEditorCommand pcmd, bool Undo = false);



        event NotifyPropertyValueChangeDelegate OnNotifyPropertyValueChange;
        void NotifyPropertyValueChange(String sPropertyame, object Value);

        event NotifyWithoutParamsDelegate NotifyUndoRedoPresenterClearRedo;
        void OnNotifyUndoRedoPresenterClearRedo();

        IEditorCommand GetLastCommand();

        event UICommandDelegate OnUpdateUI;

    }

    /// <summary>
    /// With several handlers on a bool-returning delegate, invoking it returns only the last
    /// handler's result.
    /// </summary>
    public delegate bool NotifyDestinationDelegate(IEditorCommand pcmd, bool Undo);
    public delegate void NotifyDestinationDelegateNoReturnValue(IEditorCommand pcmd, bool Undo);

    public delegate void NotifyDestinationDelegateSenderNoReturnValue(EditorCommandSender sender, IEditorCommand pcmd, bool Undo);

    public delegate bool NotifyDestinationDelegateWithError(IEditorCommand pcmd, bool Undo, bool bError, string ErrorMessage);

    public delegate void NotifyPropertyValueChangeDelegate(string sPropertyName, object Value);
    public delegate void NotifyWithoutParamsDelegate();
    /// <summary>
    /// Takes the sender before the command, the reverse of the parameter order of
    /// IEditorCommandFacade.Do.
    /// </summary>
    public delegate bool TriggerCommandDelegate(EditorCommandSender ecs, IEditorCommand cmd);
    
}

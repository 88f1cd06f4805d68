/*
 * Base for undoable layout commands that enforces a validate-first, execute-once sequence. Callers
 * must call Validate before Do or before a subclass's typed entry point. InternalDo then checks
 * both guards, runs the subclass's SpecializedDo, pushes the command onto the layout's undo
 * manager and marks it executed.
 */
using System;
using LorviTor.SELDATROUndoInterfaces;

namespace GarroNix
{
    [Serializable]
    public abstract class AllComands : LorviTor.IComand, IUndoable
    {
        private bool _hasAlreadyBeenExecuted = false;
        private bool _hasBeenValidated = false;

        //Not really logiclayer hacking proof, but it suggests, not to use ILayoutInternal
        private LorviTor.ILayout _layout;

        public abstract void Undo();
        public abstract void Redo();

        public AllComands(LorviTor.ILayout layout)
        {
            _layout = layout;
        }

        public LorviTor.ComandResult Validate()
        {
            // The flag is set before the subclass runs, and the guard never looks at the returned
            // result. A command validated with an Error result can therefore still execute, so
            // callers must act on the result themselves.
            _hasBeenValidated = true;
            return SpecializedValidate();
        }

        protected abstract LorviTor.ComandResult SpecializedValidate();

        public void Do()
        {
            InternalDo();
        }

        protected object InternalDo()
        {
            GuardIsValidated();
            GuardHasNotBeenExecuted();

            // If SpecializedDo throws, the command is neither pushed to the undo manager nor
            // marked executed, so it can be tried again.
            object result = SpecializedDo();

            AddToUndoManager();

            _hasAlreadyBeenExecuted = true;
            return result;
        }

        protected abstract object SpecializedDo();

        /// <summary>
        /// By default a command never blocks a redo; subclasses override this to report conflicts.
        /// </summary>
        public virtual bool RedoConflictsWith(IUndoable other)
        {
            return false;
        }

        protected void GuardIsValidated()
        {
            if (!_hasBeenValidated)
            {
                LoggingFramework.LogService.Log.LogError("Command has not been validated before execution");
                throw new LorviTor.ComandNotValidatedExeption();
            }
        }

        protected void MarkAsAlreadyExecuted()
        {
            _hasAlreadyBeenExecuted = true;
        }

        protected void GuardHasNotBeenExecuted()
        {
            if (_hasAlreadyBeenExecuted)
            {
                //Hacking proof Exception trow that comes immidietly before the operation is done.
                throw new LorviTor.ComandAlreadyExecutedException();
            }
        }

        protected void AddToUndoManager()
        {
            _layout.UndoManager.Push(this);
        }
    }
}

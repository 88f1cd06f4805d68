/*
 * Adds one element built from a template to a layout as an undoable command. Validation asks the
 * registered validator, if there is one, whether the template may be added, and turns its verdict
 * into a command result. Execution runs through the base class's InternalDo. It asks the layout's
 * internal interface to create the element, stores an undo helper that holds the layout and the
 * new element, and then notifies command listeners. Undo, Redo and Element all go through that
 * helper, so each needs a completed execution first.
 */
using System;
using LorviTor.SELDATROValidatorInterfaces;

namespace GarroNix
{
    [Serializable]
    public class AddElementComand : AllComands, LorviTor.IAddElementComand, GarroNixInternalInterfaces.IWhatHaveIDone
    {
        private LorviTor.IElementTemplate _template;
        private LorviTor.ILayout _layout;
        /// <summary>
        /// Set only by SpecializedDo and null until the command has run, so Undo, Redo and Element
        /// throw a NullReferenceException before then.
        /// </summary>
        UndoAddElement _undo;

        public AddElementComand(LorviTor.ILayout layout, LorviTor.IElementTemplate template)
            : base(layout)
        {
            _template = template;
            _layout = layout;
        }

        protected override LorviTor.ComandResult SpecializedValidate()
        {
            // With no validator registered, every add succeeds with an empty description.
            if (LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator == null)
            {
                return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, "");
            }

            ValidationResult vr = LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator.CanAddElement(_layout, _template);
            switch (vr.Result)
            {
                case ValidationResult.ResultEnum.Valid:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, vr.Description);
                case ValidationResult.ResultEnum.Error:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Error, vr.Description);
                case ValidationResult.ResultEnum.Warning:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Warning, vr.Description);
                // InValid maps to Error rather than to a separate result, so callers see one
                // result kind for both verdicts.
                case ValidationResult.ResultEnum.InValid:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Error, vr.Description);
                // Any result not mapped above is reported as Success.
                default:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, vr.Description);
            }
        }

        protected override object SpecializedDo()
        {
            // The cast assumes the layout also implements the internal layout interface; otherwise
            // an InvalidCastException is raised before anything is added.
            GarroNixInternalInterfaces.ILayoutInternal layout = (GarroNixInternalInterfaces.ILayoutInternal)_layout;

            LorviTor.IElement newElement = layout.AddNewElement(_template);

            _undo = new UndoAddElement(_layout, newElement);

            // Listeners are told only after the element exists in the layout and the undo helper
            // is in place.
            LorviTor.LogicRegistry.NotifyCommandListenersAfterCreation(newElement);

            return newElement;
        }

        public override void Undo()
        {
            _undo.Undo();
        }
        public override void Redo()
        {
            _undo.Redo();
        }

        [Serializable]
        protected class UndoAddElement
        {
            LorviTor.ILayout _layout;
            LorviTor.IElement _element;

            public UndoAddElement(LorviTor.ILayout layout, LorviTor.IElement element)
            {
                _layout = layout;
                _element = element;
            }

            public bool IsUndoable()
            {
                // The helper counts as undoable only when the layout actually returned an element.
                if (_element != null)
                    return true;
                else
                    return false;
            }

            public void Undo()
            {
                if (this.IsUndoable())
                    ((GarroNixInternalInterfaces.ILayoutInternal)_layout).RemoveElement(_element);
            }

            public void Redo()
            {
                ((GarroNixInternalInterfaces.ILayoutInternal)_layout).Populate(_element);
            }

            public LorviTor.IElement Element
            {
                get { return _element; }
            }
        }

        public LorviTor.IElement Element
        {
            get { return _undo.Element; }
        }

        /// <summary>
        /// Conflicts only with another add-element command, and only when re-running this command's
        /// own validation against the current layout now returns Warning. Success or Error do not
        /// count as a conflict.
        /// </summary>
        public override bool RedoConflictsWith(LorviTor.SELDATROUndoInterfaces.IUndoable other)
        {
            if (other is LorviTor.IAddElementComand)
            {
                if (SpecializedValidate().Result == LorviTor.ComandResult.ResultEnum.Warning)
                {
                    return true;
                }
            }
            return false;
        }

        // Borland Visibility Hack
        public LorviTor.IElement Add()
        {
            return (LorviTor.IElement)InternalDo();
        }

        /// <summary>
        /// Adding never deletes, so this always reports false.
        /// </summary>
        public bool HasDeletedThisElement(ulong idOfElement)
        {
            return false;
        }
    }
}

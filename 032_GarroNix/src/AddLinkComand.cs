/*
 * Creates a link from one element's out-point to an in-point as an undoable command. The layout
 * comes from the out-point's element and is used both for the base class's undo manager and for
 * the insertion itself. Validation asks the registered validator and passes most of its verdicts
 * through unchanged. Execution adds the link, stores an undo helper and notifies listeners. A redo
 * conflicts with commands that deleted either endpoint's element, and with commands that also link
 * into the same in-point.
 */
using System;

namespace GarroNix
{
    [Serializable]
    public class AddLinkComand : AllComands, LorviTor.IAddLinkComand
    {
        private LorviTor.IInPoint _inPoint;
        private LorviTor.IOutPoint _outPoint;
        private UndoAddLink _undo;

        /// <summary>
        /// The out-point is cast to IElementPoint to reach its element and layout, so a null or
        /// non-element point fails here, at construction.
        /// </summary>
        public AddLinkComand(LorviTor.IOutPoint outPoint, LorviTor.IInPoint inPoint) : base((((LorviTor.IElementPoint)outPoint).GetElement()).GetLayout())
        {
            _outPoint = outPoint;
            _inPoint = inPoint;
        }

        protected override LorviTor.ComandResult SpecializedValidate()
        {
            if (LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator == null)
            {
                return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, "");
            }
            
            LorviTor.SELDATROValidatorInterfaces.ValidationResult vr = 
                LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator.CanBeLinked(_outPoint, _inPoint);
            // Unlike element validation, InValid, Coerced and DoesAlreadyExist keep their own
            // result kinds. Warning is not listed, so it falls through to the default Success.
            switch (vr.Result)
            {
                case LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.Valid:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, vr.Description);
                case LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.InValid:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.InValid, vr.Description);
                case LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.Coerced:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Coerced, vr.Description);
                case LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.DoesAlreadyExist:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.DoesAlreadyExist, vr.Description); 
                case LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.Error:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Error, vr.Description);
                default:
                    return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, vr.Description);
            }
        }

        protected override object SpecializedDo()
        {
            // The layout is found again through the internal point interface rather than from the
            // stored base layout, so both casts must succeed on the out-point and its layout.
            GarroNixInternalInterfaces.ILayoutInternal layout = (GarroNixInternalInterfaces.ILayoutInternal)((GarroNixInternalInterfaces.IPointInternal)_outPoint).GetElement().GetLayout();
            LorviTor.ILink link = layout.AddNewLink(_outPoint, _inPoint);

            _undo = new UndoAddLink((LorviTor.ILayout)layout, link);

            LorviTor.LogicRegistry.NotifyCommandListenersAfterCreation(link);

            return link;
        }

        public override void Undo()
        {
            _undo.Undo();
        }

        public override void Redo()
        {
            _undo.Redo();
        }
        public override bool RedoConflictsWith(LorviTor.SELDATROUndoInterfaces.IUndoable other)
        {
            // Both endpoint elements are checked by id, so deleting either end element blocks
            // redoing the link. AddElementComand also implements this interface and always answers
            // false, so it never conflicts here.
            if (other is GarroNixInternalInterfaces.IWhatHaveIDone)
            {
                if (((GarroNixInternalInterfaces.IWhatHaveIDone)other).HasDeletedThisElement(((LorviTor.IElementPoint)_inPoint).GetElement().GetId()) ||
                    ((GarroNixInternalInterfaces.IWhatHaveIDone)other).HasDeletedThisElement(((LorviTor.IElementPoint)_outPoint).GetElement().GetId()))
                {
                    return true;
                }
            }
            if (other is AddLinkComand)
            {
                // This compares the in-points by reference. Two links into the same in-point
                // object conflict even when their out-points differ, but separate point objects
                // with equal names do not.
                if ((other as AddLinkComand)._inPoint == _inPoint)
                {
                    return true;
                }
            }
            return false;
        }

        // Borland Visibility Hack
        public LorviTor.ILink Add()
        {
            return (LorviTor.ILink)InternalDo();
        }

        [Serializable]
        protected class UndoAddLink
        {
            LorviTor.ILayout _layout;
            LorviTor.ILink _link;

            public UndoAddLink(LorviTor.ILayout layout, LorviTor.ILink link)
            {
                _layout = layout;
                _link = link;
            }

            public bool IsUndoable()
            {
                // Undo is skipped when the layout returned no link.
                if (_link != null)
                    return true;
                else
                    return false;
            }

            public void Undo()
            {
                if (this.IsUndoable())
                    ((GarroNixInternalInterfaces.ILayoutInternal)_layout).RemoveLink(_link);
            }
            public void Redo()
            {
                ((GarroNixInternalInterfaces.ILayoutInternal)_layout).Populate(_link);
            }
        }
    }
}

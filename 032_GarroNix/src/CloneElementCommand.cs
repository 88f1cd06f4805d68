/*
 * Copies an existing element, into its own layout or into another one, by adding a new element
 * from the same template and then copying state onto it. The template is looked up in the global
 * building blocks by the source's template id. The inherited add creates the element, stores its
 * undo helper and notifies listeners. After that, parameter values and the Inverted flag of every
 * in-point and out-point are copied across, each matched to its counterpart by name.
 */
using System;

namespace GarroNix
{
    public class CloneElementCommand : AddElementComand
    {
        private LorviTor.IElement _sourceElement;
        private LorviTor.IElement _clonedElement;

        public CloneElementCommand(LorviTor.IElement sourceElement)
            : base(sourceElement.GetLayout(), LorviTor.LogicRegistry.BuildingBlocks.GetTemplate(sourceElement.TemplateId))
        {
            _sourceElement = sourceElement;
        }

        /// <summary>
        /// Places the copy in a layout other than the source's; validation and undo then work
        /// against that target layout.
        /// </summary>
        public CloneElementCommand(LorviTor.ILayout otherLayout, LorviTor.IElement sourceElement)
            : base(otherLayout, LorviTor.LogicRegistry.BuildingBlocks.GetTemplate(sourceElement.TemplateId))
        {
            _sourceElement = sourceElement;
        }

        protected override LorviTor.ComandResult SpecializedValidate()
        {
            return base.SpecializedValidate();
        }

        protected override object SpecializedDo()
        {
            // Listeners are notified inside this base call, so they see the new element before any
            // parameter values or Inverted flags are copied.
            _clonedElement = (LorviTor.IElement) base.SpecializedDo();

            foreach (LorviTor.IParameter parameter in _sourceElement.GetParameters())
            {
                // The Number parameter is skipped, so the clone keeps whatever value its own
                // creation gave it.
                if (parameter.Name != "Number")
                {
                    GarroNixInternalInterfaces.IParameterInternal clonedParameter =
                        (GarroNixInternalInterfaces.IParameterInternal)this.FindCorrenspondingTargetParameter(parameter);

                    // Values are set through the internal parameter interface, so a target
                    // parameter that does not implement IParameterInternal makes the cast throw.
                    clonedParameter.Value = parameter.Value;
                }
            }

            foreach (LorviTor.IInPoint inPoint in _sourceElement.GetInPoints())
            {
                GarroNixInternalInterfaces.IPointInternal clonedInPoint =
                    (GarroNixInternalInterfaces.IPointInternal)this.FindCorrenspondingInPoint(inPoint);

                clonedInPoint.Inverted = inPoint.Inverted;
            }

            foreach (LorviTor.IOutPoint outPoint in _sourceElement.GetOutPoints())
            {
                GarroNixInternalInterfaces.IPointInternal clonedOutPoint =
                    (GarroNixInternalInterfaces.IPointInternal)this.FindCorrenspondingOutPoint(outPoint);
                
                clonedOutPoint.Inverted = outPoint.Inverted;
            }


            return _clonedElement;
        }

        private LorviTor.IParameter FindCorrenspondingTargetParameter(LorviTor.IParameter parameter)
        {
            // Searches linearly by exact name and returns the first match. If nothing matches it
            // throws ApplicationException; the base call has already added the element by then,
            // and InternalDo does not push the command to the undo manager.
            foreach (LorviTor.IParameter searchParam in _clonedElement.GetParameters())
            {
                if (searchParam.Name == parameter.Name)
                {
                    return searchParam;
                }
            }

            throw new ApplicationException(string.Format("Cannot find parameter '{0}' in target element", parameter.Name));
        }

        private LorviTor.IInPoint FindCorrenspondingInPoint(LorviTor.IInPoint inPoint){
            foreach (LorviTor.IInPoint searchPoint in _clonedElement.GetInPoints()){
                
                if(searchPoint.GetName() == inPoint.GetName()){
                    return searchPoint;
                }
            }
            throw new ApplicationException(string.Format("Cannot find In-Point '{0}' in target element", inPoint.GetName()));
        }

        private LorviTor.IOutPoint FindCorrenspondingOutPoint(LorviTor.IOutPoint outPoint)
        {
            foreach (LorviTor.IOutPoint searchPoint in _clonedElement.GetOutPoints())
            {

                if (searchPoint.GetName() == outPoint.GetName())
                {
                    return searchPoint;
                }
            }
            throw new ApplicationException(string.Format("Cannot find In-Point '{0}' in target element", outPoint.GetName()));
        }

        // Borland Visibility Hack
        public LorviTor.IElement CloneElement(){
            // SpecializedDo is called directly, so InternalDo's validation and single-execution
            // guards are not applied and the command is not pushed to the undo manager.
            this.SpecializedDo();
            return _clonedElement;
        }
    }
}

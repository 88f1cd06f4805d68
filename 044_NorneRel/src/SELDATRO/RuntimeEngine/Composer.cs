/*
 * Builds the runtime simulator for a layout. PrepareComponents walks the layout's elements, turns
 * each one into a Component through the static Create factory, and collects them in a SortedList
 * ordered by ComponentSorter. The Simulator is then constructed from that list. Create maps each
 * element's template type to a calculator and a component class, and it passes the eventDriven
 * flag to the time-based elements and the value request callback to input elements.
 */
using System;
using System.Collections;
using LorviTor;
using Definitions;

using NorneRel.Runtime;

namespace SELDATRO.RuntimeEngine
{
	/// <summary>
	/// Keeps the layout and callback given at construction; each simulator-creating call builds a
	/// new set of components from them.
	/// </summary>
	public class Composer
    {
        #region members
        private ILayout _layout;
        private IRequestValue _requestValueCallback;
        #endregion

        #region constructor
        public Composer(ILayout layout, IRequestValue requestValueCallback)
            : base()
        {
            _layout = layout;
            _requestValueCallback = requestValueCallback;
        }
        #endregion

        #region functions
        public Simulator CreateSimulator(bool eventDriven)
        {
            // The eventDriven flag reaches the components but not the Simulator constructor,
            // unlike CreateEventDrivenSimulator, which passes true to both.
            return new Simulator(PrepareComponents(_layout, eventDriven));
        }

        public Simulator CreateEventDrivenSimulator()
        {
            return new Simulator(PrepareComponents(_layout, true), true);
        }

        private SortedList PrepareComponents(ILayout layout, bool eventDriven)
        {
            // ComponentSorter orders components by their element's number parameter, so the
            // simulator receives them in ascending number order. SortedList.Add throws
            // ArgumentException when two components compare equal, so element numbers must be
            // unique.
            SortedList componentList = new SortedList(new ComponentSorter());
            // Values is a live view of the sorted list, so the finder also sees components added
            // after it was created.
            ComponentFinder finder = new ComponentFinder(componentList.Values);
            foreach (IElement element in layout.GetElements())
            {
                Component component = Create(element, finder, eventDriven, this._requestValueCallback);

                // The component serves as both key and value; the key only provides the ordering.
                componentList.Add(component, component);
            }
            return componentList;
        }

        public static Component Create(IElement element, IFindComponent finder, bool eventDriven, IRequestValue requestValueCallback)
        {
            TemplateDefinitions.ElementTypes elementType = TemplateDefinitions.GetElementTypeFromTemplateId(element.TemplateId);

            if (elementType == TemplateDefinitions.ElementTypes.Activator)
                return new ActivatorComponent(element, finder, null);

            if (elementType == TemplateDefinitions.ElementTypes.ArithmeticOperation)
                return new Component(new ArithmeticOperatorCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.MinMaxFinder)
                return new Component(new MinMaxFinderCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Comparator)
                return new Component(new ComparatorCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Inverter)
                return new Component(new InverterCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Counter)
                return new Component(new CounterCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.RsFlipFlop)
                return new Component(new RsFlipFlopCalculator(element), element, finder);

            // Only the PID controller among the plain components is told whether the simulation is
            // event driven.
            if (elementType == TemplateDefinitions.ElementTypes.PidController)
                return new Component(new PidControllerCalculator(element, eventDriven), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Converter)
                return new Component(new ConverterCalculator(element), element, finder);

            // Delay, timer and oscillator elements are wrapped in DelayComponent together with the
            // eventDriven flag, rather than in a plain Component.
            if (elementType == TemplateDefinitions.ElementTypes.Delay)
                return new DelayComponent(element, finder, eventDriven, new DelayCalculator(element, eventDriven));

            if (elementType == TemplateDefinitions.ElementTypes.Filter)
                return new Component(new FilterCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Gate)
                return new Component(new GateCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Input)
                return new InputComponent(element, finder, requestValueCallback);

            // The three logical operator types share one calculator class, which is constructed
            // with the element.
            if ((elementType == TemplateDefinitions.ElementTypes.LogicalOr)
                || (elementType == TemplateDefinitions.ElementTypes.LogicalAnd)
                || (elementType == TemplateDefinitions.ElementTypes.LogicalXor))
                return new Component(new LogicOperatorCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Output)
                return new OutputComponent(element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.TextElement)
                return new Component(new TextCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Timer)
                return new DelayComponent(element, finder, eventDriven, new TimerCalculator(element, eventDriven));

            if (elementType == TemplateDefinitions.ElementTypes.Switch)
                return new Component(new SwitchCalculator(element), element, finder);

            if (elementType == TemplateDefinitions.ElementTypes.Oscillator)
                return new DelayComponent(element, finder, eventDriven, new OscillatorCalculator(element, eventDriven));

            // Any template type not listed above ends up here; the message holds the template id
            // and the parameter name is element.
            throw new ArgumentException(element.TemplateId.ToString(), "element");
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using NUnit.Framework;
using LorviTor;
using Definitions;
using SELDATRO.RuntimeEngine;
using Sydefen.Definitions.GraphicalLogic;
using SydefenSELDATRO;

namespace SELDATRO.Tests
{
    [TestFixture]
    public class RuntimeTests
    {
        /// <summary>
        /// Keeps the signal that the runtime last reported for each output.
        /// </summary>
        private class Callback : IRuntimeCallback
        {
            private readonly Hashtable _last = new Hashtable();
            private int _steps;
            public void RuntimeStarted() { }
            public void RuntimeStopped() { }

            public void CalculationStepPerformed(SortedList results)
            {
                lock (_last)
                {
                    foreach (DictionaryEntry entry in results)
                        _last[entry.Key] = entry.Value;
                    _steps++;
                }
            }

            public int Steps
            {
                get { lock (_last) return _steps; }
            }

            public bool WaitForStepAfter(int steps, int timeoutMs)
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (Steps <= steps && watch.ElapsedMilliseconds < timeoutMs)
                    Thread.Sleep(10);
                return Steps > steps;
            }

            public bool WaitFor(ulong outputId, bool value, int timeoutMs)
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < timeoutMs)
                {
                    lock (_last)
                    {
                        if (_last.ContainsKey(outputId) && ((Signal)_last[outputId]).Value.AsBoolean == value)
                            return true;
                    }
                    Thread.Sleep(10);
                }
                return false;
            }
        }

        private Access _access;
        private Callback _callback;
        private IElement _in1, _in2, _out;

        /// <summary>
        /// Two inputs into an AND gate, its result through a delay of the given milliseconds to an
        /// output; the host gets the layout as XML.
        /// </summary>
        private void StartRuntime(Access.RuntimeEngineTypes engine, int delayMs)
        {
            LayoutBuilder builder = new LayoutBuilder();
            _in1 = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            _in2 = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 120);
            IElement and = builder.Add(TemplateDefinitions.TemplateIdAnd2Input, 200, 60);
            IElement delay = builder.Add(TemplateDefinitions.TemplateIdDelay, 350, 60);
            _out = builder.Add(TemplateDefinitions.TemplateIdOutput, 500, 60);
            builder.Set(delay, ParameterDefinitions.Delay.ParameterDelayTypeName, "Milliseconds");
            builder.Set(delay, ParameterDefinitions.Delay.ParameterDelayValueName, delayMs.ToString());
            builder.Link(_in1, "Out", and, "In01");
            builder.Link(_in2, "Out", and, "In02");
            builder.Link(and, "Out", delay, "In");
            builder.Link(delay, "Out", _out, "In");

            _access = new Access();
            _callback = new Callback();
            _access.RuntimeCallback = _callback;
            _access.EngineType = engine;
            _access.SetLayout(builder.SaveToXml(), false);
            _access.StartRuntime(TimeSpan.FromMilliseconds(20), false);
        }

        [TearDown]
        public void StopRuntime()
        {
            if (_access != null)
                _access.StopRuntime();
            _access = null;
        }

        [Test]
        public void EventDrivenRuntime_AndGateAndDelay_OutputFollowsBothInputsAfterTheDelay()
        {
            StartRuntime(Access.RuntimeEngineTypes.EventDriven, 300);
            _access.TriggerValue(_in1.GetId(), new Value(true));
            // The gate stays false; the delay takes that value and ignores new values until it
            // has run out, which brings one more step.
            Assert.IsTrue(_callback.WaitForStepAfter(_callback.Steps, 5000));
            Stopwatch watch = Stopwatch.StartNew();
            _access.TriggerValue(_in2.GetId(), new Value(true));

            Assert.IsTrue(_callback.WaitFor(_out.GetId(), true, 5000));
            Assert.GreaterOrEqual(watch.ElapsedMilliseconds, 250);

            _access.TriggerValue(_in1.GetId(), new Value(false));
            Assert.IsTrue(_callback.WaitFor(_out.GetId(), false, 5000));
        }

        [Test]
        public void CyclicRuntime_OneInputStaysFalse_OutputStaysFalse()
        {
            StartRuntime(Access.RuntimeEngineTypes.Cyclic, 40);
            _access.TriggerValue(_in1.GetId(), new Value(true));
            Assert.IsFalse(_callback.WaitFor(_out.GetId(), true, 400));

            _access.TriggerValue(_in2.GetId(), new Value(true));
            Assert.IsTrue(_callback.WaitFor(_out.GetId(), true, 5000));
        }

        [Test]
        public void SimulationReset_AfterAValuePassedTheDelay_SendsTheDefaultAgain()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            IElement delay = builder.Add(TemplateDefinitions.TemplateIdDelay, 200, 20);
            builder.Set(delay, ParameterDefinitions.Delay.ParameterDelayTypeName, "Milliseconds");
            builder.Set(delay, ParameterDefinitions.Delay.ParameterDelayValueName, "10");
            builder.Link(input, "Out", delay, "In");

            // The simulator as the layout editor's simulator dialog composes it: each step moves
            // its clock on by one second.
            Simulator simulator = new Composer(builder.Graphic.LogicLayout, null).CreateSimulator(false);
            simulator.ResetState();
            IComponent delayComponent = null;
            foreach (IComponent component in simulator.Components)
                if (component.Element == delay)
                    delayComponent = component;

            ((IInputComponent)simulator.InElementComponents[input.GetId()]).Trigger(new Value(true));
            for (int i = 0; i < 3; i++)
                simulator.PerformSimulationStep();
            Assert.IsTrue(delayComponent.GetSignalFor("Out").Value.AsBoolean);

            try
            {
                simulator.ResetState();
                Assert.IsFalse(delayComponent.GetSignalFor("Out").Value.AsBoolean);
            }
            finally
            {
                simulator.Dispose();
            }
        }

        [Test]
        public void EventDrivenPidController_IntegratesOncePerPeriod()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement pid = builder.Add(TemplateDefinitions.TemplateIdPidController, 200, 20);
            builder.Set(pid, ParameterDefinitions.PidController.ParameterControllerTypeName, "Integrate");
            NorneRel.Runtime.PidControllerCalculator calculator = new NorneRel.Runtime.PidControllerCalculator(pid, true);
            try
            {
                // E = 1, TTC = 1, no proportional part: the output grows by 1 each period (1 s).
                PointSignals inputs = new PointSignals();
                inputs.Add(new PointSignal(new Signal(new Value(1.0), true), pid.GetInPoint("E")));
                inputs.Add(new PointSignal(new Signal(new Value(0.0), true), pid.GetInPoint("PFAK")));
                inputs.Add(new PointSignal(new Signal(new Value(1.0), true), pid.GetInPoint("TTC")));
                Clock clock = new Clock();

                calculator.CalculateSignals(clock, inputs);
                // Waits for the first period's end; steps taken meanwhile do not arm the timer again.
                double output = 0.0;
                for (int i = 0; i < 200 && output == 0.0; i++)
                {
                    Thread.Sleep(50);
                    output = calculator.CalculateSignals(clock, inputs).Get("A").Signal.Value.AsDouble;
                }
                Assert.AreEqual(1.0, output);
                // A further step within the same period leaves the output as it is.
                Assert.AreEqual(1.0, calculator.CalculateSignals(clock, inputs).Get("A").Signal.Value.AsDouble);
            }
            finally
            {
                calculator.Dispose();
            }
        }

        [Test]
        public void IntegerDivision_DropsTheRemainder()
        {
            Assert.AreEqual(3, (new Value(TypeCode.Int32, 7) / new Value(TypeCode.Int32, 2)).AsInt32);
            Assert.AreEqual(-3, (new Value(TypeCode.Int32, -7) / new Value(TypeCode.Int32, 2)).AsInt32);
            Assert.AreEqual(3.5, (new Value(TypeCode.Double, 7) / new Value(TypeCode.Double, 2)).AsDouble);
        }
    }
}

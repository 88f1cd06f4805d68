using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Definitions;
using LorviTor;
using NUnit.Framework;
using SELDATRO.Tests;
using Sydefen.ComponentProvider.Components.GraphicalLogic;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.GraphicalLogic;
using Sydefen.Definitions.IDs;
using SydefenSELDATRO;

namespace Component.Tests
{
    /// <summary>
    /// The graphical logic component as the runtime drives it: its LogicData holds a layout made
    /// in the logic editor, values received on its input shared properties go into the logic
    /// engine, and the engine's results go out on its output shared properties.
    /// </summary>
    [TestFixture]
    public class GraphicalLogicTests
    {
        /// <summary>
        /// Two inputs into an AND gate into an output, named In1, In2 and Out; LogicData made from
        /// it as the component's property editor makes it when the editor is closed with OK.
        /// </summary>
        private static SELDATROData CreateAndGateLogic()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement in1 = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            IElement in2 = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 120);
            IElement and = builder.Add(TemplateDefinitions.TemplateIdAnd2Input, 200, 60);
            IElement output = builder.Add(TemplateDefinitions.TemplateIdOutput, 350, 60);
            Rename(in1, "In1");
            Rename(in2, "In2");
            Rename(output, "Out");
            builder.Link(in1, "Out", and, "In01");
            builder.Link(in2, "Out", and, "In02");
            builder.Link(and, "Out", output, "In");

            Access access = new Access();
            access.SetLayout(builder.SaveToXml(), false);
            SELDATROData data = new SELDATROData();
            data.Formula = access.GetLayout();
            foreach (DictionaryEntry item in access.ListOfInputs)
            {
                InOutInfo info = (InOutInfo)item.Value;
                info.IsInput = true;
                data.Inputs.Add((ulong)item.Key, info);
            }
            foreach (DictionaryEntry item in access.ListOfOutputs)
            {
                InOutInfo info = (InOutInfo)item.Value;
                info.IsInput = false;
                data.Outputs.Add((ulong)item.Key, info);
            }
            return data;
        }

        private static void Rename(IElement element, string name)
        {
            IComand command = LogicRegistry.LogicComandFactory.CreateRenameElementComand(element, name);
            Assert.That(command.Validate().Result, Is.EqualTo(ComandResult.ResultEnum.ok));
            command.Do();
        }

        private static GraphicalLogicComponent StartLogic(RecordingFacade facade, SELDATROData data, bool cyclic)
        {
            GraphicalLogicComponent logic = new GraphicalLogicComponent();
            logic.ID = new PPCID(1, 2, 3);
            logic.AutoIncrementID = 9;
            logic.CommunicationFacade = facade;
            logic.RTValueStore = new MemoryRTValueStore();
            logic.InitStaticProperties();
            // The stored property values, as the runtime loads them.
            logic.SELDATROData = data;
            logic.CyclicCalculation = cyclic;
            logic.CalculationInterval = 20;
            logic.StartRuntime = true;
            logic.InitDynamicProperties();
            logic.AfterLoad();
            logic.TurnOn();
            return logic;
        }

        private static void Receive(GraphicalLogicComponent logic, string spName, object value)
        {
            logic.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        /// <summary>
        /// Waits until the output has sent the given Boolean as its last value.
        /// </summary>
        private static bool WaitForOutput(RecordingFacade facade, string spName, bool value)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                var sent = facade.SentOn(spName);
                if (sent.Count > 0 && ((DataPointValue)sent[sent.Count - 1]).ToBoolean(null) == value)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        [Test]
        public void LayoutComputesOutputFromValuesReceivedOnInputs()
        {
            RecordingFacade facade = new RecordingFacade();
            GraphicalLogicComponent logic = StartLogic(facade, CreateAndGateLogic(), false);
            try
            {
                Receive(logic, "In1", new DataPointBooleanValue(true));
                Receive(logic, "In2", new DataPointBooleanValue(true));
                Assert.That(WaitForOutput(facade, "Out", true), Is.True);
                Assert.That(facade.SentOn("Out")[facade.SentOn("Out").Count - 1], Is.InstanceOf<DataPointBooleanValue>());

                Receive(logic, "In1", false);
                Assert.That(WaitForOutput(facade, "Out", false), Is.True);
            }
            finally
            {
                logic.TurnOff();
                logic.Dispose();
            }
        }
    }
}

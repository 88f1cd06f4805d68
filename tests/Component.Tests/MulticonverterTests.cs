using System;
using System.Diagnostics;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Multiconverter;
using Sydefen.Definitions.Multiconverter;

namespace Component.Tests
{
    /// <summary>
    /// The multiconverter compiles the user's C# Parse method when it is turned on and runs it for
    /// each value received on an input; what the code writes to the output table is sent.
    /// </summary>
    [TestFixture]
    public class MulticonverterTests
    {
        [Test]
        public void UserCodeComputesOutputFromInput()
        {
            // The generated code imports WinForms and LINQ to XML, which the runtime has loaded.
            GC.KeepAlive(typeof(System.Windows.Forms.Control));
            GC.KeepAlive(typeof(System.Xml.Linq.XDocument));
            RecordingFacade facade = new RecordingFacade();
            MulticonverterComponent converter = ComponentRun.Start(new MulticonverterComponent(), facade, configure: c =>
            {
                MulticonverterInputEntryList inputs = new MulticonverterInputEntryList();
                inputs.Add("1", new MulticonverterInputEntry { ID = 1, Name = "In1" });
                MulticonverterOutputEntryList outputs = new MulticonverterOutputEntryList();
                outputs.Add("1", new MulticonverterOutputEntry { ID = 1, Name = "Out1" });
                ComponentRun.Set(c, "MulticonverterInputEntryList", inputs);
                ComponentRun.Set(c, "MulticonverterOutputEntryList", outputs);
                ComponentRun.Set(c, "ParserCodeData", new MulticonverterCodeData(
                    "public override void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues, System.Collections.Generic.List<string> OutputNames = null )\r\n" +
                    "{ htOutputValues[\"Out1\"] = Convert.ToInt32( htInputValues[\"In1\"] ) * 2 + 1; }\r\n", string.Empty));
            });
            try
            {
                // The code is compiled in the background after TurnOn; inputs before that are dropped.
                Stopwatch watch = Stopwatch.StartNew();
                while (facade.SentOn("Out1").Count == 0 && watch.Elapsed.TotalSeconds < 60)
                {
                    ComponentRun.Receive(converter, "In1", 20);
                    Thread.Sleep(100);
                }
                Assert.That(facade.SentOn("Out1"), Is.Not.Empty.And.All.EqualTo(41));
            }
            finally
            {
                ComponentRun.Stop(converter);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Database;

namespace ComponentModel.Tests
{
    /// <summary>
    /// The component model as a runtime: components placed on a page and connected by a net,
    /// the page saved, the solution loaded again and started.
    /// </summary>
    [TestFixture]
    public class RuntimeTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ComponentModelTests_" + Guid.NewGuid().ToString("N"));
        }

        [TearDown]
        public void TearDown()
        {
            ComponentModelFacade.Singleton.UnloadSolution(false);
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
            }
        }

        private static SharedPropertyPacketID SP(PPCID ComponentID, string sName)
        {
            SharedProperty sp = ComponentModelFacade.Singleton.GetComponent(ComponentID).SharedProperties.GetSharedPropertyByInternalName(sName);
            return new SharedPropertyPacketID(ComponentID, sp.SPID, 0, false);
        }

        [Test]
        public void SavedNetCarriesCounterValueToMinMaxAvgWhichSendsItsMaximumOn()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            string sSolutionFile = TestSolution.Create(_Folder);
            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);

            PPCID counterID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new CounterTypeInfo()));
            PPCID minMaxID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new MinMaxAvgTypeInfo()));
            cmf.CreateNet(SP(counterID, "Count"), SP(minMaxID, "Value"));
            Assert.That(cmf.SavePage(_Folder, TestSolution.Page, null), Is.True);
            cmf.UnloadSolution(false);

            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            cmf.Start(TestSolution.Project);
            SydefenComponent counter = cmf.GetComponent(counterID);
            SydefenComponent minMax = cmf.GetComponent(minMaxID);
            counter.SharedProperties.GetSharedPropertyByInternalName("Input").ReceiveValue(true, DateTime.Now);

            Assert.That(counter.Name, Is.EqualTo("Counter1"));
            Assert.That(minMax.SharedProperties.GetSharedPropertyByInternalName("Value").LastValue, Is.EqualTo(1));
            Assert.That(minMax.SharedProperties.GetSharedPropertyByInternalName("Max").LastValue, Is.EqualTo(1.0));
        }

        [Test]
        public void PageMarkedModifiedIsReportedUntilItIsSaved()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_Folder), null, new SolutionHandlingInfo()), Is.True);
            Assert.That(cmf.IsPageModified(TestSolution.Page), Is.False);

            cmf.SetPageModified(TestSolution.Page, true);
            Assert.That(cmf.IsPageModified(TestSolution.Page), Is.True);

            Assert.That(cmf.SavePage(_Folder, TestSolution.Page, null), Is.True);
            Assert.That(cmf.IsPageModified(TestSolution.Page), Is.False);
        }

        [Test]
        public void SharedPropertyTakenOffItsNetGetsNoValueUntilPutBack()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_Folder), null, new SolutionHandlingInfo()), Is.True);
            PPCID counterID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new CounterTypeInfo()));
            PPCID minMaxID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new MinMaxAvgTypeInfo()));
            uint netID = cmf.CreateNet(SP(counterID, "Count"), SP(minMaxID, "Value"));
            cmf.Start(TestSolution.Project);
            SharedProperty input = cmf.GetComponent(counterID).SharedProperties.GetSharedPropertyByInternalName("Input");
            SharedProperty value = cmf.GetComponent(minMaxID).SharedProperties.GetSharedPropertyByInternalName("Value");

            uint oldNetID;
            cmf.DeleteSPFromNet(SP(minMaxID, "Value"), out oldNetID);
            input.ReceiveValue(true, DateTime.Now);
            Assert.That(oldNetID, Is.EqualTo(netID));
            Assert.That(value.LastValue, Is.Not.EqualTo(1));
            Assert.That(cmf.IsPageModified(TestSolution.Page), Is.True);

            cmf.AddLooseSPToExistingNet(SP(minMaxID, "Value"), oldNetID, false, null);
            input.ReceiveValue(false, DateTime.Now);
            input.ReceiveValue(true, DateTime.Now);
            Assert.That(value.LastValue, Is.EqualTo(2));
        }

        [Test]
        public void ConfigurationValueKeptByAComponentIsReadAfterTheSolutionIsLoadedAgain()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            string sSolutionFile = TestSolution.Create(_Folder);
            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            PPCID luaID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new Sydefen.ComponentProvider.Lua.ScriptInterpreterTypeInfo()));
            Assert.That(cmf.SavePage(_Folder, TestSolution.Page, null), Is.True);
            cmf.UnloadSolution(false);

            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            ((IDataConfigAccess)cmf.GetComponent(luaID)).ConfigValuesStore("ProcessingDelay", 250);
            cmf.UnloadSolution(false);

            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            Assert.That(((IDataConfigAccess)cmf.GetComponent(luaID)).ConfigValuesLoad("ProcessingDelay"), Is.EqualTo(250));
        }

        [Test]
        public void ComponentKeepingRecordsIsConnectedToItsOwnDatabaseWhenTheSolutionIsLoaded()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            string sSolutionFile = TestSolution.Create(_Folder);
            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            PPCID pbxID = cmf.AddNewComponentConglomerate(TestSolution.Page, TestSolution.Register(new PBXTypeInfo()));
            Assert.That(cmf.SavePage(_Folder, TestSolution.Page, null), Is.True);
            cmf.UnloadSolution(false);

            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            string sIdentifier = ((IDataStoreAccess)cmf.GetComponent(pbxID)).GetDataStoreIdentifier();
            cmf.UnloadSolution(false);

            string[] stores = Directory.GetFiles(_Folder, sIdentifier + ".*", SearchOption.AllDirectories);
            Assert.That(stores.Length, Is.EqualTo(1), "the component's database file");
            SQLiteDatabaseAccess db = new SQLiteDatabaseAccess();
            db.InitializeConnectionToDatabase(stores[0], new List<KeyValuePair<string, string>>());
            Assert.That(db.TableExists("PbxUserTable"), Is.True, "the table the component made in it");
            db.DisposeDatabaseConnection();
        }
    }
}

using System;
using System.IO;
using NUnit.Framework;
using ComponentModel.Tests;
using ComponentModel.Tests.Views;
using Sydefen.Client.UI.Communication;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.ServiceContracts;

namespace Client.Tests
{
    /// <summary>
    /// The client's side of the duplex service: what the server sends to the views reaches the
    /// view model of the component in the client's component model.
    /// </summary>
    [TestFixture]
    public class CallbackTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ClientCallbackTests_" + Guid.NewGuid().ToString("N"));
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

        [Test]
        public void PacketTheServerSendsToTheViewsReachesTheViewModelOfItsComponent()
        {
            ComponentTypeInfo cti = new ComponentTypeInfo()
            {
                ComponentTypeVisibleName = "Text (recorded)",
                ComponentTypeName = "TextComponent",
                ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Text",
                ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll",
                ViewModelTypeName = "RecordingViewModel",
                ViewModelTypeNamespace = "ComponentModel.Tests.Views",
                ViewModelTypeAssemblyFile = "ComponentModel.Tests.Views.dll"
            };
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_Folder), null, new SolutionHandlingInfo()), Is.True);
            PPCID textID = cmf.AddNewComponentConglomerate(TestSolution.Page, cti);
            RecordingViewModel vm = (RecordingViewModel)cmf.GetViewModel(textID);

            IDeliverValueToClientCallback callback = new DeliverValueToClientCallback();
            SydefenDataPacket packet = new SydefenDataPacket(textID);
            packet.Visible = 0;
            callback.SendDataToView(packet);

            Assert.That(vm.Packets, Is.EquivalentTo(new[] { packet }));
            Assert.That(vm.ChangedProperties, Does.Contain("Visibility"));
        }
    }
}

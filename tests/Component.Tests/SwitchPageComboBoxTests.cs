using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SwitchPageComboBox;
using Sydefen.DataPackets;
using Sydefen.DataPackets.SwitchPageComboBox;

namespace Component.Tests
{
    /// <summary>
    /// The page selector as the runtime drives it: page switches asked for on its inputs go to the
    /// view of the client whose value arrived.
    /// </summary>
    [TestFixture]
    public class SwitchPageComboBoxTests
    {
        [Test]
        public void InputsAskTheViewForThePageByNameNextOrPrevious()
        {
            RecordingViews views = new RecordingViews();
            SwitchPageComboBoxComponent component = ComponentRun.Start(new SwitchPageComboBoxComponent(), new RecordingFacade(), views);
            ComponentRun.Receive(component, "SPInSwitchPageByName", "Cellar");
            ComponentRun.Receive(component, "SPInNextPage", true);
            ComponentRun.Receive(component, "SPInPreviousPage", true);
            ComponentRun.Stop(component);

            Assert.That(views.Commands.ConvertAll(c => ((SwitchPageBySpCommandPacket)c).SwitchPageType),
                Is.EqualTo(new[] { EnumSwitchPageType.SwitchPageByPageName, EnumSwitchPageType.NextPage, EnumSwitchPageType.PrevPage }));
            Assert.That(((SwitchPageBySpCommandPacket)views.Commands[0]).PageName, Is.EqualTo("Cellar"));
        }

        [Test]
        public void FalseOnTheNextOrPreviousInputSwitchesNoPage()
        {
            RecordingViews views = new RecordingViews();
            SwitchPageComboBoxComponent component = ComponentRun.Start(new SwitchPageComboBoxComponent(), new RecordingFacade(), views);
            ComponentRun.Receive(component, "SPInNextPage", true);
            ComponentRun.Receive(component, "SPInNextPage", false);
            ComponentRun.Receive(component, "SPInPreviousPage", false);
            ComponentRun.Stop(component);

            Assert.That(views.Commands.ConvertAll(c => ((SwitchPageBySpCommandPacket)c).SwitchPageType),
                Is.EqualTo(new[] { EnumSwitchPageType.NextPage }));
        }
    }
}

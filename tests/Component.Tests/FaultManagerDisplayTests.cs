using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.FaultManagerDisplay;
using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using Sydefen.DataPackets;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.FaultManagerDisplay;

namespace Component.Tests
{
    /// <summary>
    /// The fault manager display as the runtime drives it: the fault manager's messages reach its
    /// views (pending confirmation and confirmed apart); what a display sent does not come back.
    /// </summary>
    [TestFixture]
    public class FaultManagerDisplayTests
    {
        [Test]
        public void TheFaultManagersMessagesReachTheViews()
        {
            RecordingFacade net = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            FaultManagerDisplayComponent display = ComponentRun.Start(new FaultManagerDisplayComponent(), net, views);
            try
            {
                ComponentRun.Receive(display, "FaultManager", new FaultManagerToDisplayData { Sender = FaultmanagerDataSender.Display });
                Assert.That(views.Data.OfType<FaultManagerDisplayTCDP>(), Is.Empty);

                FaultManagerToDisplayData data = new FaultManagerToDisplayData
                {
                    Sender = FaultmanagerDataSender.FaultManager,
                    FaultMessagesConfirmationPending = new Dictionary<long, FaultManagerMessage> { { 7, new FaultManagerMessage { DBID = 7, DefinitionId = "12" } } },
                    FaultMessagesConfirmedActive = new Dictionary<long, FaultManagerMessage>(),
                };
                ComponentRun.Receive(display, "FaultManager", data);

                FaultManagerDisplayTCDP shown = views.Data.OfType<FaultManagerDisplayTCDP>().Single();
                Assert.That(shown.Data.FaultMessagesConfirmationPending.Keys, Is.EqualTo(new[] { 7L }));
                Assert.That(shown.Data.FaultMessagesConfirmationPending[7].DefinitionName, Is.EqualTo("12"));
                Assert.That(shown.Data.FaultMessagesConfirmedActive, Is.Empty);
            }
            finally
            {
                ComponentRun.Stop(display);
            }
        }

        /// <summary>
        /// The summary a definition row shows is read again when its range limit is edited.
        /// </summary>
        [Test]
        public void TheRowsSummaryIsReadAgainWhenTheRangeLimitChanges()
        {
            RangeEditorAdapter range = new RangeEditorAdapter(new FaultManagerMessageDefinition { AllowedValueType = AllowedValueType.Range, AllowedIntervalValueTo = 10 });
            List<string> changed = new List<string>();
            range.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            range.AllowedIntervalValueFrom = 5;

            Assert.That(changed, Does.Contain("CellDisplayInformation"));
            Assert.That(range.CellDisplayInformation, Does.Contain("Min: 5"));
        }
    }
}

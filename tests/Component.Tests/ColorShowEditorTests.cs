using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ColorShowEditor;
using Sydefen.DataPackets;
using Sydefen.Definitions.ColorShow;

namespace Component.Tests
{
    /// <summary>
    /// The colour show editor as the runtime drives it: a colour chosen in its view goes to the
    /// colour show as the view's request (its base RGB only); the colour show's state reaches the
    /// views, what the editor itself sent does not come back.
    /// </summary>
    [TestFixture]
    public class ColorShowEditorTests
    {
        [Test]
        public void AColourChosenInTheViewGoesToTheShowAndTheShowsStateReachesTheViews()
        {
            RecordingFacade net = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            ColorShowEditorComponent editor = ComponentRun.Start(new ColorShowEditorComponent(), net, views);
            try
            {
                editor.CommandReceivedFromViewModel(new ColorShowEditorCommandPacket
                {
                    Action = ColorShowEditorActionRequests.OpenEditor,
                    Parameter = new ColorEntryDataPacket(255, 128, 0, 10, 1, 2, 3),
                });

                ColorShowToEditorData request = (ColorShowToEditorData)net.SentOn("ColorShow").Single();
                Assert.That(request.Sender, Is.EqualTo(ColorShowDataSender.ViewModel));
                ColorEntry chosen = (ColorEntry)request.ActionParameter;
                Assert.That(new[] { chosen.BaseRed, chosen.BaseGreen, chosen.BaseBlue }, Is.EqualTo(new byte[] { 255, 128, 0 }));

                // The request comes back over the shared property: not taken as the show's state.
                ComponentRun.Receive(editor, "ColorShow", request);
                Assert.That(views.Data.OfType<ColorShowTCDP>(), Is.Empty);

                ColorShowToEditorData state = new ColorShowToEditorData
                {
                    Sender = ColorShowDataSender.ColorShowComponent,
                    CurrentShownColor = new ColorEntry(0, 0, 255, 200, false),
                    ColorShowData = new ColorShowData { ColorSequence = new[] { new ColorEntry(255, 0, 0, false) }, SequenceLoop = true, SequenceColorPeriod = 5 },
                };
                ComponentRun.Receive(editor, "ColorShow", state);

                ColorShowPacket shown = views.Data.OfType<ColorShowTCDP>().Single().Data;
                Assert.That(shown.CurrentShownColor.BaseBlue, Is.EqualTo(255));
                Assert.That(shown.CurrentShownColor.Luminosity, Is.EqualTo(200));
                Assert.That(shown.ColorShowData.ColorSequence.Single().BaseRed, Is.EqualTo(255));
                Assert.That(shown.ColorShowData.Loop, Is.True);
                Assert.That(shown.ColorShowData.SequenceColorPeriod, Is.EqualTo(5));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }
    }
}

using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.QrCode;
using Sydefen.DataPackets;

namespace Component.Tests
{
    /// <summary>
    /// The QR code as the runtime drives it: the server account values received on its inputs are
    /// encoded (as the client app reads them) and shown once the trigger comes; without the
    /// account setting the plain text is shown.
    /// </summary>
    [TestFixture]
    public class QrCodeTests
    {
        [Test]
        public void TheReceivedAccountIsEncodedOnTrigger()
        {
            RecordingViews views = new RecordingViews();
            QrCodeComponent qr = ComponentRun.Start(new QrCodeComponent(), new RecordingFacade(), views, configure: c => c.SetValue("UseServerAccountSettings", true));
            try
            {
                ComponentRun.Receive(qr, "SPInOutServerName", "Home");
                ComponentRun.Receive(qr, "SPInOutServerUrl", "192.0.2.7");
                ComponentRun.Receive(qr, "SPInOutServerRestPort", "8003");
                ComponentRun.Receive(qr, "SPInOutServerUser", "admin");
                ComponentRun.Receive(qr, "SPInOutServerPassword", "pw");
                ComponentRun.Receive(qr, "SPInOutTrigger", true);

                string text = views.Data.OfType<QRCodeDataPacket>().Last().TextToEncode;
                Assert.That(text, Does.StartWith("cfg:name=Home,ip=192.0.2.7,port=8003,"));
                Assert.That(text, Does.Contain(",user=admin,pass=pw,"));
            }
            finally
            {
                ComponentRun.Stop(qr);
            }
        }

        [Test]
        public void AServerNameWithoutTriggerIsNotKeptOverARestart()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            QrCodeComponent qr = ComponentRun.Start(new QrCodeComponent(), new RecordingFacade(), new RecordingViews(), store, c => c.SetValue("UseServerAccountSettings", true));
            try
            {
                ComponentRun.Receive(qr, "SPInOutServerName", "Home");
                ComponentRun.Receive(qr, "SPInOutTrigger", true);
                ComponentRun.Receive(qr, "SPInOutServerName", "Other");
            }
            finally
            {
                ComponentRun.Stop(qr);
            }

            RecordingViews views = new RecordingViews();
            QrCodeComponent restarted = ComponentRun.Start(new QrCodeComponent(), new RecordingFacade(), views, store, c => c.SetValue("UseServerAccountSettings", true));
            try
            {
                restarted.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(views.Data.OfType<QRCodeDataPacket>().Last().TextToEncode, Does.StartWith("cfg:name=Home,"));
            }
            finally
            {
                ComponentRun.Stop(restarted);
            }
        }
    }
}

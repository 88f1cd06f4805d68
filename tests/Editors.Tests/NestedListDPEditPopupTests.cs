using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.VoIP;
using Sydefen.Editors.NestedList.DPSettingsEditor;

namespace Editors.Tests
{
    /// <summary>
    /// The door phone settings drop-down of the nested list editor: it shows the settings of the
    /// cell it is opened on, and its OK hands them back.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class NestedListDPEditPopupTests
    {
        [Test]
        public void OpenedASecondTime_OkHandsBackEachDoorStationOnce()
        {
            NestedListDPSettings settings = new NestedListDPSettings();
            // Choices as the drop-down offers them.
            settings.DpSettings.PhoneLineSetting.KeepAliveMode = EibKeepAliveMode.Request;
            settings.DpSettings.NetworkSetting.TransportType = EibTransportType.UDP;
            settings.DpSettings.NetworkSetting.SRTPMode = EibSRTPMode.Optional;
            settings.DpSettings.VideoCodecSettings.VideoQuality = EiBVideoQuality.GOOD;
            settings.DpSettings.VoiceQualitySettings.NoiseReductionLevel = EiBNoiseReductionLevel.Level1;
            settings.DpSettings.DpPropertiesList.Add(new DoorPhoneProperties { Number = "Front door", SIPAddress = "sip:door@10.0.0.5", SignalEndPointIP = "10.0.0.5", SignalEndPointPort = 5060, CameraIP = "10.0.0.6", CameraPort = 80 });
            using (Form host = new Form())
            using (NestedListDPEditPopup popup = new NestedListDPEditPopup())
            {
                host.Controls.Add(popup);
                host.Show();
                // The drop-down's one control is given the cell's value each time it opens.
                popup.EditValue = settings;
                popup.EditValue = settings;
                CloseUpEventArgs closed = null;
                popup.ButtonClicked += (s, e) => closed = e;

                ((SimpleButton)popup.Controls.Find("btn_Ok", true).Single()).PerformClick();

                Assert.IsNotNull(closed, "OK closes the drop-down");
                Assert.IsTrue(closed.AcceptValue);
                NestedListDPSettings result = (NestedListDPSettings)closed.Value;
                Assert.That(result.DpSettings.DpPropertiesList.Select(p => p.Number), Is.EqualTo(new[] { "Front door" }));
            }
        }
    }
}

using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// OCPP 1.6 JSON frames as the central system composes them: a call and the call result that
    /// answers it.
    /// </summary>
    [TestFixture]
    public class OcppTests
    {
        [Test]
        public void CallFrameCarriesActionAndPayloadAndTheResultAnswersItsMessageId()
        {
            RemoteStartTransactionRequest request = new RemoteStartTransactionRequest
            {
                ConnectorId = 2,
                IdTag = "04A1B2C3",
                ChargingProfile = new ChargingProfile
                {
                    ChargingProfileId = 5,
                    StackLevel = 1,
                    ChargingProfilePurpose = ChargingProfilePurpose.TxProfile,
                    ChargingProfileKind = ChargingProfileKind.Relative,
                    ChargingSchedule = new ChargingSchedule { ChargingRateUnit = ChargingScheduleChargingRateUnit.A, Duration = 3600, StartSchedule = System.DateTimeOffset.UtcNow, MinChargingRate = 6 },
                },
            };
            request.ChargingProfile.ChargingSchedule.ChargingSchedulePeriod.Add(new ChargingSchedulePeriod { StartPeriod = 0, Limit = 16, NumberPhases = 3 });

            JArray call = JArray.Parse(Helpers.ComposeRequestMessage(request, out string messageId));
            Assert.That(call.Count, Is.EqualTo(4));
            Assert.That((int)call[0], Is.EqualTo((int)MessageType.CALL));
            Assert.That((string)call[1], Is.EqualTo(messageId));
            Assert.That((string)call[2], Is.EqualTo("RemoteStartTransaction"));
            Assert.That((string)call[3]["chargingProfile"]["chargingProfilePurpose"], Is.EqualTo("TxProfile"));

            RemoteStartTransactionRequest received = call[3].ToObject<RemoteStartTransactionRequest>();
            Assert.That(received.ConnectorId, Is.EqualTo(2));
            Assert.That(received.IdTag, Is.EqualTo("04A1B2C3"));
            Assert.That(received.ChargingProfile.ChargingProfileKind, Is.EqualTo(ChargingProfileKind.Relative));
            Assert.That(received.ChargingProfile.ChargingSchedule.ChargingSchedulePeriod.Single().Limit, Is.EqualTo(16));

            RemoteStartTransactionResponse response = new RemoteStartTransactionResponse(request, Result.OK())
            {
                Status = RemoteStartTransactionResponseStatus.Accepted,
            };
            JArray result = JArray.Parse(Helpers.ComposeResponseMessage(response));
            Assert.That((int)result[0], Is.EqualTo((int)MessageType.CALLRESULT));
            Assert.That((string)result[1], Is.EqualTo(messageId));
            Assert.That(result[2].ToString(Formatting.None), Is.EqualTo("{\"status\":\"Accepted\"}"));
            Assert.That(response.Name, Is.EqualTo("RemoteStartTransaction"));
            Assert.That(response.Result.ResultCode, Is.EqualTo(ResultCodes.OK));
        }
    }
}

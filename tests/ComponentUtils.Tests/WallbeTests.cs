using NUnit.Framework;
using Sydefen.ComponentUtils.Wallbe.ChargingProcessesResponse;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Wallbe charging-process page as the backend sends it: a termination entry may carry no
    /// command (JSON null or left out), and the page still reads, with no command for that entry.
    /// </summary>
    [TestFixture]
    public class WallbeTests
    {
        [Test]
        public void TerminationEntriesWithoutACommandReadAsNoCommand()
        {
            string json = "{\"content\":[{\"id\":\"5f0c6a2e-8d5b-4a55-9d0e-2b1f3c4d5e6f\",\"terminationInformation\":["
                + "{\"type\":\"USER\",\"reference\":\"OCPP\",\"additionalProperties\":{\"command\":\"StopTransaction\"}},"
                + "{\"type\":\"SERVICE\",\"reference\":\"OCPP\",\"additionalProperties\":{\"command\":null}},"
                + "{\"type\":\"SERVICE\",\"reference\":\"OCPP\",\"additionalProperties\":{\"cause\":\"EVDisconnected\"}}]}],"
                + "\"page\":{\"size\":20,\"number\":0,\"totalElements\":1,\"totalPages\":1}}";

            ChargingProcessesResponse page = ChargingProcessesResponse.FromJson(json);

            var terminations = page.Content[0].TerminationInformation;
            Assert.That(terminations[0].AdditionalProperties.Command, Is.EqualTo(Command.StopTransaction));
            Assert.That(terminations[1].AdditionalProperties.Command, Is.Null);
            Assert.That(terminations[2].AdditionalProperties.Command, Is.Null);
            Assert.That(page.ToJson(), Does.Contain("\"cause\":\"EVDisconnected\",\"command\":null"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Koubachi;
using Sydefen.Definitions.Koubachi;

namespace Component.Tests
{
    /// <summary>
    /// The Koubachi component as the runtime loads it: the data point list shows each light data
    /// point of a device channel once.
    /// </summary>
    [TestFixture]
    public class KoubachiTests
    {
        [Test]
        public void TheDataPointListShowsTheLightPointsOfADevice()
        {
            KoubachiComponent koubachi = ComponentRun.Start(new KoubachiComponent(), new RecordingFacade(), configure: c =>
            {
                c._Property_Channels.Add(new KoubachiChannel { ID = 1, ChannelType = ChannelType.DEVICE, Name = "Ficus", DeviceId = "d1" });
            });
            try
            {
                Sydefen.Definitions.Info.ConnectionComponentInfo info = KoubachiConnectionComponentInfoCreator.Create(koubachi,
                    new Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList>(() => new Sydefen.Definitions.Info.SharedPropertyInfoList()));
                List<object> listed = info.DPs.Rows.Cast<System.Data.DataRow>().Select(row => row["SPID"]).ToList();
                foreach (string suffix in new[] { "DevLightPollingInterval", "DevLightReadingTime", "DevLightSiValue" })
                {
                    // Named as the component names them: the channel type's text differs between
                    // runtimes.
                    object spid = koubachi.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName("Ficus", suffix, ChannelType.DEVICE)).SPID;
                    Assert.That(listed.Count(id => id.Equals(spid)), Is.EqualTo(1), suffix);
                }
            }
            finally
            {
                ComponentRun.Stop(koubachi);
            }
        }
    }
}

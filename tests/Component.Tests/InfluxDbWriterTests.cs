using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.InfluxDbWriter;
using Sydefen.Definitions.InfluxDbWriter;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The InfluxDB writer as the runtime drives it: once the server's health check passes, a value
    /// received on a channel is written to the server (a local HTTP listener in place of InfluxDB) as
    /// lines of the channel's measurement, tags and field, scaled by its factor, to the bucket and
    /// organization set, with the token.
    /// </summary>
    [TestFixture]
    public class InfluxDbWriterTests
    {
        [Test]
        public void AChannelValueIsWrittenAsALineOfItsMeasurement()
        {
            using (HttpPeer influx = new HttpPeer((method, path, body) =>
                path.StartsWith("/health") ? HttpPeer.Answer(200, "{\"name\":\"influxdb\",\"status\":\"pass\"}") : HttpPeer.Answer(204, string.Empty)))
            {
                InfluxDbWriterChannelList channels = new InfluxDbWriterChannelList();
                channels.Add(new InfluxDbWriterChannel { ID = 1, Name = "Temp", Measurement = "room temp", TagList = "floor=1;room=A", FieldName = "Value", Factor = 0.1 });
                RecordingFacade facade = new RecordingFacade();
                InfluxDbWriterComponent writer = ComponentRun.Start(new InfluxDbWriterComponent(), facade, configure: c =>
                {
                    c.SetValue("Url", "http://127.0.0.1:" + influx.Port);
                    c.SetValue("BucketName", "house");
                    c.SetValue("OrgId", "home");
                    c.SetValue("AuthToken", "secret");
                    c.SetValue("DriverOnOff", true);
                    c.SetValue("Channels", channels);
                });
                try
                {
                    writer.SendValuesAfterAllComponentsAreTurnedOn();
                    Stopwatch watch = Stopwatch.StartNew();
                    while (!facade.SentOn("DbHealthStatus").Contains(true) && watch.Elapsed < TimeSpan.FromSeconds(20))
                    {
                        Thread.Sleep(100);
                    }
                    Assert.That(facade.SentOn("DbHealthStatus"), Does.Contain(true), "the health check passes");

                    // The writer sends its lines in batches, the first once six are waiting.
                    for (int raw = 215; raw <= 220; raw++)
                    {
                        ComponentRun.Receive(writer, "Temp", raw);
                    }

                    string write = null;
                    while (write == null && watch.Elapsed < TimeSpan.FromSeconds(40))
                    {
                        write = influx.Received.FirstOrDefault(r => r.StartsWith("POST /api/v2/write"));
                        Thread.Sleep(100);
                    }
                    Assert.That(write, Is.Not.Null, "a write reaches the server");
                    Assert.That(write, Does.Contain("bucket=house").And.Contain("org=home"));
                    Assert.That(write, Does.Contain("roomtemp,floor=1,room=A Value=21.5"));
                }
                finally
                {
                    ComponentRun.Stop(writer);
                }
            }
        }

        [Test]
        public void AQuoteInATextValueIsEscaped()
        {
            using (HttpPeer influx = new HttpPeer((method, path, body) =>
                path.StartsWith("/health") ? HttpPeer.Answer(200, "{\"name\":\"influxdb\",\"status\":\"pass\"}") : HttpPeer.Answer(204, string.Empty)))
            {
                InfluxDbWriterChannelList channels = new InfluxDbWriterChannelList();
                channels.Add(new InfluxDbWriterChannel { ID = 1, Name = "Note", Measurement = "notes", FieldName = "text", Factor = 1 });
                RecordingFacade facade = new RecordingFacade();
                InfluxDbWriterComponent writer = ComponentRun.Start(new InfluxDbWriterComponent(), facade, configure: c =>
                {
                    c.SetValue("Url", "http://127.0.0.1:" + influx.Port);
                    c.SetValue("BucketName", "house");
                    c.SetValue("OrgId", "home");
                    c.SetValue("AuthToken", "secret");
                    c.SetValue("DriverOnOff", true);
                    c.SetValue("Channels", channels);
                });
                try
                {
                    writer.SendValuesAfterAllComponentsAreTurnedOn();
                    Stopwatch watch = Stopwatch.StartNew();
                    while (!facade.SentOn("DbHealthStatus").Contains(true) && watch.Elapsed < TimeSpan.FromSeconds(20))
                    {
                        Thread.Sleep(100);
                    }
                    Assert.That(facade.SentOn("DbHealthStatus"), Does.Contain(true), "the health check passes");

                    ComponentRun.Receive(writer, "Note", "say \"hi\"");
                    foreach (string text in new[] { "a", "b", "c", "d", "e" })
                    {
                        ComponentRun.Receive(writer, "Note", text);
                    }

                    string write = null;
                    while (write == null && watch.Elapsed < TimeSpan.FromSeconds(40))
                    {
                        write = influx.Received.FirstOrDefault(r => r.StartsWith("POST /api/v2/write"));
                        Thread.Sleep(100);
                    }
                    Assert.That(write, Is.Not.Null, "a write reaches the server");
                    Assert.That(write, Does.Contain("notes text=\"say \\\"hi\\\"\""));
                }
                finally
                {
                    ComponentRun.Stop(writer);
                }
            }
        }
    }
}

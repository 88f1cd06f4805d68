using MySql.Data.MySqlClient;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.DBLogger;
using Sydefen.Definitions;
using Sydefen.Definitions.DBLogger;

namespace Component.Tests
{
    /// <summary>
    /// The database logger as the runtime drives it: a value received on a channel is written as a
    /// row (time and value) to the channel's table of a MariaDB server the test starts; a value of
    /// another type than the channel's is not written.
    /// </summary>
    [TestFixture]
    public class DBLoggerTests
    {
        [Test]
        public void AReceivedValueIsWrittenToTheChannelsTable()
        {
            using (MariaDbPeer server = new MariaDbPeer())
            {
                DBLoggerLogEntryList channels = new DBLoggerLogEntryList();
                channels.Add(new DBLoggerLogEntry { ID = 1, Name = "Temperature", DotNetDataType = TypeSurrogate.Create(typeof(double).FullName) });
                DBLoggerComponent logger = ComponentRun.Start(new DBLoggerComponent(), new RecordingFacade(), configure: c =>
                {
                    ComponentRun.Set(c, "Port", server.Port);
                    ComponentRun.Set(c, "Database", "building");
                    c.SetValue("DataInputList", channels);
                });
                try
                {
                    ComponentRun.Receive(logger, "Temperature", 21.5);
                    ComponentRun.Receive(logger, "Temperature", "warm");
                    ComponentRun.Receive(logger, "Temperature", 22.25);

                    using (MySqlConnection con = new MySqlConnection("server=127.0.0.1;port=" + server.Port + ";uid=root;database=building"))
                    {
                        con.Open();
                        using (MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*), MIN(Wert), MAX(Wert), MIN(DatumZeit) IS NOT NULL FROM `Temperature`", con))
                        using (MySqlDataReader reader = cmd.ExecuteReader())
                        {
                            Assert.That(reader.Read(), Is.True);
                            Assert.That(reader.GetInt64(0), Is.EqualTo(2));
                            Assert.That(reader.GetDouble(1), Is.EqualTo(21.5));
                            Assert.That(reader.GetDouble(2), Is.EqualTo(22.25));
                            Assert.That(reader.GetInt64(3), Is.EqualTo(1));
                        }
                    }
                }
                finally
                {
                    ComponentRun.Stop(logger);
                }
            }
        }

        [Test]
        public void ADoubleValueIsWrittenWithoutLosingPrecision()
        {
            using (MariaDbPeer server = new MariaDbPeer())
            {
                DBLoggerLogEntryList channels = new DBLoggerLogEntryList();
                channels.Add(new DBLoggerLogEntry { ID = 1, Name = "Energy", DotNetDataType = TypeSurrogate.Create(typeof(double).FullName) });
                DBLoggerComponent logger = ComponentRun.Start(new DBLoggerComponent(), new RecordingFacade(), configure: c =>
                {
                    ComponentRun.Set(c, "Port", server.Port);
                    ComponentRun.Set(c, "Database", "building");
                    c.SetValue("DataInputList", channels);
                });
                try
                {
                    ComponentRun.Receive(logger, "Energy", 12345.678);

                    using (MySqlConnection con = new MySqlConnection("server=127.0.0.1;port=" + server.Port + ";uid=root;database=building"))
                    {
                        con.Open();
                        using (MySqlCommand cmd = new MySqlCommand("SELECT Wert FROM `Energy`", con))
                        {
                            Assert.That(System.Convert.ToDouble(cmd.ExecuteScalar()), Is.EqualTo(12345.678));
                        }
                    }
                }
                finally
                {
                    ComponentRun.Stop(logger);
                }
            }
        }
    }
}

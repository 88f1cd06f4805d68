using System;
using System.Collections.Generic;
using Component.Tests;
using NUnit.Framework;
using Sydefen.Utils.FTP;

namespace Utils.Tests
{
    /// <summary>
    /// The FTP client facade with its plain FTP client, against a local FTP server.
    /// </summary>
    [TestFixture]
    public class FtpClientTests
    {
        [Test]
        public void ADownloadReportsItsProgressInPercent()
        {
            byte[] content = new byte[1024 * 1024];
            new Random(1).NextBytes(content);
            using (FtpPeer peer = new FtpPeer(content))
            {
                FtpClient client = new FtpClient(ClientType.FluentFtpNoEncryption, "127.0.0.1", peer.Port, "u", "p");
                List<int> percents = new List<int>();
                client.OnDownloadStateChanged += args => percents.Add(args.percentDone);
                byte[] data;
                bool connectionError;
                string error;

                Assert.That(client.DownloadFileToMemory("", "/meter.csv", out data, out connectionError, out error), Is.True, error);
                client.Disconnect();

                Assert.That(data, Is.EqualTo(content));
                // The first report comes after the first block of 64 KiB of this 1 MiB file.
                Assert.That(percents[0], Is.LessThan(10));
                Assert.That(percents[percents.Count - 1], Is.EqualTo(100));
            }
        }
    }
}

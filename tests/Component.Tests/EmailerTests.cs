using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Emailer;
using Sydefen.Definitions.Mailer;

namespace Component.Tests
{
    /// <summary>
    /// The emailer as the runtime drives it hands its mail to a mail server on loopback (the
    /// test's SMTP listener): login, sender, recipient, the subject with the received value put in,
    /// the body; the server's reply is reported on the debug output. A refused login is reported
    /// too.
    /// </summary>
    [TestFixture]
    public class EmailerTests
    {
        /// <summary>
        /// An SMTP server for one session: answers EHLO with AUTH LOGIN, takes the login, sender,
        /// recipients and the message (or refuses the password when told to); keeps the commands
        /// and the message text.
        /// </summary>
        private sealed class SmtpListener : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Commands = new List<string>();
            public string Message;
            public readonly List<string> Messages = new List<string>();
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            public SmtpListener(bool refuseLogin)
            {
                _Listener.Start();
                // One session after another, until the test closes the listener.
                new Thread(() => { while (Serve(refuseLogin)) { } }) { IsBackground = true }.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
            }

            private bool Serve(bool refuseLogin)
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        writer.WriteLine("220 test.local ESMTP");
                        int authStep = 0;
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lock (Commands)
                            {
                                Commands.Add(line);
                            }
                            if (authStep == 1)
                            {
                                authStep = 2;
                                writer.WriteLine("334 UGFzc3dvcmQ6");
                            }
                            else if (authStep == 2)
                            {
                                authStep = 0;
                                writer.WriteLine(refuseLogin ? "535 5.7.8 Authentication failed" : "235 2.7.0 Authentication successful");
                                if (refuseLogin)
                                {
                                    Done.Set();
                                }
                            }
                            else if (line.StartsWith("EHLO"))
                            {
                                writer.WriteLine("250-test.local");
                                writer.WriteLine("250 AUTH LOGIN PLAIN");
                            }
                            else if (line == "AUTH LOGIN")
                            {
                                authStep = 1;
                                writer.WriteLine("334 VXNlcm5hbWU6");
                            }
                            else if (line == "DATA")
                            {
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                StringBuilder message = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    message.Append(line).Append("\r\n");
                                }
                                Message = message.ToString();
                                lock (Messages)
                                {
                                    Messages.Add(Message);
                                }
                                writer.WriteLine("250 2.0.0 Ok: queued as 4711");
                            }
                            else if (line == "QUIT")
                            {
                                writer.WriteLine("221 2.0.0 Bye");
                                Done.Set();
                                break;
                            }
                            else
                            {
                                writer.WriteLine("250 2.1.0 Ok");
                            }
                        }
                    }
                    return true;
                }
                catch (Exception)
                {
                    // The test has ended and closed the listener.
                    return false;
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        private TempConfigStore _Store;

        [SetUp]
        public void SetUp()
        {
            _Store = new TempConfigStore();
        }

        [TearDown]
        public void TearDown()
        {
            _Store.Dispose();
        }

        private EmailerComponent StartEmailer(SmtpListener server, RecordingFacade facade)
        {
            return ComponentRun.Start(new EmailerComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(_Store.Manager);
                EmailAccountData account = new EmailAccountData
                {
                    SMTP_Server = "127.0.0.1",
                    SMTP_Port = server.Port,
                    SMTP_Auth = true,
                    SMTP_User = "plant",
                    SMTP_Password = "secret",
                    EMail_Address = "plant@example.org",
                    YourName = "Plant room",
                };
                c.SetValue("EmailAccountSettings", account);
                c.SetValue("Activate", true);
                c.SetValue("SendTrigger", EMailerSendTrigger.TriggerOnTrue);
                c.SetValue("DefaultToAddresses", "service@example.org");
                c.SetValue("DefaultSubject", "Boiler at {{0}} degrees");
            });
        }

        private static Semaphore DebugSignal(RecordingFacade facade, string text)
        {
            Semaphore seen = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "Mailer Debug" && value is string && ((string)value).Contains(text)) seen.Release(); };
            return seen;
        }

        [Test]
        public void MailIsHandedToTheServer()
        {
            using (SmtpListener server = new SmtpListener(false))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore initDone = DebugSignal(facade, "Init done");
                Semaphore sent = DebugSignal(facade, "Sucessfully sent (Positive Completion Reply): code=250");
                EmailerComponent emailer = StartEmailer(server, facade);
                try
                {
                    emailer.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(initDone.WaitOne(60000), Is.True, "the mail client was not set up");

                    ComponentRun.Receive(emailer, "MailValue", 71.6);
                    ComponentRun.Receive(emailer, "MailBody", "Flow temperature too high.");
                    ComponentRun.Receive(emailer, "SendMail", true);

                    Assert.That(server.Done.WaitOne(20000), Is.True, "the mail did not reach the server");
                    Assert.That(server.Commands, Does.Contain("AUTH LOGIN"));
                    Assert.That(server.Commands, Does.Contain(Convert.ToBase64String(Encoding.UTF8.GetBytes("plant"))));
                    Assert.That(server.Commands, Does.Contain(Convert.ToBase64String(Encoding.UTF8.GetBytes("secret"))));
                    Assert.That(server.Commands, Does.Contain("MAIL FROM:<plant@example.org>"));
                    Assert.That(server.Commands, Does.Contain("RCPT TO:<service@example.org>"));
                    Assert.That(server.Message, Does.Contain("Subject: Boiler at 72 degrees\r\n"));
                    Assert.That(server.Message, Does.Contain("To: <service@example.org>"));
                    string body = server.Message.Substring(server.Message.IndexOf("\r\n\r\n") + 4).Replace("\r\n", "");
                    Assert.That(Encoding.UTF8.GetString(Convert.FromBase64String(body)), Is.EqualTo("Flow temperature too high."));
                    Assert.That(sent.WaitOne(60000), Is.True, "the server's reply was not reported");
                }
                finally
                {
                    ComponentRun.Stop(emailer);
                }
            }
        }

        [Test]
        public void EachMailFillsTheBodyWithItsOwnValue()
        {
            using (SmtpListener server = new SmtpListener(false))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore initDone = DebugSignal(facade, "Init done");
                EmailerComponent emailer = StartEmailer(server, facade);
                try
                {
                    emailer.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(initDone.WaitOne(60000), Is.True, "the mail client was not set up");

                    // The body is given once, with a place for the value; each mail fills it anew.
                    ComponentRun.Receive(emailer, "MailBody", "Flow at {{0}} degrees.");
                    ComponentRun.Receive(emailer, "MailValue", 71.6);
                    ComponentRun.Receive(emailer, "SendMail", true);
                    Assert.That(SpinWait.SpinUntil(() => { lock (server.Messages) { return server.Messages.Count >= 1; } }, 20000), Is.True, "the first mail did not reach the server");

                    ComponentRun.Receive(emailer, "MailValue", 80.2);
                    ComponentRun.Receive(emailer, "SendMail", false);
                    ComponentRun.Receive(emailer, "SendMail", true);
                    Assert.That(SpinWait.SpinUntil(() => { lock (server.Messages) { return server.Messages.Count >= 2; } }, 20000), Is.True, "the second mail did not reach the server");

                    string message = server.Messages[1];
                    string body = message.Substring(message.IndexOf("\r\n\r\n") + 4).Replace("\r\n", "");
                    Assert.That(Encoding.UTF8.GetString(Convert.FromBase64String(body)), Is.EqualTo("Flow at 80 degrees."));
                }
                finally
                {
                    ComponentRun.Stop(emailer);
                }
            }
        }

        [Test]
        public void RefusedLoginIsReported()
        {
            using (SmtpListener server = new SmtpListener(true))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore initDone = DebugSignal(facade, "Init done");
                Semaphore refused = DebugSignal(facade, "Error sending message");
                EmailerComponent emailer = StartEmailer(server, facade);
                try
                {
                    emailer.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(initDone.WaitOne(60000), Is.True, "the mail client was not set up");

                    // TriggerOnTrue: false sends nothing, true sends.
                    ComponentRun.Receive(emailer, "SendMail", false);
                    ComponentRun.Receive(emailer, "SendMail", true);

                    Assert.That(refused.WaitOne(20000), Is.True, "the refused login was not reported");
                    Assert.That(server.Commands, Has.No.Member("MAIL FROM:<plant@example.org>"));
                }
                finally
                {
                    ComponentRun.Stop(emailer);
                }
            }
        }
    }
}

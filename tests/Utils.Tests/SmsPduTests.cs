using System;
using System.Collections.Generic;
using System.Text;
using NUnit.Framework;
using Sydefen.Utils.SMS;
using Sydefen.Utils.SMS.SMSPDULib;

namespace Utils.Tests
{
    /// <summary>
    /// The PDU side of the SMS wrapper: the SMS-SUBMIT it hands the modem for a text, and a
    /// received SMS-DELIVER read back into sender and text.
    /// </summary>
    [TestFixture]
    public class SmsPduTests
    {
        private static string Hex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in bytes)
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }

        [Test]
        public void ATextGoesOutAsPacked7BitUserDataWithItsValidity()
        {
            SMSSubmit submit = new SMSSubmit();
            submit.MessageToSend = new TextMessage { DataEncoding = DataEncoding.Data7BitUmlautPatchForGSMCodepage, Text = "hellohello" };
            submit.ValidityPeriod = new TimeSpan(4, 0, 0, 0);
            submit.PhoneNumber = "+46708251358";

            List<byte[]> pdus = submit.GetPDUList();

            Assert.That(pdus.Count, Is.EqualTo(1));
            string pdu = Hex(pdus[0]);
            // No service centre, the SUBMIT's first octet; validity 4 days (0xAA), 10 septets in 9 octets.
            Assert.That(pdu, Does.StartWith("0031"));
            Assert.That(pdu, Does.EndWith("0000AA0AE8329BFD4697D9EC37"));
        }

        [Test]
        public void UmlautsTakeTheirGsmAlphabetCodes()
        {
            SMSSubmit submit = new SMSSubmit();
            submit.MessageToSend = new TextMessage { DataEncoding = DataEncoding.Data7BitUmlautPatchForGSMCodepage, Text = "Grüße" };
            submit.ValidityPeriod = new TimeSpan(4, 0, 0, 0);
            submit.PhoneNumber = "+491701234567";

            string pdu = Hex(submit.GetPDUList()[0]);
            // G r ü ß e = 47 72 7E 1E 65 packed into five octets.
            Assert.That(pdu, Does.EndWith("AA0547B9DF5306"));
        }

        [Test]
        public void ANationalNumberGoesOutAsLengthTypeAndDigitsAfterTheMessageReference()
        {
            SMSSubmit submit = new SMSSubmit();
            submit.MessageToSend = new TextMessage { DataEncoding = DataEncoding.Data7BitUmlautPatchForGSMCodepage, Text = "hellohello" };
            submit.ValidityPeriod = new TimeSpan(4, 0, 0, 0);
            submit.PhoneNumber = "0170 12345678";

            string pdu = Hex(submit.GetPDUList()[0]);
            // Message reference 00, then 12 digits (0C), the unknown-numbering type 81 and the digit pairs.
            Assert.That(pdu, Is.EqualTo("003100" + "0C81100721436587" + "0000AA0AE8329BFD4697D9EC37"));
        }

        [Test]
        public void ALongTextGoesOutInConsecutivePiecesOf134Characters()
        {
            SMSSubmit submit = new SMSSubmit();
            submit.MessageToSend = new TextMessage { DataEncoding = DataEncoding.Data7BitUmlautPatchForGSMCodepage, Text = new string('a', 134) + new string('b', 134) + new string('c', 32) };
            submit.ValidityPeriod = new TimeSpan(4, 0, 0, 0);
            submit.PhoneNumber = "+491701234567";

            List<byte[]> pdus = submit.GetPDUList();

            Assert.That(pdus.Count, Is.EqualTo(3));
            // Each PDU carries only its own piece, packed from its first character.
            Assert.That(Hex(pdus[0]), Does.EndWith(Hex(SevenBitData.Encode(Encoding.ASCII.GetBytes(new string('a', 134))))));
            Assert.That(Hex(pdus[1]), Does.EndWith(Hex(SevenBitData.Encode(Encoding.ASCII.GetBytes(new string('b', 134))))));
            Assert.That(Hex(pdus[2]), Does.EndWith(Hex(SevenBitData.Encode(Encoding.ASCII.GetBytes(new string('c', 32))))));
        }

        [Test]
        public void AReceivedPduGivesServiceCentreSenderAndText()
        {
            SMS sms = new SMS();
            string pdu = "07917283010010F5040BC87238880900F10000993092516195800AE8329BFD4697D9EC37";

            SMS.Fetch(sms, ref pdu);

            Assert.That(sms.ServiceCenterNumber, Is.EqualTo("+27381000015"));
            Assert.That(sms.PhoneNumber, Is.EqualTo("27838890001"));
            Assert.That(sms.Message, Is.EqualTo("hellohello"));
        }
    }
}

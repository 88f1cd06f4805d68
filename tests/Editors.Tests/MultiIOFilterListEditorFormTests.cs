using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.MultiIO;
using Sydefen.Editors.MultiIO;

namespace Editors.Tests
{
    /// <summary>
    /// The MultiIO filter list dialog: EditValue reads back the filters it was given, for the
    /// transport they were given for.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class MultiIOFilterListEditorFormTests
    {
        [Test]
        public void TheFiltersComeBackWithTheirTransportType()
        {
            MultiIOFilterEntryList list = new MultiIOFilterEntryList();
            list.TransportType = MultiIOTransportTypes.SNMP;
            list.Add("2", new MultiIOFilterEntry { ID = 2, Name = "Uptime", FilterType = MultiIOFilterTypes.OID, FilterExpression = "1.3.6.1.2.1.1.3.0" });
            using (MultiIOFilterListEditorForm form = new MultiIOFilterListEditorForm())
            {
                form.EditValue = list;

                MultiIOFilterEntryList read = form.EditValue;
                Assert.AreEqual(MultiIOTransportTypes.SNMP, read.TransportType);
                Assert.That(read.Keys, Is.EquivalentTo(new[] { "2" }));
                Assert.AreEqual("1.3.6.1.2.1.1.3.0", read["2"].FilterExpression);
            }
        }
    }
}

using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.Loxone;
using Sydefen.Editors.Loxone;

namespace Editors.Tests
{
    /// <summary>
    /// The Loxone controls dialog: the controls given to EditValue are shown under their room and
    /// category, and EditValue reads them back.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class LoxoneDeviceListEditorFormTests
    {
        [Test]
        public void ControlsWithoutAStructureFileAreReadBack()
        {
            // A list as it is stored before a structure file was read: no structure text.
            LoxoneControlsList list = new LoxoneControlsList();
            list.Add("4", new LoxoneControl { ID = 4, Name = "Kitchen light", LoxoneName = "Light", UUID = "0f1e-1", Type = "Switch", RoomUUID = "room-1", CategoryUUID = "cat-1" });
            using (LoxoneDeviceListEditorForm form = new LoxoneDeviceListEditorForm())
            {
                form.EditValue = list;

                LoxoneControlsList read = form.EditValue;
                Assert.That(read.Keys, Is.EquivalentTo(new[] { "4" }));
                Assert.AreEqual("Kitchen light", read["4"].Name);
                Assert.AreEqual("room-1", read["4"].RoomUUID);
            }
        }
    }
}

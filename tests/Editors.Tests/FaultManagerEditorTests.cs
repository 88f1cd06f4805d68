using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.FaultManager;
using Sydefen.Editors.FaultManager.PopupEditors;

namespace Editors.Tests
{
    /// <summary>
    /// The popup of a fault message's allowed values cell (the message list dialog's range column): the value handed
    /// in is edited on a copy, and OK hands the edited value back.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class FaultManagerEditorTests
    {
        private static T Find<T>(Control control, string sName) where T : Control
        {
            return (T)control.Controls.Find(sName, true).Single();
        }

        [Test]
        public void RangePopup_SwitchedToAnInterval_GivesBackTheIntervalWithToRaisedToFrom()
        {
            FaultManagerMessageRangeEditorContainerDefinition cell = new FaultManagerMessageRangeEditorContainerDefinition(0, 3, 60, 5, true, AllowedValueType.AllowedValueBool);
            using (RangeEditPopup popup = new RangeEditPopup())
            {
                CloseUpEventArgs closed = null;
                popup.ButtonClicked += (s, e) => closed = e;
                popup.EditValue = cell;

                Find<RadioGroup>(popup, "rgEditStyle").SelectedIndex = 1;
                Find<SpinEdit>(popup, "seFrom").EditValue = 5m;
                Find<SimpleButton>(popup, "btnOK").PerformClick();

                Assert.IsNotNull(closed);
                Assert.IsTrue(closed.AcceptValue);
                FaultManagerMessageRangeEditorContainerDefinition edited = (FaultManagerMessageRangeEditorContainerDefinition)closed.Value;
                Assert.AreEqual(AllowedValueType.AllowedValueInterval, edited.AllowedValueType);
                Assert.AreEqual(5, edited.AllowedIntervalValueFrom);
                Assert.AreEqual(5, edited.AllowedIntervalValueTo);
                Assert.AreEqual(60, edited.CyclicalMonitoring);
                Assert.AreEqual(AllowedValueType.AllowedValueBool, cell.AllowedValueType, "the cell's value is not edited in place");
            }
        }
    }
}

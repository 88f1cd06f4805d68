using System.Windows.Forms;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Editors.Dali;
using Sydefen.Editors.JsonXmlNodes;

namespace Editors.Tests
{
    /// <summary>
    /// The editors' dialogs and drop-downs read their layout (enums, flags, widths of their buttons, list items) from
    /// the form's embedded resources when they are built: each kind opens.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class FormLayoutTests
    {
        [Test]
        public void ListEditorForm_ConnectionControl_FormWithListItems_AreBuiltFromTheirLayouts()
        {
            // Each builds its controls from its layout as it is constructed.
            using (Form grid = new DaliChannelListEditorForm())
            using (Form items = new NodeParserForm())
            using (UserControl connection = new Sydefen.Editors.Modbus.ConnectionUserControl())
            {
                Assert.IsNotEmpty(grid.Controls);
                Assert.IsNotEmpty(items.Controls);
                Assert.IsNotEmpty(connection.Controls);
            }
        }
    }
}

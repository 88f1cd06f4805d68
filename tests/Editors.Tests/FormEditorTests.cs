using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.Multiconverter;
using Sydefen.Definitions.MultiIO;
using Sydefen.Definitions.Snmp;
using Sydefen.Definitions.SwitchText;
using Sydefen.Editors;
using Sydefen.Editors.AuthForm;
using Sydefen.Editors.MultiIO;
using Sydefen.Editors.SnmpMibAgent;
using Sydefen.Editors.SwitchText;
using TestHelpers;

namespace Editors.Tests
{
    /// <summary>
    /// Editors whose cell opens a dialog: the value the dialog returns with OK goes back into the property's row.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class FormEditorTests
    {
        /// <summary>
        /// Answers the next modal dialog of type T once it is open.
        /// </summary>
        internal static Timer AnswerWhenOpen<T>(Action<T> answer) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dlg != null && dlg.Visible)
                {
                    timer.Stop();
                    try
                    {
                        answer(dlg);
                    }
                    finally
                    {
                        // A failed answer must not leave the dialog open (the run would hang).
                        if (dlg.Visible) dlg.Close();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control form, string sName) where T : Control
        {
            return (T)form.Controls.Find(sName, true).Single();
        }

        /// <summary>
        /// The tool bar button that shows the bar item of the given name.
        /// </summary>
        private static ToolStripItem BarButton(Control form, string sName)
        {
            return AllControls(form).OfType<ToolStrip>()
                .SelectMany(bar => bar.Items.Cast<ToolStripItem>())
                .Single(item => item.Tag is BarItemLink link && link.Item.Name == sName);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        /// <summary>
        /// Clicks the point of the control with the X pointer and lets the click arrive.
        /// </summary>
        private static void ClickAt(Control control, Point point)
        {
            using (XInput input = new XInput())
                input.Click(control.PointToScreen(point));
            for (int i = 0; i < 5; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        [Test]
        public void PasswordEditor_TheDialogsNewPasswordIsPostedIntoTheCell()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                AuthPwd old = new AuthPwd();
                EditorsProvider.Singleton.RegisterEditorDescriptor("MulticonverterComponent.Pwd", typeof(PwdChangeEditorDescriptor), null);
                EditorRow row = pg.Add("MulticonverterComponent", "Pwd", typeof(AuthPwd), old);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (AnswerWhenOpen<ChangePasswordForm>(dlg =>
                {
                    Find<TextEdit>(dlg, "txtPwdNew").Text = "Secret1";
                    Find<TextEdit>(dlg, "txtRetype").Text = "Secret1";
                    Button ok = Find<Button>(dlg, "btnOk");
                    Assert.IsTrue(ok.Enabled);
                    ok.PerformClick();
                }))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                AuthPwd posted = row.Properties.Value as AuthPwd;
                Assert.IsNotNull(posted);
                Assert.AreNotSame(old, posted);
                Assert.AreEqual("Secret1", posted.Pwd);
                Assert.AreSame(posted, pg.Posted);
            }
        }

        [Test]
        public void PasswordEditor_AnEmptyCellOpensTheDialogAndTakesTheNewPassword()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorsProvider.Singleton.RegisterEditorDescriptor("GraphicalLogicComponent.Pwd", typeof(PwdChangeEditorDescriptor), null);
                EditorRow row = pg.Add("GraphicalLogicComponent", "Pwd", typeof(AuthPwd), null);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (AnswerWhenOpen<ChangePasswordForm>(dlg =>
                {
                    Find<TextEdit>(dlg, "txtPwdNew").Text = "Secret2";
                    Find<TextEdit>(dlg, "txtRetype").Text = "Secret2";
                    Button ok = Find<Button>(dlg, "btnOk");
                    Assert.IsTrue(ok.Enabled);
                    ok.PerformClick();
                }))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                AuthPwd posted = row.Properties.Value as AuthPwd;
                Assert.IsNotNull(posted);
                Assert.AreEqual("Secret2", posted.Pwd);
            }
        }

        [Test]
        public void SnmpMibAgentNodesEditor_ANameLeftAsItWasDoesNotStopTheDialogsOk()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpMibAgentComponent.Channels", typeof(SnmpAgentMibNodesEditorDescriptor), null);
                SnmpMibNodeList nodes = new SnmpMibNodeList { Version = SnmpVersion.V2c };
                nodes.Add("1", new SnmpMibNode { ID = 1, Name = "plant", ObjectId = "1.3.6.1.4.1.99", ObjectSubId = "99", Type = SnmpValueTypes.Container });
                EditorRow row = pg.Add("SnmpMibAgentComponent", "Channels", typeof(SnmpMibNodeList), nodes);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);
                bool confirmed = false;

                using (AnswerWhenOpen<SnmpAgentMibNodesEditorForm>(dlg =>
                {
                    // The name cell's editor is opened and left without a change: OK is clicked with the X pointer.
                    TreeList tree = Find<TreeList>(dlg, "treeList1");
                    tree.FocusedNode = tree.Nodes[0];
                    tree.FocusedColumn = tree.Columns["Name"];
                    tree.ShowEditor();
                    Application.DoEvents();
                    Control ok = Find<SimpleButton>(dlg, "btnOkay");
                    using (XInput input = new XInput())
                        input.Click(ok.PointToScreen(new Point(ok.Width / 2, ok.Height / 2)));
                    for (int i = 0; i < 50 && dlg.DialogResult == DialogResult.None; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    confirmed = dlg.DialogResult == DialogResult.OK;
                    // A refused name keeps its editor, and with it the dialog, open: the editor is dropped so the dialog can close.
                    tree.HideEditor();
                }))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                Assert.IsTrue(confirmed, "OK confirms the dialog");
                SnmpMibNodeList posted = row.Properties.Value as SnmpMibNodeList;
                Assert.AreNotSame(nodes, posted);
                Assert.AreEqual("plant", posted.Values.Single().Name);
            }
        }

        [Test]
        public void SwitchTextListEditor_ANewTextAfterARenumberedRowGetsAFreeNumber()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorsProvider.Singleton.RegisterEditorDescriptor("SwitchTextComponent.TextList", typeof(TextListEditorDescriptor), null);
                TextChannelList texts = new TextChannelList();
                texts.Add("1", new TextChannel { ID = 1, Number = 1, Text = "Off" });
                texts.Add("2", new TextChannel { ID = 2, Number = 2, Text = "On" });
                EditorRow row = pg.Add("SwitchTextComponent", "TextList", typeof(TextChannelList), texts);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (AnswerWhenOpen<TextListEditorForm>(dlg =>
                {
                    TreeList tree = Find<TreeList>(dlg, "treeList1");
                    TreeListNode on = tree.Nodes[1];
                    Assert.AreEqual("On", on.GetValue(tree.Columns["Text"].AbsoluteIndex));
                    // The second row's number becomes 5; a click on the first row closes the number's editor.
                    tree.FocusedNode = on;
                    tree.FocusedColumn = tree.Columns["Number"];
                    tree.ShowEditor();
                    Application.DoEvents();
                    ((SpinEdit)tree.ActiveEditor).Value = 5;
                    Rectangle first = tree.Nodes[0].Bounds;
                    ClickAt(tree, new Point(first.Left + 5, first.Top + first.Height / 2));
                    tree.CloseEditor();
                    Assert.AreEqual(5, Convert.ToInt32(on.GetValue(tree.Columns["Number"].AbsoluteIndex)));

                    // New with the renumbered row focused.
                    tree.FocusedNode = on;
                    BarButton(dlg, "btnNew").PerformClick();
                    Find<SimpleButton>(dlg, "btnOkay").PerformClick();
                }))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                TextChannelList posted = row.Properties.Value as TextChannelList;
                Assert.IsNotNull(posted);
                Assert.AreEqual(3, posted.Count);
                CollectionAssert.AllItemsAreUnique(posted.Values.Select(t => t.Number), "every text has its own number");
            }
        }

        [Test]
        public void MultiIOSettingsEditor_AnEmptyCellOpensTheDialogAndTakesItsSettings()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.Settings", typeof(MultiIOEditorDescriptorSettings), null);
                EditorRow row = pg.Add("MultiIOComponent", "Settings", typeof(MultiIOSettings), null);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (AnswerWhenOpen<MultiIOTcpUdpSettingsForm>(dlg =>
                {
                    Find<TextBox>(dlg, "_tbDestIpPort").Text = "192.168.1.20:5000";
                    Find<SimpleButton>(dlg, "btnOkay").PerformClick();
                }))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                MultiIOSettings posted = row.Properties.Value as MultiIOSettings;
                Assert.IsNotNull(posted);
                Assert.AreEqual("192.168.1.20:5000", posted.Destination);
            }
        }
    }
}

using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Info;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.UI;
using Sydefen.UI.InputDialogs;
using static EditorUI.Tests.FormDriver;

namespace EditorUI.Tests
{
    [TestFixture]
    [IntegrationTest]
    public class DialogTests
    {
        /// <summary>
        /// Answers the next modal dialog of type T as the user would, once it is open.
        /// </summary>
        private static Timer AnswerWhenOpen<T>(Action<T> answer) where T : Form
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
                        // An answer that failed leaves the dialog open: close it, so the test fails instead of hanging.
                        if (dlg.Visible && dlg.DialogResult == DialogResult.None) dlg.Close();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Test]
        public void SolutionPasswordRemoval_IsOfferedOnlyForTheRightPassword()
        {
            using (SolutionPwdRemove dlg = new SolutionPwdRemove())
            {
                dlg.Pwd = "Secret1";
                dlg.Show();
                TextEdit pwd = Find<TextEdit>(dlg, "txtPwd");
                Button remove = Find<Button>(dlg, "btnRemove");

                pwd.Text = "secret1";
                Assert.IsFalse(remove.Enabled);
                pwd.Text = "Secret";
                Assert.IsFalse(remove.Enabled);
                pwd.Text = "Secret1";
                Assert.IsTrue(remove.Enabled);

                Press(remove);
                Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
            }
        }

        [Test]
        public void UIFacade_PasteQuestion_HandsTheUsersChoiceBack()
        {
            UIFacadeImpl facade = new UIFacadeImpl();
            PasteInfo pi = new PasteInfo { nX = 40, nY = 60 };

            using (AnswerWhenOpen<AskForPasteComponentsForm>(dlg =>
            {
                Find<SpinEdit>(dlg, "spinPasteNTimes").EditValue = 3m;
                Find<RadioGroup>(dlg, "rgNetCopyOptions").EditValue = NetCopyOptions.CopyWithRelation;
                Press(ButtonWithText(dlg, "OK"));
            }))
            {
                Assert.AreEqual(DialogResult.OK, facade.AskForPasteComponents(ref pi, false));
            }

            Assert.AreEqual(3, pi.PasteNTimes);
            Assert.AreEqual(NetCopyOptions.CopyWithRelation, pi.NetCopyOptions);
            Assert.AreEqual(40, pi.nX);
        }

        [Test]
        public void ServerInputDialog_GivesTheServerTheUserEnters()
        {
            // The dialog that the server discovery's Add opens.
            using (ServerInfoInputDialog dlg = new ServerInfoInputDialog())
            {
                dlg.Show();
                Find<TextEdit>(dlg, "txtIP").EditValue = "localhost";
                Find<TextEdit>(dlg, "txtPort").EditValue = "9961";
                Press(Find<Button>(dlg, "btnApply"));

                Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
                Assert.AreEqual("localhost", dlg.IP);
                Assert.AreEqual(9961, dlg.Port);
            }
        }

        [Test]
        public void HelpCheckForUpdates_OpensTheUpdateDialog()
        {
            string sLocalVersion = null;
            using (AnswerWhenOpen<Sydefen.UI.UpdateForm.Update>(dlg =>
            {
                sLocalVersion = Find<LabelControl>(dlg, "lbLocalVersion").Text;
                dlg.Close();
            }))
            // As the main form's presenter opens it (MainformPresenter.OnUpdate, which needs WPF to load).
            using (Sydefen.UI.UpdateForm.Update frmUpdate = new Sydefen.UI.UpdateForm.Update())
            {
                frmUpdate.ShowDialog();
            }

            Assert.AreEqual(typeof(Sydefen.UI.UpdateForm.Update).Assembly.GetName().Version.ToString(), sLocalVersion);
        }

        [Test]
        public void MediaLibrary_OpensWithTheGlobalLibrary()
        {
            // As the main form's menu opens it, with the library its presenter hands over.
            using (AnswerWhenOpen<MediaLibraryForm>(dlg => Press(ButtonWithText(dlg, "&OK"))))
            using (MediaLibraryForm dlg = new MediaLibraryForm())
            {
                dlg.SetGlobalMediaManager(ComponentModelFacade.Singleton.GlobalMediaManager);
                Assert.AreEqual(DialogResult.OK, dlg.ShowDialog());
            }
        }
    }
}

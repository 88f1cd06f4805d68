using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.Multiconverter;
using Sydefen.Editors;
using Sydefen.Editors.AuthForm;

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
    }
}

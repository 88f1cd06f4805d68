using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editors
{
    /// <summary>
    /// The wait form the editors' dialogs show through their SplashScreenManager while a long job
    /// (an import, a device scan) runs: a caption and a description line.
    /// </summary>
    public class WaitForm1 : DevExpress.XtraWaitForm.WaitForm
    {
        private readonly Label _Caption = new Label();
        private readonly Label _Description = new Label();

        public WaitForm1()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 66);
            _Caption.SetBounds(12, 10, 236, 20);
            _Caption.Font = new Font(Font, FontStyle.Bold);
            _Caption.Text = "Please wait";
            _Description.SetBounds(12, 36, 236, 20);
            _Description.Text = "Loading ...";
            Controls.Add(_Caption);
            Controls.Add(_Description);
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            _Caption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            _Description.Text = description;
        }
    }
}

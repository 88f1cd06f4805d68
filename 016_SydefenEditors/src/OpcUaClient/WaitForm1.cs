using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace Sydefen.Editors.OpcUaClient
{
    /// <summary>
    /// The wait form shown while a long job runs (the OPC UA channel editor's browse, the editor's
    /// main form): its caption and description.
    /// </summary>
    public class WaitForm1 : WaitForm
    {
        private readonly Label _Caption = new Label() { Dock = DockStyle.Top, Height = 28, Font = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold) };
        private readonly Label _Description = new Label() { Dock = DockStyle.Fill };

        public WaitForm1()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(320, 80);
            ShowInTaskbar = false;
            Controls.Add(_Description);
            Controls.Add(_Caption);
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            _Caption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            _Description.Text = description;
        }
    }
}

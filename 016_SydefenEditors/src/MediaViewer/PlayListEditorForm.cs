using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.MediaViewer;

namespace Sydefen.Editors.MediaViewer
{
    /// <summary>
    /// Dialog of the media viewer's play list: one stream address a line, in the order of the list.
    /// OK takes the lines that are not empty.
    /// </summary>
    public class PlayListEditorForm : XtraForm
    {
        private readonly MemoEdit memoEdit_Urls;
        private readonly SimpleButton btnOk;
        private readonly SimpleButton btnCancel;

        public PlayListEditorForm()
        {
            this.Name = "PlayListEditorForm";
            this.memoEdit_Urls = new MemoEdit { Dock = DockStyle.Fill };
            this.btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            this.btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(this.btnOk);
            buttons.Controls.Add(this.btnCancel);

            this.Text = "Play list";
            this.ClientSize = new System.Drawing.Size(500, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.memoEdit_Urls);
            this.Controls.Add(buttons);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
        }

        public MediaViewerPlayList EditValue
        {
            get
            {
                MediaViewerPlayList list = new MediaViewerPlayList();
                string text = Convert.ToString(memoEdit_Urls.EditValue) ?? string.Empty;
                foreach (string line in text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Select(l => l.Trim()).Where(l => l.Length > 0))
                {
                    list.Add(new PlayListItem() { Url = line });
                }
                return list;
            }
            set
            {
                memoEdit_Urls.EditValue = value == null ? string.Empty : string.Join(Environment.NewLine, value.Select(i => i.Url));
            }
        }
    }
}

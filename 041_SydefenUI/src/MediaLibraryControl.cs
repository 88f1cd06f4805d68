using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.MediaManager;

namespace Sydefen.UI
{
    /// <summary>
    /// The global media library as the media library dialog shows it: the elements with their
    /// thumbnails, an element added from a file (image, video or sound, by its extension) and the
    /// selected ones removed.
    /// </summary>
    public class MediaLibraryControl : XtraUserControl
    {
        #region Attributes
        private readonly ListView _Elements = new ListView();
        private readonly ImageList _Thumbnails = new ImageList();
        private readonly FlowLayoutPanel _Buttons = new FlowLayoutPanel();
        private readonly SimpleButton _Add = new SimpleButton();
        private readonly SimpleButton _Remove = new SimpleButton();
        private GlobalMediaManager _MediaManager;
        #endregion Attributes

        #region Constructors
        public MediaLibraryControl()
        {
            _Thumbnails.ImageSize = new Size(64, 64);
            _Thumbnails.ColorDepth = ColorDepth.Depth32Bit;
            _Elements.Dock = DockStyle.Fill;
            _Elements.View = View.LargeIcon;
            _Elements.LargeImageList = _Thumbnails;
            _Add.Text = "Add...";
            _Add.Click += (sender, e) => AddFromFile();
            _Remove.Text = "Remove";
            _Remove.Click += (sender, e) => RemoveSelected();
            _Buttons.Dock = DockStyle.Bottom;
            _Buttons.Height = 32;
            _Buttons.Controls.Add(_Add);
            _Buttons.Controls.Add(_Remove);
            Controls.Add(_Elements);
            Controls.Add(_Buttons);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Shows the elements of the library.
        /// </summary>
        public void InitMediaLibraryControl(GlobalMediaManager gmm)
        {
            _MediaManager = gmm;
            Fill();
        }

        private void Fill()
        {
            _Elements.Items.Clear();
            _Thumbnails.Images.Clear();
            if (_MediaManager == null)
            {
                return;
            }
            foreach (AMediaElementInfo me in _MediaManager.GetAllMediaElements())
            {
                Image thumbnail = me.GetThumbnail();
                int nImage = -1;
                if (thumbnail != null)
                {
                    _Thumbnails.Images.Add(thumbnail);
                    nImage = _Thumbnails.Images.Count - 1;
                }
                _Elements.Items.Add(new ListViewItem(GetName(me), nImage) { Tag = me });
            }
        }

        private static string GetName(AMediaElementInfo me)
        {
            ImageElementInfo image = me as ImageElementInfo;
            VideoElementInfo video = me as VideoElementInfo;
            AudioElementInfo audio = me as AudioElementInfo;
            string sPath = image != null ? image.ImagePath : video != null ? video.VideoPath : audio != null ? audio.AudioPath : null;
            return sPath != null ? Path.GetFileName(sPath) : me.GetType().Name + " " + me.ID;
        }

        private void AddFromFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Media|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.wmv;*.avi;*.mp4;*.mpg;*.wav;*.mp3;*.wma|All files|*.*";
                if (_MediaManager == null || dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string sExt = Path.GetExtension(dlg.FileName).ToLowerInvariant();
                AMediaElementInfo me = sExt == ".wav" || sExt == ".mp3" || sExt == ".wma" ? (AMediaElementInfo)new AudioElementInfo(dlg.FileName)
                    : sExt == ".wmv" || sExt == ".avi" || sExt == ".mp4" || sExt == ".mpg" ? new VideoElementInfo(dlg.FileName)
                    : new ImageElementInfo(dlg.FileName);
                _MediaManager.AddMediaElement(me);
                Fill();
            }
        }

        private void RemoveSelected()
        {
            if (_MediaManager == null)
            {
                return;
            }
            foreach (ListViewItem item in _Elements.SelectedItems)
            {
                _MediaManager.RemoveMediaElement((AMediaElementInfo)item.Tag);
            }
            Fill();
        }
        #endregion Methods
    }
}

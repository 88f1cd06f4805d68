/*
 * Shows a picture whose location comes from data the component model sends, rebuilding the
 * BmpImage property whenever a PictureTCDP packet arrives. The NoCaching flag in that packet
 * chooses between helper methods, one for local files and one for web addresses, and a BitmapImage
 * built directly from the URI. Setup gives the picture a gray background, centered text, a corner
 * radius of 10 and a white border.
 */
using System;
using System.Windows.Media.Imaging;
using Sydefen.Component.Platform;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.ImageTools;

namespace Sydefen.ComponentProvider.ViewModelVisible.Picture
{
    public class PictureViewModel : SydefenVisibleComponentViewModel
    {
        #region private members


        /// <summary>
        /// Only replaced in DataReceivedFromComponentModel; each replacement is announced by a
        /// BmpImage change notification.
        /// </summary>
        private BitmapImage _BmpImage;

        #endregion



        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The background is set after the base properties so that gray replaces the base
            // default.
            BackgroundBrush = SydefenBrushes.Gray;
            Initialize();
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            return base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
        }


        #region properties

        

        /// <summary>
        /// Read-only, so the image can only be changed by a packet from the model.
        /// </summary>
        public BitmapImage BmpImage
        {
            get { return _BmpImage; }
        }

        #endregion

        //------------------------------------------------------ daten vom Component --->>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            // Visibility is applied before any checks on the image, so a packet with an empty or
            // unusable path still updates visibility while the earlier image is kept.
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value is PictureTCDP)
                {
                    this.SetVisibility(value.Visible);
                    string imagePath = ((PictureTCDP)value).ImageUrl;
                    if (string.IsNullOrEmpty(imagePath))
                    {
                        return;
                    }
                    bool noCaching = ((PictureTCDP)value).NoCaching;
                    Uri uri = null;
                    // A string that cannot be parsed as either a relative or an absolute URI ends
                    // processing without touching the current image.
                    if (!Uri.TryCreate(imagePath, UriKind.RelativeOrAbsolute, out uri))
                    {
                        return;
                    }
                    if (noCaching)
                    {
                        // IsFile throws on a relative URI, so a relative path in this branch ends
                        // in the catch below and is only traced.
                        if (uri.IsFile)
                        {
                            // A missing file leaves the previous image and raises no notification.
                            if (System.IO.File.Exists(imagePath))
                            {
                                _BmpImage = Sydefen.Utils.ImageTools.ImageHelper.BitmapImageFromFile(imagePath);
                                OnPropertyChanged("BmpImage");
                            }
                        }
                        else
                        {
                            _BmpImage = Sydefen.Utils.ImageTools.ImageHelper.GetBitmapImageFromWeb(imagePath);                            
                            OnPropertyChanged("BmpImage");
                        }
                    }
                    else
                    {
                        _BmpImage = new BitmapImage();
                        _BmpImage.BeginInit();
                        _BmpImage.UriSource = uri;
                        // OnLoad reads the whole image into memory when EndInit runs, so the
                        // source is no longer needed after this point.
                        _BmpImage.CacheOption = BitmapCacheOption.OnLoad;
                        _BmpImage.EndInit();
                        OnPropertyChanged("BmpImage");
                    }
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

    }
}

/*
 * Holds a WPF Brush as a media element whose stored value is the brush serialized by
 * WPFSydefenBrushFunctions. An element is built either from a live brush, hashed with MD5 over its
 * serialized bytes, or from stored bytes, hashed over those bytes as given. ProjectMediaManager
 * compares this hash to find duplicates, so it refuses elements that have no hash. Dispose
 * releases the image streams held inside a Grid-based VisualBrush.
 */
using System;
using System.Windows.Media.Imaging;

using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.Graphic;
using System.Windows.Media;
using System.Windows.Controls;
using Sydefen.Definitions;

namespace Sydefen.Utils.MediaManager.Media
{
    public class BrushElement : AMediaElement
    {
        private System.Windows.Media.Brush _WPFBrush;

        public BrushElement()
        {

        }

        public BrushElement(byte[] Data)
        {
            _WPFBrush = WPFSydefenBrushFunctions.FromByteArray(Data);
        }

        public BrushElement(long lID, byte[] Data, string sSolutionTempPath)
        {
            _WPFBrush = WPFSydefenBrushFunctions.FromByteArray(lID, Data, sSolutionTempPath);
        }

        private BrushElement(System.Windows.Media.Brush br)
        {
            _WPFBrush = br;
        }

        /// <summary>
        /// Erstellt ein BrushElement aus einem WPF-Brush
        /// </summary>
        public static BrushElement Create(System.Windows.Media.Brush br)
        {
            BrushElement be = new BrushElement(br);
            // The hash is taken over the serialized brush, so two brushes that serialize to the
            // same bytes get the same hash and are stored only once.
            be.Hash = MD5Functions.GetMD5Hash(be.GetValueAsByteArray());
            return be;
        }

        /// <summary>
        /// Hashes the input bytes, not a re-serialization of the decoded brush. Returns null, after
        /// logging a warning, if the constructor throws.
        /// </summary>
        public static BrushElement Create(byte[] Data)
        {
            BrushElement be = null;

            try
            {
                be = new BrushElement(Data);
                be.Hash = MD5Functions.GetMD5Hash(Data);
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }

            return be;
        }

        /// <summary>
        /// Bei Hintergrund-Style Bildern
        /// </summary>
        /// <param name="br">Brush</param>
        /// <param name="sFile">Datei</param>
        public static BrushElement Create(System.Windows.Media.Brush br, string sFile)
        {
            BrushElement be = new BrushElement(br);
            be.Hash = MD5Functions.GetMD5Hash(be.GetValueAsByteArray());
            return be;
        }

        public System.Windows.Media.Brush WPFBrush
        {
            get { return _WPFBrush; }
            set { _WPFBrush = value; }
        }

        public override byte[] GetValueAsByteArray()
        {
            return WPFSydefenBrushFunctions.ToByteArray(WPFBrush);
        }

        /// <summary>
        /// Only looks at direct children of the Grid that are Image controls with a BitmapImage
        /// source, and disposes and clears their stream sources. Brushes of any other type are
        /// simply dropped by setting _WPFBrush to null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_WPFBrush != null)
            {
                if (_WPFBrush is VisualBrush)
                {
                    if ((_WPFBrush as VisualBrush).Visual is Grid)
                    {
                        Grid g = (_WPFBrush as VisualBrush).Visual as Grid;
                        foreach (object obj in g.Children)
                        {
                            if (obj is Image)
                            {
                                BitmapImage img = (obj as Image).Source as BitmapImage;
                                if (img != null && img.StreamSource != null)
                                {
                                    img.StreamSource.Dispose();
                                    img.StreamSource = null;
                                }
                            }

                        }
                    }
                }
                _WPFBrush = null;
            }
        }
    }
}

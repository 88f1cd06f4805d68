/*
 * Keeps one process-wide ResourceDictionary of brushes behind a lazily created instance, and tears
 * it down by detaching image sources from its brushes before emptying it. Clear drops both the
 * dictionary and the instance, so the next Singleton access builds a fresh, empty one.
 */
using System;
using System.Windows;
using Sydefen.Definitions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Sydefen.Utils.WpfUtils
{
    public class BrushDictSingleton
    {
        private ResourceDictionary _DefaultDict = new ResourceDictionary();

        /// <summary>
        /// Instance of the Singelton
        /// </summary>
        private static BrushDictSingleton _BrushDictSingleton;

        /// <summary>
        /// Instance of the ResourceDictionary
        /// </summary>
        public ResourceDictionary DefaultDict { get { return this._DefaultDict; } }

        /// <summary>
        /// Gets the Singleton
        /// </summary>
        /// <value>The Instance of the Singelton</value>
        public static BrushDictSingleton Singleton
        {
            get
            {
                // Created on first access and again after each Clear, which resets this field to
                // null.
                if (_BrushDictSingleton == null)
                {
                    _BrushDictSingleton = new BrushDictSingleton();
                }

                return _BrushDictSingleton;
            }
        }

        public void Clear()
        {
            try
            {
                // Walks the entries through the Singleton property; for a VisualBrush only a Grid
                // visual is searched, and only that Grid's direct Image children.
                foreach (var key in Singleton.DefaultDict.Keys)
                {
                    var v = Singleton.DefaultDict[key];
                    if (v is VisualBrush)
                    {
                        Grid grid = (v as VisualBrush).Visual as Grid;
                        if (grid is Grid)
                        {
                            foreach (var item in grid.Children)
                            {
                                if (item is Image img)
                                {
                                    (img.Source as BitmapImage).UriSource = null;
                                    (img.Source as BitmapImage).BaseUri = null;
                                    // The bitmap's URIs and the Image's Source are both cleared.
                                    // If a source is not a BitmapImage the cast yields null, the
                                    // member access throws, and the catch below logs it, which
                                    // ends the walk.
                                    img.Source = null;
                                }
                            }
                        }
                    }
                    else if(v is ImageBrush)
                    {
                        (v as ImageBrush).ImageSource = null;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("BrushDictSingleton.Clear(): {0}", ex));
            }
            finally
            {
                // Runs even after a logged failure, so the dictionary is always emptied and the
                // instance discarded.
                _DefaultDict.Clear();
                _DefaultDict = null;
                _BrushDictSingleton = null;
            }
        }
    }
}

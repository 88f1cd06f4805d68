/*
 * Loads image files from a folder into WPF bitmaps. LoadImagesAsThumbnail reads the given project
 * folder, or the global custom images directory when none is given, and decodes each file at 100
 * pixels wide into a container that keeps its full path. LoadImages reads full-size images from
 * the global directory only. Both gather files one extension pattern at a time and keep only exact
 * extension matches, so results are grouped by extension in pattern order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace Sydefen.Editors.BrushEditor.Utils
{
    internal static class ImageLoader
    {

        public static ObservableCollection<SydefenBitmapImageContainer> LoadImagesAsThumbnail(string ProjectImageFolder = null)
        {
            ObservableCollection<SydefenBitmapImageContainer> returnList = new ObservableCollection<SydefenBitmapImageContainer>();

            try
            {
                //DirectoryInfo Collection
                string Directory = Definitions.MediaManager.GlobalMediaDirectories.GetImagesCustomDirectory();

                // A null or empty folder keeps the global custom images directory.
                if (!String.IsNullOrEmpty(ProjectImageFolder))
                {
                    Directory = ProjectImageFolder;
                }

                DirectoryInfo dinfo = new DirectoryInfo(Directory);

                //Set up Extension
                string patternExt = "*.bmp;*.jpg;*.png;*.gif;*.ico;*.dib;*.jpe;*.jpeg;*.tif;*.tiff";
                string[] arrayExt = patternExt.Split(';');

                //Loop through all extension
                List<FileInfo> fileCollection = new List<FileInfo>();

                foreach (string ext in arrayExt)
                {
                    foreach (FileInfo file in dinfo.GetFiles(ext))
                    {
                        // On Windows a three-letter pattern such as "*.jpe" also returns ".jpeg"
                        // files; comparing the real extension with the pattern minus its "*" drops
                        // those, so "a.jpeg" is added once, under "*.jpeg".
                        if (String.Equals(file.Extension, ext.Substring(1), StringComparison.OrdinalIgnoreCase))
                        {
                            fileCollection.Add(file);
                        }
                    }
                }

                foreach (var item in fileCollection)
                {
                    try
                    {
                    using (FileStream stream = File.OpenRead(item.FullName))
                    {
                        BitmapImage bmpImage = new BitmapImage();
                        bmpImage.BeginInit();
                        // Only the width is set, so the height is scaled to keep the aspect ratio.
                        bmpImage.DecodePixelWidth = 100;
                        bmpImage.StreamSource = stream;
                        // OnLoad decodes everything during EndInit, which lets the file stream
                        // close at the end of the using block while the image stays usable.
                        bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                        bmpImage.EndInit();

                        SydefenBitmapImageContainer data = new SydefenBitmapImageContainer { BitmapImage = bmpImage, FilePath = item.FullName };

                        returnList.Add(data);
                    }
                    }
                    catch (Exception ItemEx)
                    {
                        // An unreadable file is skipped so the remaining images still load.
                        Definitions.SimpleTrace.Error("Error loading images :" + ItemEx.Message);
                    }
                }
            }
            catch (Exception Ex)
            {

                // An error outside the per-file loading stops the loop; images loaded before it are still returned.
                Definitions.SimpleTrace.Error("Error loading images :" + Ex.Message);
            }
            return returnList;
        }

        public static List<BitmapImage> LoadImages()
        {
            List<BitmapImage> returnList = new List<BitmapImage>();

            try
            {
                //DirectoryInfo Collection
                string Directory;

                Directory = Definitions.MediaManager.GlobalMediaDirectories.GetImagesCustomDirectory();

                DirectoryInfo dinfo = new DirectoryInfo(Directory);

                //Set up Extension
                string patternExt = "*.bmp;*.jpg;*.png;*.gif;*.ico;*.dib;*.jpe;*.jpeg;*.tif;*.tiff";
                string[] arrayExt = patternExt.Split(';');

                //Loop through all extension
                ArrayList fileCollection = new ArrayList();
                foreach (string ext in arrayExt)
                {
                    foreach (FileInfo file in dinfo.GetFiles(ext))
                    {
                        if (String.Equals(file.Extension, ext.Substring(1), StringComparison.OrdinalIgnoreCase))
                        {
                            fileCollection.Add(file);
                        }
                    }
                }

                //All File Found
                FileInfo[] files = (FileInfo[])fileCollection.ToArray(typeof(FileInfo));

                // Unlike the thumbnail loader, one failing file ends the loop, and the images
                // loaded before it are returned through the outer catch.
                foreach (FileInfo item in files)
                {
                    Uri imageURI = new Uri(item.FullName);
                    // Each image loads at full size from its file URI with the default cache
                    // settings.
                    returnList.Add(new BitmapImage(imageURI));
                }
                return returnList;
            }
            catch (Exception)
            {
            }
            return returnList;
        }
    }
}

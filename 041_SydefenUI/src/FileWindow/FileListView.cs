/*
 * Browses the file system inside a list view, showing image thumbnails, files matching a view
 * type's wildcard filters, or the logical drives. Initialize must run first: it builds the image
 * lists, hooks double-click navigation and shows the images in the start folder. Navigation and
 * ShowFiles share _CurrentDir, _CurrentViewType and _ShowDriveView. Each redraw clears the list
 * but keeps the stock icons at the front of the image lists, then adds a ".." entry, the
 * subfolders and the matching files.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

using Sydefen.Definitions;
using FileTypeView = Sydefen.UI.FileListView.FileTypeView;

namespace Sydefen.UI.FileWindow
{
	/// <summary>
    /// Summary description for FileListView.
	/// </summary>
	public class FileListView : System.Windows.Forms.ListView
	{
		private System.Windows.Forms.ImageList ilLargeImages;
		private System.Windows.Forms.ImageList ilSmallImages;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// The current folder; double-click navigation updates it and every redraw reads it.
        /// </summary>
        private string _CurrentDir = string.Empty;

        /// <summary>
        /// When true, the next ShowFiles lists drives instead of folder contents; each double-click
        /// recomputes it.
        /// </summary>
        private bool _ShowDriveView;
        private Sydefen.UI.FileListView.FileTypeView _CurrentViewType;

        /// <summary>
        /// Indices 0 to 2 are the stock folder, Excel and drive icons loaded from resources.
        /// Several file kinds share icon 1. Index 3 is the first slot for thumbnails, so ClearList
        /// keeps every image below it.
        /// </summary>
        private const int
            DIRECTORY_IMAGE_INDEX = 0,
            EXCEL_IMAGE_INDEX = 1,
            EISPAGES_IMAGE_INDEX = 1,
            EISCOMPONENTS_IMAGE_INDEX = 1,
            DRIVE_IMAGE_INDEX = 2,
            IMAGE_IMAGE_INDEX = 3;

		/// <summary>
		/// Falls back to Environment.CurrentDirectory when the given folder doesn't exist. Any
		/// error during setup is logged, which can leave the control partly set up.
		/// </summary>
		public void Initialize(string sInitialDirectory)
		{
            try
            {
                // This call also creates the image lists, so the other methods of this class only
                // work after Initialize has run.
                InitializeComponent();
                this.DoubleClick += new EventHandler(FileListView_DoubleClick);

                string sInitDir = sInitialDirectory;

                if (!System.IO.Directory.Exists(sInitialDirectory))
                {
                    sInitDir = Environment.CurrentDirectory;
                }

                _CurrentDir = sInitDir;
                _CurrentViewType = FileTypeView.eFTVImages;
                ShowImageFiles(sInitDir);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
		}

		// Some private helper methods
        //
        private bool IsDrive(string sDir)
        {
            bool bIsDrive = false;
            string sDirToCheck = sDir;

            // A trailing backslash is added because GetLogicalDrives returns roots in the form
            // "C:\", so "C:" also counts as a drive.
            if (!sDirToCheck.EndsWith("\\"))
            {
                sDirToCheck += "\\";
            }

            foreach (string sDrive in Environment.GetLogicalDrives())
            {
                // This is plain string equality, so the case and form must match the drive string
                // exactly.
                if (sDirToCheck == sDrive)
                {
                    bIsDrive = true;
                    break;
                }
            }

            return bIsDrive;
        }

		/// <summary>
		/// Acts on the first selected item. ".." goes up one level, or to the drive list when
		/// already at a root, and a drive string becomes the current folder. Any other name is
		/// joined onto the current folder and entered only if it is an existing folder, so
		/// double-clicking a file just redraws the same list.
		/// </summary>
		private void FileListView_DoubleClick (object sender, EventArgs e)
		{
            try
            {
                if (this.SelectedItems.Count > 0)
                {
                    // Reset first, so picking a drive or any other entry shows folder contents
                    // again instead of the drive list.
                    this._ShowDriveView = false;

                    string sText = this.SelectedItems[0].Text;
                    if (sText == "..")
                    {
                        if (!this.IsDrive(_CurrentDir))
                        {
                            this._CurrentDir = this.GetParentDirectory(_CurrentDir);
                        }
                        else
                        {
                            this._ShowDriveView = true;
                        }
                    }
                    else if (this.IsDrive(sText))
                    {
                        _CurrentDir = sText;
                    }
                    else
                    {
                        // the selected directory
                        string szDirectory = this.PathCombine(_CurrentDir, sText);
                        if (Directory.Exists(szDirectory))
                        {
                            _CurrentDir = szDirectory;
                        }
                    }

                    this.ShowFiles(this._CurrentViewType);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
		}

		/// <summary>
		/// Cuts at the last backslash: "C:\Data\Pics" gives "C:\Data", and "C:\Data" gives "C:",
		/// which IsDrive still treats as a root. A path without a backslash comes back unchanged.
		/// </summary>
		private string GetParentDirectory(string sDirectory)
		{
			string
				sParentDir = sDirectory;
			
			int 
				nLastSlashIndex = sDirectory.LastIndexOf("\\");

			if (-1 != nLastSlashIndex)
			{
				sParentDir = sDirectory.Substring(0, nLastSlashIndex);
			}

			return sParentDir;
		}
        /// <summary>
        /// Merge the path
        /// </summary>
        /// <param name="sPath1">First path component</param>
        /// <param name="sPath2">Second path component</param>
        /// <returns>The merged path.</returns>
        private string PathCombine(string sPath1, string sPath2)
        {
            // Example: ("C:\Data", "Pics") takes the last branch and gives "C:\Data\Pics". An
            // empty first part returns the second unchanged, while an empty second part with a
            // non-empty first returns string.Empty.
            string sCombined = string.Empty;

            if (!string.IsNullOrEmpty(sPath1))
            {
                if (!string.IsNullOrEmpty(sPath2))
                {
                    if (sPath1.EndsWith("\\"))
                    {
                        sCombined = System.IO.Path.Combine(sPath1, sPath2);
                    }
                    else if (sPath2.StartsWith("\\"))
                    {
                        sCombined = System.IO.Path.Combine(sPath1, sPath2);
                    }
                    else
                    {
                        sCombined = sPath1 + "\\" + sPath2;
                    }
                }
            }
            else
            {
                sCombined = sPath2;
            }

            return sCombined;
        }
		/// <summary>
		/// Passed to GetThumbnailImage as its abort callback; returning false lets thumbnail
		/// creation run to the end.
		/// </summary>
		private bool ThumbnailCallback()
		{
			return false;
		}
		/// <summary>
		/// Remembers the view type for later redraws, then clears and refills the list. A view type
		/// without a case here leaves the list empty.
		/// </summary>
		public void ShowFiles(FileTypeView ftv)
		{
            try
            {

                _CurrentViewType = ftv;
                ClearList();

                if (!this._ShowDriveView)
                {
                    switch (ftv)
                    {
                        case FileTypeView.eFTVImages:
                            this.ShowImageFiles(_CurrentDir);
                            break;
                        case FileTypeView.eFTVExcel:
                            List<string> slExcel = new List<string>();
                            slExcel.Add("*.xls");
                            slExcel.Add("*.csv");
                            this.ShowRegularFiles(_CurrentDir, slExcel, EXCEL_IMAGE_INDEX);
                            break;
                        case FileTypeView.eFTVEisPages:
                            List<string> slEisPages = new List<string>();
                            slEisPages.Add("*.SydefenPage");
                            this.ShowRegularFiles(_CurrentDir, slEisPages, EISPAGES_IMAGE_INDEX);
                            break;
                        case FileTypeView.eFTVEisComponents:
                            List<string> slEisComponents = new List<string>();
                            slEisComponents.Add("*.SydefenComponents");
                            this.ShowRegularFiles(_CurrentDir, slEisComponents, EISCOMPONENTS_IMAGE_INDEX);
                            break;
                        case FileTypeView.eFTVVideo:
                            List<string> slVideo = new List<string>();
                            slVideo.Add("*.wmv");
                            slVideo.Add("*.vlc");
                            slVideo.Add("*.mpeg");
                            slVideo.Add("*.mpg");
                            // Video and music files also use the icon at index 1.
                            this.ShowRegularFiles(_CurrentDir, slVideo, EXCEL_IMAGE_INDEX);
                            break;
                        case FileTypeView.eFTVMusic:
                            List<string> slMusic = new List<string>();
                            slMusic.Add("*.wav");
                            slMusic.Add("*.mp3");
                            this.ShowRegularFiles(_CurrentDir, slMusic, EXCEL_IMAGE_INDEX);
                            break;
                    }
                }
                else
                {
                    ShowDrives();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
		}

		/// <summary>
		/// Walks backwards so each RemoveAt leaves the lower indices still to be visited in place.
		/// With 7 images it disposes and removes 6, 5, 4 and 3, keeping indices 0 to 2.
		/// </summary>
		private void ClearList()
		{
            // delete large icon images
            for (int i = this.LargeImageList.Images.Count - 1; i >= IMAGE_IMAGE_INDEX; i--)
            {
                Image image = this.LargeImageList.Images[i];
                image.Dispose();
                this.LargeImageList.Images.RemoveAt(i);
            }
            // delete small icon images
            for (int i = this.SmallImageList.Images.Count - 1; i >= IMAGE_IMAGE_INDEX; i--)
            {
                Image image = this.SmallImageList.Images[i];
                image.Dispose();
                this.SmallImageList.Images.RemoveAt(i);
            }
            this.Items.Clear();
		}

        /// <summary>
        /// Uses large-icon view. After ".." and the subfolders, each file matching the picture
        /// filters gets a 48 by 48 thumbnail in the large image list, and an item that points at
        /// the index Add returns. A picture that can't be read throws out of this method; the
        /// caller's catch logs it and the list stays as far as it was filled.
        /// </summary>
        private void ShowImageFiles(string sDirectory)
        {
            this.View = View.LargeIcon;

            //
            // repair last backslash
            //
            if (!sDirectory.EndsWith("\\"))
            {
                // The trailing backslash makes a drive string such as "C:", as produced by
                // GetParentDirectory, name the root "C:\" rather than the current folder on that
                // drive.
                sDirectory += "\\";
            }

            DirectoryInfo directory = new DirectoryInfo(sDirectory);

            // ".." is always first, even at a drive root, where double-clicking it opens the drive
            // list.
            this.Items.Add("..", DIRECTORY_IMAGE_INDEX);
            DirectoryInfo[] directories = directory.GetDirectories();
            foreach (DirectoryInfo subdir in directories)
            {
                this.Items.Add(subdir.Name, DIRECTORY_IMAGE_INDEX);
            }

            // get all images
            List<string> filters = new List<string>();
            filters.Add("*.png");
            filters.Add("*.bmp");
            filters.Add("*.gif");
            filters.Add("*.jpg");
            filters.Add("*.jpeg");

            Image.GetThumbnailImageAbort myCallBack = new Image.GetThumbnailImageAbort(this.ThumbnailCallback);
            int nImageIndex = IMAGE_IMAGE_INDEX;
            foreach (string sFilter in filters)
            {
                FileInfo[] files = directory.GetFiles(sFilter);
                foreach (FileInfo file in files)
                {
                    // The source picture is disposed when the block ends; only the thumbnail made
                    // from it is added to the image list.
                    using (Image img = Image.FromFile(file.FullName))
                    {
                        Image myThumbnail = img.GetThumbnailImage(48, 48, myCallBack, IntPtr.Zero);
                        nImageIndex = this.LargeImageList.Images.Add(myThumbnail, Color.Empty);
                        this.Items.Add(file.Name, nImageIndex);
                    }
                }
            }
		}

        /// <summary>
        /// Uses list view. After ".." and the subfolders, each file matching each filter in turn is
        /// added with the single icon index given, without thumbnails.
        /// </summary>
        private void ShowRegularFiles(string sDirectory, List<string> slFilters, int nImageIndex)
        {
            this.View = View.List;
            if (!sDirectory.EndsWith("\\"))
            {
                sDirectory += "\\";
            }
            DirectoryInfo directory = new DirectoryInfo(sDirectory);

            this.Items.Add("..", DIRECTORY_IMAGE_INDEX);
            DirectoryInfo[] directories = directory.GetDirectories();
            foreach (DirectoryInfo subdir in directories)
            {
                this.Items.Add(subdir.Name, DIRECTORY_IMAGE_INDEX);
            }

            foreach (string sFilter in slFilters)
            {
                FileInfo[] files = directory.GetFiles(sFilter);
                foreach (FileInfo file in files)
                {
                    this.Items.Add(file.Name, nImageIndex);
                }
                files = null;
            }
        }

        /// <summary>
        /// The strings added here have the same form that IsDrive compares against, so
        /// double-clicking one makes it the current folder.
        /// </summary>
        private void ShowDrives()
        {
            this.View = View.List;
            foreach (string drive in Environment.GetLogicalDrives())
            {
                this.Items.Add(drive, DRIVE_IMAGE_INDEX);
            }
        }

		/// <summary>
		/// The stock icons come from the resource streams, and their order fixes the meaning of the
		/// index constants above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileListView));
			this.ilSmallImages = new System.Windows.Forms.ImageList(this.components);
			this.ilLargeImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// ilSmallImages
			// 
			this.ilSmallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmallImages.ImageStream")));
			this.ilSmallImages.TransparentColor = System.Drawing.Color.Transparent;
			this.ilSmallImages.Images.SetKeyName(0, "folder_closed.png");
			this.ilSmallImages.Images.SetKeyName(1, "Excel.png");
			this.ilSmallImages.Images.SetKeyName(2, "diskdrive.png");
			// 
			// ilLargeImages
			// 
			this.ilLargeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLargeImages.ImageStream")));
			this.ilLargeImages.TransparentColor = System.Drawing.Color.Transparent;
			this.ilLargeImages.Images.SetKeyName(0, "folder_closed.png");
			this.ilLargeImages.Images.SetKeyName(1, "Excel.png");
			this.ilLargeImages.Images.SetKeyName(2, "diskdrive.png");
			// 
			// FileListView
			// 
			this.LargeImageList = this.ilLargeImages;
			this.SmallImageList = this.ilSmallImages;
			this.ResumeLayout(false);
		}
	}
}

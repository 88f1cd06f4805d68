using System;
using System.IO;
using System.Windows.Forms;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.FilesWindow
{
    /// <summary>
    /// The files window: the files of the active project's image folder, which the pages' images
    /// use; its button adds files to the folder.
    /// </summary>
    public class FilesPresenter : IFilesPresenter
    {
        #region Attributes
        private FilesUserControl _View;
        private IUIFacade _UIFacade;
        #endregion Attributes

        public static IFilesPresenter Create()
        {
            FilesPresenter fp = new FilesPresenter();
            fp.Initialize(new FilesUserControl());
            fp.WindowID = UIDefinitions.FILES_WINDOW_GUID;
            fp.WindowTitle = UIElementTitle.FILES_WINDOW_TITLE;
            return fp;
        }

        #region IFilesPresenter
        public IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }

        public void Initialize(IFilesView view)
        {
            _View = view as FilesUserControl;
            if (_View != null)
            {
                _View.OnButtonClick += OnButtonClick;
                _View.VisibleChanged += (sender, e) => ShowFiles();
            }
        }

        public void Uninitialize()
        {
            if (_View != null)
            {
                _View.OnButtonClick -= OnButtonClick;
            }
        }

        /// <summary>
        /// Asks for a file and copies it into the active project's image folder.
        /// </summary>
        public void OnButtonClick()
        {
            string sFolder = GetFolder();
            string sFile = string.Empty;
            if (sFolder == null || _UIFacade == null || _UIFacade.GetOpenFile(UIElementTitle.FILES_WINDOW_TITLE, "All files|*.*", ref sFile) != DialogResult.OK)
            {
                return;
            }
            Directory.CreateDirectory(sFolder);
            File.Copy(sFile, Path.Combine(sFolder, Path.GetFileName(sFile)), true);
            ShowFiles();
        }
        #endregion IFilesPresenter

        private string GetFolder()
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            return project != null && project.ProjectMediaManager != null ? project.ProjectMediaManager.ProjectImageFolder : null;
        }

        private void ShowFiles()
        {
            string sFolder = GetFolder();
            _View.ShowFiles(sFolder != null && Directory.Exists(sFolder) ? Directory.GetFiles(sFolder) : new string[0]);
        }

        #region IDockingWindowPresenter
        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        public Guid WindowID { get; set; }

        public string WindowTitle { get; set; }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            if (_View != null)
            {
                _View.ToggleSimulationMode(bSimulationActive);
            }
        }

        public void Dispose()
        {
            Uninitialize();
        }
        #endregion IDockingWindowPresenter
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.ComponentModelDef;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.Database;
using Sydefen.Utils.Files;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.MediaManager.Media;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// What else the editor asks of the component model: its page container, the global media
    /// library, the licence the project needs, the autosave of the solution, the pages with their
    /// brushes resolved, and the developer tools' lists.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Delegates
        public delegate void AutosaveRunningDelegate(bool bRunning);
        #endregion Delegates

        #region Attributes
        private const string GLOBAL_MEDIA_LIBRARY_DB = "GlobalMediaLibrary";
        private GlobalMediaManager _GlobalMediaManager;
        private readonly Timer _AutosaveTimer = new Timer(10 * 60 * 1000) { AutoReset = true };
        private bool _SilentAutosave;
        #endregion Attributes

        #region Editor
        /// <summary>
        /// The editor's page container (the host of the pages' views); kept as object, the
        /// component model does not use WPF's editor controls.
        /// </summary>
        public object PageContainer { get; set; }

        /// <summary>
        /// A loaded page, as LoadPage, with the user's answers asked through the editor's UI
        /// facade.
        /// </summary>
        public SydefenPage LoadPage(PPCID PageID, IUIFacade uifac, bool bHoldInCache)
        {
            return LoadPage(PageID, uifac as ILoadSolutionUserReply, bHoldInCache);
        }

        /// <summary>
        /// The view model of a loaded page after its brushes and those of its components' views
        /// were resolved: a brush named by its ID only gets the predefined brush of that ID or
        /// the project's media element of it.
        /// </summary>
        public SydefenPageViewModel GetExistingPageViewModelWithGraficsPatch(PPCID PageID)
        {
            SydefenPageViewModel pvm = GetExistingPageViewModel(PageID);
            SydefenProject project = GetActiveProjectObject(PageID);
            if (pvm == null || project == null)
            {
                return pvm;
            }
            PatchGrafics(project, pvm);
            foreach (SydefenComponentViewModel vm in GetViewModels(PageID))
            {
                PatchGrafics(project, vm);
            }
            return pvm;
        }

        private static void PatchGrafics(SydefenProject project, SydefenComponentViewModel vm)
        {
            foreach (string sName in vm.GetStoredPropertyNames())
            {
                GraphicInfo gi = vm.GetValue(sName) as GraphicInfo;
                if (gi == null || gi.ID == 0 || gi.WPFBrush != null)
                {
                    continue;
                }
                if (ItemsProvider.Singleton.IsDefaultResource(gi.ID))
                {
                    gi.WPFBrush = ItemsProvider.Singleton.GetDefaultResource(gi.ID).WPFBrush;
                }
                else if (project.ProjectMediaManager != null)
                {
                    BrushElement be = project.ProjectMediaManager.GetMediaElementFromID(gi.ID) as BrushElement;
                    if (be != null)
                    {
                        gi.WPFBrush = be.WPFBrush;
                    }
                }
            }
        }

        /// <summary>
        /// The global media library (images, videos, sounds and brushes of all solutions), opened
        /// on first use in the program data folder.
        /// </summary>
        public GlobalMediaManager GlobalMediaManager
        {
            get
            {
                lock (_Lock)
                {
                    if (_GlobalMediaManager == null)
                    {
                        Directory.CreateDirectory(PathDef.ProgramDataPath);
                        GlobalMediaLibraryDatabaseAccessLayer db = new GlobalMediaLibraryDatabaseAccessLayer();
                        db.Initialize(Path.Combine(PathDef.ProgramDataPath, FileNameGenerator.GetDatabaseFileName(GLOBAL_MEDIA_LIBRARY_DB)), DatabaseDef.DatabaseType.SqliteDb);
                        _GlobalMediaManager = new GlobalMediaManager() { MediaLibraryDatabaseAccessLayer = db };
                    }
                    return _GlobalMediaManager;
                }
            }
        }
        #endregion Editor

        #region Licence
        /// <summary>
        /// The licence this installation holds. No licence is installed with the program, so the
        /// answer is empty.
        /// </summary>
        public string GetLicenseType()
        {
            return string.Empty;
        }

        /// <summary>
        /// The size of licence the active project needs: the sum of its components' licence
        /// values.
        /// </summary>
        public string GetNeededLicenseType()
        {
            return GetAllComponents(_ActiveProject).Sum(c => c.GetComponentLicenseValue()).ToString();
        }
        #endregion Licence

        #region Developer tools
        /// <summary>
        /// Writes the image files of a project's image folder (name and size) to the trace.
        /// </summary>
        public void OutputProjectImages(PPCID ProjID)
        {
            SydefenProject project = GetActiveProjectObject(ProjID);
            string sFolder = project != null && project.ProjectMediaManager != null ? project.ProjectMediaManager.ProjectImageFolder : null;
            if (string.IsNullOrEmpty(sFolder) || !Directory.Exists(sFolder))
            {
                SimpleTrace.Info("Project images: none");
                return;
            }
            foreach (FileInfo fi in new DirectoryInfo(sFolder).GetFiles())
            {
                SimpleTrace.Info(string.Format("Project image: {0} ({1} bytes)", fi.Name, fi.Length));
            }
        }

        /// <summary>
        /// Writes the components of a project (page, name, type, ID) to ComponentList.csv in the
        /// export folder; returns the file.
        /// </summary>
        public string CreateComponentList(PPCID ProjID)
        {
            SydefenProject project = GetActiveProjectObject(ProjID);
            StringBuilder sb = new StringBuilder("Page;Name;Type;ID").AppendLine();
            if (project != null)
            {
                foreach (PageInfo page in GetAllPageInfos(project.Info.Pages))
                {
                    foreach (ComponentInfo ci in page.Components)
                    {
                        sb.AppendLine(string.Join(";", page.Name, ci.Name, ci.Type, ci.ID.ToString()));
                    }
                }
            }
            Directory.CreateDirectory(PathDef.CommonAppDataExportPath);
            string sFile = Path.Combine(PathDef.CommonAppDataExportPath, "ComponentList.csv");
            File.WriteAllText(sFile, sb.ToString());
            SimpleTrace.Info("Component list written: " + sFile);
            return sFile;
        }
        #endregion Developer tools

        #region Autosave
        /// <summary>
        /// The autosave asks the user whether to save now (the editor answers with TriggerAutosave).
        /// </summary>
        public event Action OnAutosaveAsk;

        /// <summary>
        /// An autosave began (true) or ended (false).
        /// </summary>
        public event AutosaveRunningDelegate OnAutosaveRunning;

        /// <summary>
        /// Starts (or stops) the autosave: each interval the solution is saved, silently or after
        /// asking.
        /// </summary>
        public void ActivateAutosave(bool bActivate)
        {
            _AutosaveTimer.Elapsed -= AutosaveTimer_Elapsed;
            _AutosaveTimer.Elapsed += AutosaveTimer_Elapsed;
            _AutosaveTimer.Enabled = bActivate;
        }

        /// <summary>
        /// The autosave interval in minutes (at least one).
        /// </summary>
        public void SetAutosaveInterval(int nMinutes)
        {
            _AutosaveTimer.Interval = Math.Max(1, nMinutes) * 60 * 1000;
        }

        /// <summary>
        /// Silent: the autosave saves without asking.
        /// </summary>
        public void SetSilentAutosave(bool bSilent)
        {
            _SilentAutosave = bSilent;
        }

        /// <summary>
        /// The user's answer to the autosave's question: save now or not; without AskAgain later
        /// autosaves save without asking.
        /// </summary>
        public void TriggerAutosave(AutosaveAction aa, bool AskAgain)
        {
            if (!AskAgain)
            {
                _SilentAutosave = true;
            }
            if (aa == AutosaveAction.DoAutosave)
            {
                Autosave();
            }
        }

        private void AutosaveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_Solution == null || _Running)
            {
                return;
            }
            if (_SilentAutosave)
            {
                InvokeOnViews(Autosave);
            }
            else if (OnAutosaveAsk != null)
            {
                InvokeOnViews(OnAutosaveAsk);
            }
        }

        private void Autosave()
        {
            AutosaveRunningDelegate running = OnAutosaveRunning;
            if (running != null)
            {
                running(true);
            }
            try
            {
                SaveSolution();
            }
            finally
            {
                if (running != null)
                {
                    running(false);
                }
            }
        }
        #endregion Autosave
    }
}

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.Mainform
{
    /// <summary>
    /// The presenter's commands of the project menu (the solution's older names), of the page
    /// menu, the user management, the export of the selected components, the printing of the
    /// page and the rescale of the project's images.
    /// </summary>
    public partial class MainformPresenter
    {
        #region Project menu
        public void OnOpenProject()
        {
            OnOpenSolution();
        }

        public void OnSaveProject()
        {
            OnSaveSolution();
        }

        public void OnSaveProjectAs()
        {
            OnSaveSolutionAs();
        }

        public void OnCloseProject()
        {
            OnCloseSolution();
        }

        /// <summary>
        /// Shows the settings of the active project: its start page's properties in the property
        /// window.
        /// </summary>
        public void OnProjectSettings()
        {
            PPCID ProjID = ComponentModelFacade.Singleton.GetActiveProject();
            if (!ProjID.IsEmpty())
            {
                _AppController.NotifiedBySolutionWindowSelectProject(ProjID);
                _AppController.NotifiedBySolutionWindowShowProperties();
            }
        }

        public void OnLicenseProject()
        {
            ObtainLicense();
        }

        public void OnManageUsers()
        {
            _AppController.ConfigureUserManagement();
        }

        public void OnManageUserRoles()
        {
            _AppController.ConfigureUserManagement();
        }
        #endregion Project menu

        #region Page menu
        public void OnSavePage()
        {
            if (_AppController.OnSaveActivePage())
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_CHANGED, false);
            }
        }

        public void OnSavePageAs()
        {
            _AppController.OnSavePageAs();
        }

        /// <summary>
        /// Adds a page made of an exported components file: a new page, then the file's
        /// components on it.
        /// </summary>
        public void OnAddExistingPage()
        {
            string sFileName = string.Empty;
            if (DialogResult.OK == _UIFacade.GetOpenFile(UIElementTitle.IMPORT_COMPONENTS_TITLE, FileFilter.IMPORT_COMPONENTS_FILTER, ref sFileName)
                && _AppController.OnNewPage(new PPCID()))
            {
                _AppController.ImportComponents(sFileName);
            }
        }

        public void OnExportSelectedComponents()
        {
            ExportComponents();
        }
        #endregion Page menu

        #region Print
        /// <summary>
        /// Prints the page shown in the designer, scaled into the margins.
        /// </summary>
        public void OnPrintPage(PrintPageEventArgs e)
        {
            System.Windows.FrameworkElement page = _MainUI.GetPageContainer();
            e.HasMorePages = false;
            if (page == null || page.ActualWidth < 1 || page.ActualHeight < 1)
            {
                return;
            }
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)page.ActualWidth, (int)page.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(page);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                using (Image image = Image.FromStream(ms))
                {
                    Rectangle bounds = e.MarginBounds;
                    double dScale = Math.Min((double)bounds.Width / image.Width, (double)bounds.Height / image.Height);
                    e.Graphics.DrawImage(image, bounds.Left, bounds.Top, (float)(image.Width * dScale), (float)(image.Height * dScale));
                }
            }
        }
        #endregion Print

        #region Images
        /// <summary>
        /// After the user agreed: the images of the active project's image folder that are larger
        /// than its largest page are scaled down to fit it, keeping their proportions.
        /// </summary>
        public void OnRescaleImages()
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            string sFolder = project != null && project.ProjectMediaManager != null ? project.ProjectMediaManager.ProjectImageFolder : null;
            if (string.IsNullOrEmpty(sFolder) || !Directory.Exists(sFolder) || _UIFacade.YesNoQuestion(UserMessages.QUESTION_MSG_ASK_FOR_RESCALE) != DialogResult.Yes)
            {
                return;
            }
            int nMaxWidth = (int)Math.Max(1, AllPages(project.Info.Pages).Select(p => p.HorizontalResolution).DefaultIfEmpty(1024u).Max());
            int nMaxHeight = (int)Math.Max(1, AllPages(project.Info.Pages).Select(p => p.VerticalResolution).DefaultIfEmpty(768u).Max());
            foreach (string sFile in Directory.GetFiles(sFolder))
            {
                try
                {
                    RescaleImage(sFile, nMaxWidth, nMaxHeight);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning("Image not rescaled: " + sFile + ": " + ex.Message);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<PageInfo> AllPages(System.Collections.Generic.List<PageInfo> pages)
        {
            return pages.SelectMany(p => new[] { p }.Concat(AllPages(p.SubPages)));
        }

        private static void RescaleImage(string sFile, int nMaxWidth, int nMaxHeight)
        {
            Bitmap scaled = null;
            System.Drawing.Imaging.ImageFormat format;
            using (Image image = Image.FromFile(sFile))
            {
                double dScale = Math.Min((double)nMaxWidth / image.Width, (double)nMaxHeight / image.Height);
                if (dScale >= 1)
                {
                    return;
                }
                format = image.RawFormat;
                scaled = new Bitmap(image, (int)(image.Width * dScale), (int)(image.Height * dScale));
            }
            using (scaled)
            {
                scaled.Save(sFile, format);
            }
        }
        #endregion Images
    }
}

using System.Collections;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// View model of a page: its size, its master page and the view models of the components on
    /// it, keyed by their IDs. The page's own properties are kept like a component's (AddProperty,
    /// GetValue/SetValue) and saved with the page.
    /// </summary>
    public class SydefenPageViewModel : SydefenComponentViewModel
    {
        #region Attributes
        private readonly Hashtable _ViewModels = new Hashtable();
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The drawing layers of the page (its page info's list, saved with the solution info).
        /// </summary>
        public LayerInfoList EditorLayer { get; set; } = new LayerInfoList();

        /// <summary>
        /// The view models of the page's components (PPCID to SydefenComponentViewModel).
        /// </summary>
        public Hashtable ViewModels
        {
            get { return _ViewModels; }
        }

        public int Width
        {
            get { return (int)GetValue("Width"); }
            set { SetValue("Width", value); OnPropertyChanged("Width"); }
        }

        public int Height
        {
            get { return (int)GetValue("Height"); }
            set { SetValue("Height", value); OnPropertyChanged("Height"); }
        }

        /// <summary>
        /// The master page shown below this page (GetPageID() is empty when there is none).
        /// </summary>
        public MasterPageSolutionInfo MasterPageID
        {
            get { return (MasterPageSolutionInfo)GetValue("MasterPageID"); }
            set { SetValue("MasterPageID", value); OnPropertyChanged("MasterPageID"); }
        }

        /// <summary>
        /// The page is a master page, shown below other pages.
        /// </summary>
        public bool IsMasterPage
        {
            get { return (bool)GetValue("IsMasterPage"); }
            set { SetValue("IsMasterPage", value); OnPropertyChanged("IsMasterPage"); }
        }

        /// <summary>
        /// The client keeps the page's view when another page is shown.
        /// </summary>
        public bool HoldInCache
        {
            get { return (bool)GetValue("HoldInCache"); }
            set { SetValue("HoldInCache", value); OnPropertyChanged("HoldInCache"); }
        }

        /// <summary>
        /// The page's background (the brush resource of its ID).
        /// </summary>
        public GraphicInfo BackgroundBrush
        {
            get { return (GraphicInfo)GetValue("BackgroundBrush"); }
            set { SetValue("BackgroundBrush", value); OnPropertyChanged("BackgroundBrush"); }
        }

        /// <summary>
        /// The page shows the background of its master page instead of its own.
        /// </summary>
        public bool TakeBackgroundFromMasterPage
        {
            get { return (bool)GetValue("TakeBackgroundFromMasterPage"); }
            set { SetValue("TakeBackgroundFromMasterPage", value); OnPropertyChanged("TakeBackgroundFromMasterPage"); }
        }
        #endregion Properties

        #region Life cycle
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Width", typeof(int), 0, 1024);
            AddProperty("Height", typeof(int), 0, 768);
            AddProperty("MasterPageID", typeof(MasterPageSolutionInfo), 0, new MasterPageSolutionInfo());
            AddProperty("IsMasterPage", typeof(bool), 0, false);
            AddProperty("HoldInCache", typeof(bool), 0, false);
            AddProperty("BackgroundBrush", typeof(GraphicInfo), 0, new GraphicInfo());
            AddProperty("TakeBackgroundFromMasterPage", typeof(bool), 0, false);
        }
        #endregion Life cycle
    }
}

/*
 * Keeps UI selection state in one shared instance that is created on first use: the selected
 * project and page, a master page ID and an exit flag.
 */
namespace Sydefen.Utils.WpfUtils
{
    public class ApplicationState : NotificationObject
    {
        /// <summary>
        /// Stays null until Singleton is first read; every read after that returns the same object.
        /// </summary>
        private static ApplicationState _AppState = null;
        public static ApplicationState Singleton
        {
            get
            {
                if(_AppState == null)
                {
                    _AppState = new ApplicationState();
                }

                return _AppState;
            }
        }

        public bool IsExiting { get; set; }

        public void Clear()
        {
            // Going through the setters means a page that was set gets a change notification,
            // while the project is reset silently.
            SelectedProject = default(Definitions.IDs.PPCID);
            SelectedPage = default(Definitions.IDs.PPCID);
        }

        Definitions.IDs.PPCID _SelectedProject = default(Definitions.IDs.PPCID);
        public Definitions.IDs.PPCID SelectedProject
        {
            get
            {
                return _SelectedProject;
            }
            set
            {
                _SelectedProject = value;
            }
        }

        public Definitions.IDs.PPCID MasterPageID
        {
            get;
            set;
        }

        Definitions.IDs.PPCID _SelectedPage = default(Definitions.IDs.PPCID);
        public Definitions.IDs.PPCID SelectedPage
        {
            get
            {
                return _SelectedPage;
            }
            set
            {
                // Only a value that compares unequal is stored and announced, so setting the same
                // page again raises no PropertyChanged.
                if(value != _SelectedPage)
                {
                    _SelectedPage = value;
                    RaisePropertyChanged(() => SelectedPage);
                }
            }
        }
    }
}

/*
 * Drives a combo box that lists the solution's non-master pages by name and switches the displayed
 * page. The page list is read from ComponentModelFacade during init and, in the editor, read again
 * whenever ApplicationState reports a new SelectedPage. That same event keeps the selection in
 * step with the application. Choosing an item, or a switch command from the model, only sends a
 * SwitchPageCommandPacket; _SelectedPage itself is updated only from ApplicationState's change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.SwitchPageComboBox;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Linq;
using Sydefen.Utils.WpfUtils;


namespace Sydefen.ComponentProvider.ViewModelVisible.SwitchPageComboBox
{
    public class SwitchPageComboBoxViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Holds a deferred LINQ query, not a list. Each enumeration reruns the Select and the sort
        /// and builds new PageInfoViewModel objects, so items from separate enumerations are
        /// different instances.
        /// </summary>
        private IEnumerable<PageInfoViewModel> _Pages;
        private PageInfoViewModel _SelectedPage;


        /// <summary>
        /// Static, so one dictionary is shared by every instance. Setting it through any instance
        /// replaces it for all of them, but only that instance raises the change.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;
        public Dictionary<string, string> LanguageDictionary
        {
            get
            {
                return _LanguageDictionary;
            }
            set
            {
                _LanguageDictionary = value;
                RaisePropertyChanged(() => LanguageDictionary);
            }
        }

        public IEnumerable<PageInfoViewModel> Pages
        {
            get { return _Pages; }
        }

        /// <summary>
        /// The setter sends a switch for a non-null value and raises the change, but never assigns
        /// _SelectedPage. A binding that reads the property back gets the old page until
        /// ApplicationState_PropertyChanged updates it. A null value only raises the notification.
        /// </summary>
        public PageInfoViewModel SelectedPage
        {
            get 
            {
                return _SelectedPage;
            }
            set
            {
                if (_SelectedPage != value)
                {
                    if (value != null)
                    {
                        SwitchPage(value);
                    }
                    RaisePropertyChanged(() => SelectedPage);
                }
            }
        }

        /// <summary>
        /// Subscribes to the ApplicationState singleton before Initialize reads its SelectedPage.
        /// Dispose removes the handler; otherwise the singleton's event would keep this instance
        /// reachable.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            TextFormat.FontAlignment = TextAlignment.Center;
            
            SetRightsActivationFlags();

            ApplicationState.Singleton.PropertyChanged += ApplicationState_PropertyChanged;

            Initialize();
        }

        public override void Dispose()
        {
            base.Dispose();
            ApplicationState.Singleton.PropertyChanged -= ApplicationState_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to SelectedPage changes, and only once the page list exists. It matches the
        /// selection by PageID against the list as it stood before any rebuild, giving null when
        /// the page is absent, for example a master page. In the editor the list is rebuilt
        /// afterwards.
        /// </summary>
        private void ApplicationState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedPage")
            {
                if (_Pages != null)
                {
                    Sydefen.Definitions.IDs.PPCID iPageId = ApplicationState.Singleton.SelectedPage;
                    _SelectedPage = _Pages.FirstOrDefault(x => x.PageID == ApplicationState.Singleton.SelectedPage);
                    RaisePropertyChanged(() => SelectedPage);

                    if (AppFunctions.IsEditor())
                    {
                        GetPageList();

                    }
                }
            }
        }

        /// <summary>
        /// Forces CornerRadius to 0, gathers pages from every project through FlattenHierarchy over
        /// SubPages, drops master pages and sorts by DisplayName. For example, pages "B" and "A"
        /// plus master page "M" give the list A, B. The selection is then matched by PageID, and
        /// both properties are announced.
        /// </summary>
        private void Initialize()
        {
            SetValue("CornerRadius", 0);
            var solutionInfo = new SwitchPageSolutionInfo();
            ComponentModelFacade.Singleton.FillSwitchPageSolutionInfo(solutionInfo);


            IEnumerable<SwitchPageInfo> pages = solutionInfo.Projects.SelectMany(x => x.Pages).SelectMany(x => x.FlattenHierarchy(y => y.SubPages));

            _Pages = pages.Where(x => x.IsMasterPage == false).Select(x =>
                                           new PageInfoViewModel
                                           {
                                               DisplayName = x.PageName, 
                                               PageID = x.PageID
                                           }
                                           ).OrderBy(x => x.DisplayName);


            RefreshVisiblePages();
            Sydefen.Definitions.IDs.PPCID iPageId = ApplicationState.Singleton.SelectedPage;
            _SelectedPage = _Pages.FirstOrDefault(x => x.PageID == ApplicationState.Singleton.SelectedPage);
            RaisePropertyChanged(() => Pages);
            RaisePropertyChanged(() => SelectedPage);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        /// <summary>
        /// Runs the same query as Initialize but resets neither the selection nor CornerRadius;
        /// only Pages is announced.
        /// </summary>
        private void GetPageList()
        {
            var solutionInfo = new SwitchPageSolutionInfo();
            ComponentModelFacade.Singleton.FillSwitchPageSolutionInfo(solutionInfo);

            IEnumerable<SwitchPageInfo> pages = solutionInfo.Projects.SelectMany(x => x.Pages).SelectMany(x => x.FlattenHierarchy(y => y.SubPages));
            
            _Pages = pages.Where(x => x.IsMasterPage == false).Select(x =>
                                          new PageInfoViewModel
                                          {
                                              DisplayName = x.PageName, 
                                              PageID = x.PageID
                                          }
                                          ).OrderBy(x => x.DisplayName);

            RefreshVisiblePages();
            RaisePropertyChanged(() => Pages);

        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)(EnumRightsActivationFlags.OnNormalClick | EnumRightsActivationFlags.OnRightClick);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool blnRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            return blnRet;
        }

        #region Command

        #region Command from ComponentModel

        /// <summary>
        /// Handles only SwitchPageBySpCommandPacket. By name, it needs an exact, case-sensitive
        /// DisplayName match. Next and previous walk the name-sorted list and take the neighbour of
        /// the page matching SelectedPage's PageID, without wrapping. With A, B, C and current B,
        /// Next gives C and Prev gives A; at C, Next does nothing. With no selection, reading
        /// PageID throws, and the catch only logs it.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            try
            {
                if (value is SwitchPageBySpCommandPacket pageByspPacket)
                {
                    switch (pageByspPacket.SwitchPageType)
                    {
                        case EnumSwitchPageType.SwitchPageByPageName:
                            var putByPageName = Pages.FirstOrDefault(p => p.DisplayName.Equals(pageByspPacket.PageName));
                            if (putByPageName != null)
                            {
                                SwitchPage(putByPageName);
                            }
                            break;
                        case EnumSwitchPageType.NextPage:
                            PageInfoViewModel pageNext = null;
                            bool bNextDone = false;
                            foreach (var page in Pages.OrderBy(p => p.DisplayName))
                            {
                                if (bNextDone)
                                {
                                    pageNext = page;
                                    break;
                                }
                                if (page.PageID == this.SelectedPage.PageID)
                                {
                                    bNextDone = true;
                                }
                            }
                            if (pageNext != null)
                            {
                                SwitchPage(pageNext);
                            }
                            break;
                        case EnumSwitchPageType.PrevPage:
                            PageInfoViewModel pagePrev = null;
                            bool bPrevDone = false;
                            foreach (var page in Pages.OrderByDescending(p => p.DisplayName))
                            {
                                if (bPrevDone)
                                {
                                    pagePrev = page;
                                    break;
                                }
                                if (page.PageID == this.SelectedPage.PageID)
                                {
                                    bPrevDone = true;
                                }
                            }
                            if (pagePrev != null)
                            {
                                SwitchPage(pagePrev);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        #endregion


        #endregion

        #region Controller - Model

        /// <summary>
        /// Logs the jump with the page name, then sends this component's ID and the target PageID
        /// to the model. It is used by both the SelectedPage setter and model commands. Any
        /// exception, including one from a null page, is traced and not rethrown.
        /// </summary>
        public void SwitchPage(PageInfoViewModel page)
        {
            try
            {
                LogUserAction("Jump", page.DisplayName.ToString());
                LayerCommunicationFacade.Singleton.SendCommandToModel(
                        new SwitchPageCommandPacket { ID = ID, PageID = page.PageID });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("SwitchPageComboBoxViewModel: Failed to switch page: {0}", ex.Message));
            }
        }


        #endregion

        public void RefreshVisiblePages()
        {
        }
    }
}

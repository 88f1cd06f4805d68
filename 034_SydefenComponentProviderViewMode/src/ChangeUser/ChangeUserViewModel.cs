/*
 * Shows the logged-in user's name and group, and lets the user log in again through a button, a
 * double click or a ChangeUserTCDP packet carrying credentials. Each path logs in, refreshes the
 * displayed info, fires the facade's user-changed event and switches to the page the login
 * returns. UpdateUserInfo also sends the current user and group back to the component model.
 * Language and user-change subscriptions are made in InitStaticProperties and removed in Dispose.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.ChangeUser
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Info;

    using System.Windows.Controls.Primitives;
    using Sydefen.Layer.Communication.Facade;

    using Sydefen.ComponentModel.Facade;
    using Sydefen.Components.Resources;
    using Sydefen.Definitions.IDs;
    using Sydefen.Layer.Communication.Definitions;

    public class ChangeUserViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Each handler is removed before it is added, so repeated calls leave a single
        /// subscription per event.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this.LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("CHANGEUSERCONTROL");
            Sydefen.Components.Resources.TranslatorDictionary.OnLanguageChanged -= new Components.Resources.TranslatorDictionary.LanguageChangedDelegate(this.ConsumptionViewModel_LanguageChanged);
            Sydefen.Components.Resources.TranslatorDictionary.OnLanguageChanged += new Components.Resources.TranslatorDictionary.LanguageChangedDelegate(this.ConsumptionViewModel_LanguageChanged);

            ComponentModelFacade.Singleton.OnUserChanged -= cmf_onUserChanged;
            ComponentModelFacade.Singleton.OnUserChanged += cmf_onUserChanged;
        }

        void cmf_onUserChanged()
        {
            UpdateUserInfo();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            this.UpdateUserInfo();
        }

        /// <summary>
        /// Runs on load, after rights are applied and on every user-changed event, and each run
        /// sends a new ChangeUserTCDP to the model.
        /// </summary>
        void UpdateUserInfo()
        {
            UserInfo info = this.GetLoggedInUserInfo();
            this.CurrentUserName = info.Name;
            this.CurrentUserGroup = info.GroupName;

            this.SendUserInfoToComponent(info.Name, info.GroupName);
        }
        private void SendUserInfoToComponent(string User, string Group)
        {
            ChangeUserTCDP changeUserTCDP = new ChangeUserTCDP(base.ID) { User = User, Group = Group };

            this.SendDataToModel(changeUserTCDP);
        }
        /// <summary>
        /// Does nothing in the editor. Switching the page is the last step, and SwitchPage skips an
        /// empty PageID; errors go only to the debug trace.
        /// </summary>
        public void btnLogin_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (AppFunctions.IsEditor()) return;

                PPCID PageID = this.UserLogin();

                ComponentModelFacade.Singleton.FireUserChangedEvent();

                this.LogUserAction("ChangeUser", this.CurrentUserName?.ToString());

                this.SwitchPage(PageID);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public override void ApplyUserRights()
        {
            base.ApplyUserRights();

            this.UpdateUserInfo();
        }
            
        /// <summary>
        /// Credentials are split at '@': "user@domain" gives User "user" and Domain "domain"; a
        /// string without '@' is the user alone, and Domain stays empty. A third part, as in
        /// "a@b@c", is dropped. Split always returns at least one element, and a null Credentials
        /// throws and is logged.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            string User = string.Empty;
            string Domain = string.Empty;

            try
            {
                ChangeUserTCDP tc = value as ChangeUserTCDP;

                if( tc != null)
                    {
                         string[] CurrentUserToken = tc.Credentials.Split('@');

                         if (CurrentUserToken.Length >= 1)
                             User = CurrentUserToken[0];

                         if (CurrentUserToken.Length > 1)
                              Domain = CurrentUserToken[1];

                         PPCID PageID = this.ChangeUser(User, Domain);  

                         this.UpdateUserInfo();
                        
                         this.LogUserAction("ChangeUserbyNet", this.CurrentUserName.ToString());

                        ComponentModelFacade.Singleton.FireUserChangedEvent();
                         
                         this.SwitchPage(PageID);
                    }

                    
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends a SwitchPageCommandPacket only for a non-empty PageID, so a login that returns an
        /// empty ID keeps the current page.
        /// </summary>
        public void SwitchPage(PPCID PageID)
        {
            try
            {
                if (!PageID.IsEmpty())
                {
                    SwitchPageCommandPacket cmd = new SwitchPageCommandPacket();
                    cmd.ID = this.ID;
                    cmd.PageID = PageID;

                    LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Clears the dictionary, then reloads it from XML, so bindings see two changes. The
        /// backing field is static, so every instance shares the reloaded dictionary.
        /// </summary>
        private void ConsumptionViewModel_LanguageChanged(string CurrentCultureCode)
        {
            this.LanguageDictionary = null;
            this.LanguageDictionary = Sydefen.Components.Resources.TranslatorDictionary.GetTranslationDictionaryFromXML("CHANGEUSERCONTROL");
        }

        public override void Dispose()
        {
            base.Dispose();

            Components.Resources.TranslatorDictionary.OnLanguageChanged -= this.ConsumptionViewModel_LanguageChanged;

            ComponentModelFacade.Singleton.OnUserChanged -= cmf_onUserChanged;
        }

        #region Properties

        /// <summary>
        /// The backing field is static: every instance reads the same dictionary, but only the
        /// instance that assigns it raises PropertyChanged.
        /// </summary>
        public Dictionary<string, string> LanguageDictionary
        {
            get => _LanguageDictionary;
            set
            {
                _LanguageDictionary = value;
                this.OnPropertyChanged("LanguageDictionary");
            }
        }
        #endregion Properties

        private static Dictionary<string, string> _LanguageDictionary;
        private string _CurrentUserName;
        public string CurrentUserName
        {
            get => _CurrentUserName;
            private set
            {
                _CurrentUserName = value;
                this.OnPropertyChanged("CurrentUserName");
            }
        }

        private string _CurrentUserGroup;
        public string CurrentUserGroup
        {
            get => _CurrentUserGroup;
            private set
            {
                _CurrentUserGroup = value;
                this.OnPropertyChanged("CurrentUserGroup");
            }
        }


       /// <summary>
       /// Same login flow as btnLogin_Click, except that the info is refreshed before the event
       /// fires and there is no try/catch, so an exception from UserLogin or UpdateUserInfo reaches
       /// the caller.
       /// </summary>
       public void ChangeUserControl_MouseDoubleClick(System.Object sender, MouseButtonEventArgs e)
       {
            if (AppFunctions.IsEditor()) return;

            PPCID PageID = this.UserLogin();
           
            this.UpdateUserInfo();

            ComponentModelFacade.Singleton.FireUserChangedEvent();
           
            this.SwitchPage(PageID);
          
       }
         
    }

}

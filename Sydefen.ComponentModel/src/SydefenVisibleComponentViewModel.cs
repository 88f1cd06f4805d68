using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.UserActionLogging;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;
using Sydefen.Editors.FontEditor;
using Sydefen.Layer.Communication.Facade;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// Base of the view models of the components that have a control on the pages. It keeps the
    /// properties every control has (position, size, look, rights), tells bound views of each
    /// change, takes the data and commands its component sends to the view
    /// (DataReceivedFromComponentModel, CommandReceivedFromComponentModel) and sends the user's
    /// input to the component through the layer facade (SendCommandToModel, SendDataToModel).
    /// The component model drives its life cycle: InitStaticProperties, AfterLoad, TurnOn,
    /// AfterAllComponentsAreTurnedOn, ..., TurnOff, Dispose.
    /// </summary>
    public class SydefenVisibleComponentViewModel : SydefenComponentViewModel
    {
        #region Nested types
        /// <summary>
        /// Flags of AddProperty: how the editor groups a property.
        /// </summary>
        public static class SydefenProperty
        {
            public const ushort cNone = 0;

            public static class PropertyCategorization
            {
                /// <summary>
                /// Look and behaviour.
                /// </summary>
                public const ushort LuK = 0x0001;

                public const ushort Advanced = 0x0002;
            }

            /// <summary>
            /// The user actions the rights check of a view applies to (Rights.ActivationFlags).
            /// </summary>
            public enum ActivationFlagType : byte
            {
                MouseDown = 0x01,
                MouseUp = 0x02
            }
        }

        /// <summary>
        /// Flags of AddProperty for properties of every instance alike.
        /// </summary>
        public static class SydefenStaticPropertyFlags
        {
            public const ushort None = 0;
        }

        /// <summary>
        /// Flags of AddProperty.
        /// </summary>
        public static class PropertyAttribute
        {
            public const ushort None = 0;
        }

        /// <summary>
        /// Flags of AddProperty: who sees the property.
        /// </summary>
        public enum PropertyFlag : ushort
        {
            Normal = 0,
            /// <summary>
            /// Not shown in the editor.
            /// </summary>
            Invisible = 0x0004,
            /// <summary>
            /// Kept and saved for the view model's own use only.
            /// </summary>
            InternalOnly = 0x0008
        }

        /// <summary>
        /// Flags of AddProperty: whether the editor shows the property.
        /// </summary>
        public enum StaticPropertiesState : ushort
        {
            SHOW = 0,
            NO_SHOW = PropertyFlag.Invisible
        }

        /// <summary>
        /// Flags of AddProperty.
        /// </summary>
        public enum SydefenAttributes : ushort
        {
            None = 0,
            /// <summary>
            /// Changes of the property are not kept in the solution's change history.
            /// </summary>
            SkipVersionHistory = 0x0010
        }

        /// <summary>
        /// The user actions the rights check of a view applies to (Rights.ActivationFlags).
        /// </summary>
        [Flags]
        public enum EnumRightsActivationFlags : byte
        {
            OnNormalClick = 0x01,
            OnRightClick = 0x02,
            NoInvalidationOnLowerRight = 0x04,
            CheckRightsForClient = 0x08
        }

        /// <summary>
        /// Rights.ActivationFlags of the views whose settings a user may change (the consumption monitor).
        /// </summary>
        [Flags]
        public enum ActivationFlags : byte
        {
            Controllable = 0x01,
            Administrable = 0x02
        }

        /// <summary>
        /// The checks of a view's rights (Rights.ActivationFlags).
        /// </summary>
        public static class SydefenActivationFlags
        {
            public const byte VisibilityFlag = 0x01;
            public const byte ActivationFlag = 0x02;
            public const byte AuthorizationKeyFlag = 0x04;
        }

        /// <summary>
        /// Rights.ActivationFlags of the views shown in the cockpit.
        /// </summary>
        public enum CkModuleRightsFlags : byte
        {
            ShowInCockpit = 0x01
        }

        /// <summary>
        /// Rights.ActivationFlags of the editors shown in views.
        /// </summary>
        [Flags]
        public enum RightsActivationFlags : byte
        {
            Editor = 0x01,
            Lock = 0x02
        }

        /// <summary>
        /// Rights.ActivationFlags: the kinds of work the view's rights apply to (the calendar
        /// editor's names).
        /// </summary>
        [Flags]
        public enum RightsActivationStates : byte
        {
            Operation = 0x01,
            ProjectSettings = 0x02,
            DesignerSettings = 0x04
        }

        /// <summary>
        /// Rights.ActivationFlags of the views that configure the client.
        /// </summary>
        [Flags]
        public enum UserConfigAppSelectionFunction : byte
        {
            Client = 0x01,
            ClientAdvanced = 0x02
        }

        /// <summary>
        /// Names of the user actions the views record (LogUserAction).
        /// </summary>
        public static class UserActionDescriptions
        {
            public const string ClickOn = "ClickOn";
            public const string ClickOff = "ClickOff";
            public const string ClickAuto = "ClickAuto";
        }

        /// <summary>
        /// The trace of the view models (log.Info), written to SimpleTrace.
        /// </summary>
        public sealed class ViewModelLog
        {
            public void Info(string message)
            {
                SimpleTrace.Info(message);
            }
        }
        #endregion Nested types

        #region Constants
        /// <summary>
        /// Value of SydefenDataPacket.Visible that hides the view.
        /// </summary>
        private const byte PACKET_INVISIBLE = 0;
        #endregion Constants

        #region Attributes
        /// <summary>
        /// Where a view model traces what it does.
        /// </summary>
        protected static readonly ViewModelLog log = new ViewModelLog();

        private bool _VisibleBySp = true;
        private bool _VisibleByRights = true;
        /// <summary>
        /// A Visibility, kept as object: a field of a WPF type would keep the class from loading
        /// where WPF is missing (server runtime under Mono).
        /// </summary>
        private object _IsLockedBySp;
        private bool _SimulationOn;
        private string _TextColor = string.Empty;
        #endregion Attributes

        #region Properties of every view
        /// <summary>
        /// The visibility set in the editor (the saved property "Visible"): whether the view is
        /// shown when the project runs.
        /// </summary>
        public bool VisibleDefaultValue
        {
            get { return (bool)GetValue("Visible"); }
            set { SetValue("Visible", value); _Visible = null; OnPropertyChanged("VisibleDefaultValue"); OnPropertyChanged("Visible"); OnPropertyChanged("Visibility"); }
        }

        /// <summary>
        /// The view's own visibility: as VisibleDefaultValue says, except in the editor, where
        /// every view is shown until the page designer sets it (the simulation shows the runtime's
        /// visibility). Kept as object for the reason given at _IsLockedBySp.
        /// </summary>
        public Visibility Visible
        {
            get { return _Visible != null ? (Visibility)_Visible : VisibleDefaultValue || AppFunctions.IsEditor() ? Visibility.Visible : Visibility.Hidden; }
            set { _Visible = value; OnPropertyChanged("Visible"); OnPropertyChanged("Visibility"); }
        }
        private object _Visible;

        /// <summary>
        /// What the view shows: its own visibility, collapsed when the component's Visible shared
        /// property or the user's visible rights forbid it.
        /// </summary>
        public Visibility Visibility
        {
            get { return !_VisibleBySp || !_VisibleByRights ? Visibility.Collapsed : Visible; }
        }

        /// <summary>
        /// Opacity of the view, 0 to 1.
        /// </summary>
        public double Opacity
        {
            get { return (double)GetValue("Opacity"); }
            set { SetValue("Opacity", value); OnPropertyChanged("Opacity"); }
        }

        public string ToolTip
        {
            get { return (string)GetValue("ToolTip"); }
            set { SetValue("ToolTip", value); OnPropertyChanged("ToolTip"); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue("CornerRadius"); }
            set { SetValue("CornerRadius", value); OnPropertyChanged("CornerRadius"); }
        }

        public GraphicInfo BackgroundBrush
        {
            get { return (GraphicInfo)GetValue("BackgroundBrush"); }
            set { SetValue("BackgroundBrush", value); OnPropertyChanged("BackgroundBrush"); }
        }

        public GraphicInfo BorderBrush
        {
            get { return (GraphicInfo)GetValue("BorderBrush"); }
            set { SetValue("BorderBrush", value); OnPropertyChanged("BorderBrush"); }
        }

        public int BorderThicknessSurrogateValue
        {
            get { return (int)GetValue("BorderThicknessSurrogateValue"); }
            set { SetValue("BorderThicknessSurrogateValue", value); OnPropertyChanged("BorderThicknessSurrogateValue"); }
        }

        public double RotationAngle
        {
            get { return (double)GetValue("RotationAngle"); }
            set { SetValue("RotationAngle", value); OnPropertyChanged("RotationAngle"); }
        }

        public SydefenTextFormatData TextFormat
        {
            get { return (SydefenTextFormatData)GetValue("TextFormat"); }
            set { SetValue("TextFormat", value); OnPropertyChanged("TextFormat"); }
        }

        /// <summary>
        /// Who may see and use the view.
        /// </summary>
        public RightsConfiguration Rights
        {
            get { return (RightsConfiguration)GetValue("Rights"); }
            set { SetValue("Rights", value); OnPropertyChanged("Rights"); }
        }

        private System.Windows.Input.ICommand _SendMouseOverCommand;

        /// <summary>
        /// The view tells its component that the mouse entered (true) or left (false) it; the
        /// component sends that on its mouse-over shared property (MouseOverTCDP).
        /// </summary>
        public System.Windows.Input.ICommand SendMouseOverCommand
        {
            get
            {
                if (_SendMouseOverCommand == null)
                {
                    _SendMouseOverCommand = new Sydefen.Utils.WpfUtils.RelayCommand(SendMouseOver);
                }
                return _SendMouseOverCommand;
            }
        }

        private void SendMouseOver(object parameter)
        {
            MouseOverTCDP packet = new MouseOverTCDP(ID);
            packet.MouseOver = Convert.ToBoolean(parameter);
            SendDataToModel(packet);
        }

        /// <summary>
        /// Shows the lock sign over the view while the component's LockedBySp shared property
        /// locks it.
        /// </summary>
        public Visibility IsLockedBySp
        {
            get { return _IsLockedBySp != null ? (Visibility)_IsLockedBySp : Visibility.Collapsed; }
            set { _IsLockedBySp = value; OnPropertyChanged("IsLockedBySp"); }
        }

        /// <summary>
        /// Name of the client screen the view runs on.
        /// </summary>
        public string Uid
        {
            get { return Startpage.GetClientScreenNameForMain(); }
        }

        /// <summary>
        /// true between SimulationOn and SimulationOff (the editor runs the components).
        /// </summary>
        public bool IsSimulationOn
        {
            get { return _SimulationOn; }
        }
        #endregion Properties of every view

        #region Properties
        /// <summary>
        /// Registers the properties every view has; subclasses call the base first.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("X", typeof(int), 0, 0);
            AddProperty("Y", typeof(int), 0, 0);
            AddProperty("Z", typeof(int), 0, 0);
            AddProperty("Width", typeof(int), 0, 100);
            AddProperty("Height", typeof(int), 0, 50);
            AddProperty("Visible", typeof(bool), 0, true);
            AddProperty("Opacity", typeof(double), 0, 1.0);
            AddProperty("ToolTip", typeof(string), 0, string.Empty);
            AddProperty("CornerRadius", typeof(int), 0, 0);
            // No brush until the view model or the user sets one: nothing is painted.
            AddProperty("BackgroundBrush", typeof(GraphicInfo), 0, null);
            AddProperty("BorderBrush", typeof(GraphicInfo), 0, null);
            AddProperty("BorderThicknessSurrogateValue", typeof(int), 0, 0);
            AddProperty("RotationAngle", typeof(double), 0, 0.0);
            AddProperty("TextFormat", typeof(SydefenTextFormatData), 0, new SydefenTextFormatData());
            AddProperty("Rights", typeof(RightsConfiguration), 0, new RightsConfiguration());

            InitCommands();
        }

        /// <summary>
        /// Creates the commands the view binds to; called at the end of InitStaticProperties.
        /// </summary>
        public virtual void InitCommands()
        {
        }

        /// <summary>
        /// Sets a property of every view (editor, loaded solution): the value is kept and bound
        /// views are told. Returns false for the names of the subclasses, which handle them after
        /// the base.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            switch (sInternalPropertyName)
            {
                case "X":
                case "Y":
                case "Z":
                case "Width":
                case "Height":
                case "CornerRadius":
                case "BorderThicknessSurrogateValue":
                case "Opacity":
                case "RotationAngle":
                case "ToolTip":
                case "BackgroundBrush":
                case "BorderBrush":
                case "TextFormat":
                case "Rights":
                    try
                    {
                        SetValue(sInternalPropertyName, ConvertTo(sInternalPropertyName, Value));
                        OnPropertyChanged(sInternalPropertyName);
                        bRet = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = ex.Message;
                        bRet = false;
                    }
                    break;
                case "Visible":
                    try
                    {
                        VisibleDefaultValue = Convert.ToBoolean(Value);
                        bRet = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = ex.Message;
                        bRet = false;
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Numbers arrive as any numeric type (editor, files); the registered type is kept.
        /// </summary>
        private object ConvertTo(string sInternalPropertyName, object Value)
        {
            object current = GetValue(sInternalPropertyName);
            if (Value is IConvertible && current is IConvertible && !(current is string) && Value.GetType() != current.GetType())
            {
                return Convert.ChangeType(Value, current.GetType());
            }
            return Value;
        }
        #endregion Properties

        #region Solution
        /// <summary>
        /// Folder of the loaded solution (where views keep their files); empty while none is loaded.
        /// </summary>
        public string GetSolutionPath()
        {
            return ComponentModelFacade.Singleton.SolutionPath;
        }
        #endregion Solution

        #region Life cycle
        /// <summary>
        /// The components run (server, editor simulation, client connected).
        /// </summary>
        public virtual void TurnOn()
        {
            ApplyUserRights();
        }

        /// <summary>
        /// Called once every view model is turned on.
        /// </summary>
        public virtual void AfterAllComponentsAreTurnedOn()
        {
        }

        public virtual void TurnOff()
        {
        }

        /// <summary>
        /// The editor starts running the components.
        /// </summary>
        public virtual void SimulationOn()
        {
            _SimulationOn = true;
        }

        /// <summary>
        /// The editor stops running the components.
        /// </summary>
        public virtual void SimulationOff()
        {
            _SimulationOn = false;
        }

        /// <summary>
        /// Called after the solution was saved.
        /// </summary>
        public virtual void AfterSaving()
        {
        }

        /// <summary>
        /// The logged-in user changed: the view is shown only if the user may see it.
        /// </summary>
        public virtual void ApplyUserRights()
        {
            RightsConfiguration rc = Rights;
            _VisibleByRights = rc == null || ComponentModelFacade.Singleton.UserManager.VisibleAuthorization(rc);
            OnPropertyChanged("Visibility");
        }

        /// <summary>
        /// A page is about to be shown. Returns whether the user may see it (asking for a login
        /// when WithLogin is set and the user may not).
        /// </summary>
        public virtual bool PageSwitchOccurs(PPCID ppcid, bool WithLogin = true, PPCID ID = default(PPCID), bool RespectVisibleRight = false)
        {
            if (RespectVisibleRight && Rights != null && !ComponentModelFacade.Singleton.UserManager.VisibleAuthorization(Rights))
            {
                return false;
            }
            return ComponentModelFacade.Singleton.HasUserPageRights(ppcid, WithLogin);
        }
        #endregion Life cycle

        #region From the component
        /// <summary>
        /// Data the component sent to its views. The base takes the view state the component
        /// base sends (visibility, opacity); subclasses call it first and handle their packets.
        /// </summary>
        public virtual void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            if (value == null)
            {
                return;
            }
            if (value is SydefenDataPacket.OpacityDataPacket)
            {
                Opacity = ((SydefenDataPacket.OpacityDataPacket)value).OpacityValue / 255.0;
            }
            else if (value.GetType() == typeof(SydefenDataPacket))
            {
                SetVisibility(value.Visible);
            }
        }

        /// <summary>
        /// A command the component sent to its views.
        /// </summary>
        public virtual void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
        }

        /// <summary>
        /// Applies the visibility the component sends in its packets (its Visible shared
        /// property): 0 hides the view.
        /// </summary>
        public void SetVisibility(byte visible)
        {
            bool bVisible = visible != PACKET_INVISIBLE;
            if (bVisible != _VisibleBySp)
            {
                _VisibleBySp = bVisible;
                OnPropertyChanged("Visibility");
            }
        }
        #endregion From the component

        #region To the component
        /// <summary>
        /// Sends the user's input to the component; the packet names it by its ID.
        /// </summary>
        public void SendCommandToModel(SydefenCommandPacket packet)
        {
            if (packet == null)
            {
                return;
            }
            if (packet.ID.IsEmpty())
            {
                packet.ID = ID;
            }
            LayerCommunicationFacade.Singleton.SendCommandToModel(packet);
        }

        public void SendDataToModel(SydefenDataPacket packet)
        {
            if (packet == null)
            {
                return;
            }
            if (packet.ID.IsEmpty())
            {
                packet.ID = ID;
            }
            LayerCommunicationFacade.Singleton.SendDataToModel(packet);
        }

        /// <summary>
        /// Records what the user did with the view (who, where, what) on the server.
        /// </summary>
        public void LogUserAction(string sAction, string sParameter)
        {
            try
            {
                UserActionRecord record = new UserActionRecord(ID);
                record.TimeStamp = DateTime.Now;
                record.MachineName = Environment.MachineName;
                UserInfo user = GetLoggedInUserInfo();
                record.UserName = user != null && user.Name != null ? user.Name : string.Empty;
                PageInfo page = ComponentModelFacade.Singleton.GetPageInfo(ID.ToPageID());
                record.PageName = page != null ? page.Name : string.Empty;
                record.ComponentType = GetType().Name;
                record.ComponentVisibleName = Name;
                record.ComponentName = Name;
                record.Action = sAction;
                record.Parameter = sParameter;
                LayerCommunicationFacade.Singleton.SendDataToModel(record);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion To the component

        #region Property changes
        /// <summary>
        /// Tells bound views that a property changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Tells bound views that the property the expression names changed.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            MemberExpression member = property.Body as MemberExpression;
            if (member != null)
            {
                OnPropertyChanged(member.Member.Name);
            }
        }

        /// <summary>
        /// Colour of the view's text as the component sends it (its TextColor shared property),
        /// e.g. "#FFFF0000"; empty for the view's own colour.
        /// </summary>
        public string TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value ?? string.Empty; OnPropertyChanged("TextColor"); }
        }

        public void SetTextColorFromString(string sColorCode)
        {
            TextColor = sColorCode;
        }

        /// <summary>
        /// An image file dropped on the view in the editor becomes the view's background brush.
        /// </summary>
        public void DropBackgroundImage(string strFile)
        {
            var image = new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.GetFullPath(strFile)));
            string strError = string.Empty;
            TriggerValue("BackgroundBrush", new GraphicInfo(0, new System.Windows.Media.ImageBrush(image)), ref strError);
        }
        #endregion Property changes

        #region Editing
        /// <summary>
        /// Marks the page of the view modified (a view changed its stored values in the editor).
        /// </summary>
        public void SetModified(bool bModified)
        {
            ComponentModelFacade.Singleton.SetPageModified(ID.ToPageID(), bModified);
        }

        /// <summary>
        /// The ID of the loaded solution (the key of settings a view keeps per solution).
        /// </summary>
        public Guid GetSolutionID()
        {
            return ComponentModelFacade.Singleton.GetSolutionID().ID;
        }
        #endregion Editing

        #region Rights
        /// <summary>
        /// true if the logged-in user may see the view.
        /// </summary>
        public bool VisibleAuthorization(RightsConfiguration rc)
        {
            return rc == null || ComponentModelFacade.Singleton.UserManager.VisibleAuthorization(rc);
        }

        /// <summary>
        /// true if the logged-in user may use the view (no login is asked for).
        /// </summary>
        public bool HasUsableRight(RightsConfiguration rc)
        {
            return rc == null || ComponentModelFacade.Singleton.UserManager.UsableAuthorization(rc);
        }

        public bool UsableAuthorization(RightsConfiguration rc)
        {
            return HasUsableRight(rc);
        }

        public bool ModifiableAuthorization(RightsConfiguration rc)
        {
            return HasModifyableRight(rc);
        }

        /// <summary>
        /// true if the logged-in user may change the view's values (no login is asked for).
        /// </summary>
        public bool HasModifyableRight(RightsConfiguration rc)
        {
            return rc == null || ComponentModelFacade.Singleton.UserManager.ModifiableAuthorization(rc);
        }

        /// <summary>
        /// true if the logged-in user may use the view; if not, the user is asked to log in and
        /// the rights of the new user decide.
        /// </summary>
        public bool UsableAuthorizationWithLogin(RightsConfiguration rc)
        {
            return rc == null || ComponentModelFacade.Singleton.UsableAuthorizationWithLogin(rc, ID.ToPageID());
        }

        /// <summary>
        /// true if the logged-in user may change the view's values; if not, the user is asked to
        /// log in and the rights of the new user decide.
        /// </summary>
        public bool ModifiableAuthorizationWithLogin(RightsConfiguration rc)
        {
            return rc == null || ComponentModelFacade.Singleton.ModifiableAuthorizationWithLogin(rc, ID.ToPageID());
        }

        /// <summary>
        /// true if the project has no user management switched on (everybody may do everything).
        /// </summary>
        public bool HasFullAccess()
        {
            return ComponentModelFacade.Singleton.UserManager.FullAccess;
        }

        /// <summary>
        /// The names of the solution's users.
        /// </summary>
        public List<string> GetUsersAsStringList()
        {
            UserManagerInfo umi = new UserManagerInfo();
            ComponentModelFacade.Singleton.UserManager.GetUserManagerInfo(umi);
            return umi.Users.Select(u => u.Name).ToList();
        }

        public UserInfo GetLoggedInUserInfo()
        {
            return ComponentModelFacade.Singleton.UserManager.GetLoggedInUserInfo();
        }

        /// <summary>
        /// Asks the user to log in; returns the page the new user starts with (empty if the page
        /// of the view may stay).
        /// </summary>
        public PPCID UserLogin()
        {
            bool bUserChanged = false;
            PPCID page = ComponentModelFacade.Singleton.UserManager.UserLogin(ID.ToPageID(), ref bUserChanged);
            if (bUserChanged)
            {
                OnUserChanged?.Invoke();
            }
            return page;
        }

        /// <summary>
        /// Logs in the user with this name and password; returns the page the new user starts
        /// with (empty if the page of the view may stay).
        /// </summary>
        public PPCID ChangeUser(string sUser, string sPassword)
        {
            bool bUserChanged = false;
            PPCID page = ComponentModelFacade.Singleton.UserManager.ChangeUser(ID.ToPageID(), sUser, sPassword, ref bUserChanged);
            if (bUserChanged)
            {
                OnUserChanged?.Invoke();
            }
            return page;
        }

        /// <summary>
        /// Raised when a login through this view changed the logged-in user.
        /// </summary>
        public event ComponentModelFacade.UserChangedDelegate OnUserChanged;
        #endregion Rights
    }
}

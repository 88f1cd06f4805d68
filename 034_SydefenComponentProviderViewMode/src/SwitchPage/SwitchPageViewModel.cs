/*
 * Drives a page-switching button. Its designer-editable settings live in a named property store
 * registered in InitStaticProperties, and it turns a state from the component model into a
 * background and a caption. A state arrives as a SwitchPageTCDP in DataReceivedFromComponentModel,
 * or is reapplied by SetState and MouseLeave. SetState(ButtonState) picks the On, Off or Undefined
 * background and text, records the state in _ButtonVisibleState, and then lets SetCurrentPageState
 * overlay the current-page look. Clicks and incoming SwitchPageCommandPackets both end in
 * SwitchPage, which sends a SwitchPageCommandPacket to the model for a named page or for a
 * backward or forward step. Property edits come in through TriggerValue, which lets the base class
 * try first and then hands each unhandled name to its own Trigger method.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Editors.ColorEditor;
using Sydefen.Editors.FontEditor;
using Sydefen.Editors.MultiColorsEditor;
using Sydefen.Layer.Communication.Facade;
using Sydefen.DataPackets;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions.Graphic;
using Sydefen.Editors.ShapeEditor;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Extensions;
using Sydefen.Utils;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ViewModelVisible.SwitchPage
{
    /// <summary>
    /// Most properties here are thin wrappers over GetValue and SetValue with string keys. Those
    /// keys must match the names passed to AddProperty in InitStaticProperties, and the casts in
    /// the getters assume the stored value has the registered type.
    /// </summary>
    public class SwitchPageViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Static, so one dictionary is shared by every SwitchPageViewModel. Setting it through one
        /// instance raises the LanguageDictionary change notification only on that instance.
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
                OnPropertyChanged("LanguageDictionary");
            }
        }

        /// <summary>
        /// The setter calls OnPropertyChanged itself after SetValue; the other store-backed setters
        /// in this class do not.
        /// </summary>
        public bool IsAnimated 
        {
            get
            {
                return (bool)GetValue("IsAnimated");
            }
            set
            {
                SetValue("IsAnimated", value);
                OnPropertyChanged("IsAnimated");
            }
        }

        /// <summary>
        /// Null means no override, and the getter then falls through to TextFormat. TriggerValue
        /// sets this when TextFormat is edited, and SetCurrentPageState switches it between
        /// TextFormat and CurrentPageTextFormat.
        /// </summary>
        private SydefenTextFormatData _CurrentTextFormatData = null;

        public SydefenTextFormatData CurrentTextFormatData
        {
            get
            {
                if (_CurrentTextFormatData == null)
                {
                    return TextFormat;
                }
                return _CurrentTextFormatData;
            }
            set
            {
                _CurrentTextFormatData = value;
                OnPropertyChanged("CurrentTextFormatData");
            }
        }

        /// <summary>
        /// True only when the current-page look is enabled and IsMasterPageComponent is set.
        /// SetCurrentPageState does not read this property; it checks IsCurrentPage instead.
        /// </summary>
        public bool CurrentPageActive
        {
            get
            {
                return ShowCurrentPageState && IsMasterPageComponent;
            }
        }

        /// <summary>
        /// Enables the current-page overlay in SetCurrentPageState and is registered with a default
        /// of false.
        /// </summary>
        public bool ShowCurrentPageState
        {
            get
            {
                return (bool)GetValue("ShowCurrentPageState");
            }
            set
            {
                SetValue("ShowCurrentPageState", value);
            }
        }

        public GraphicInfo CurrentPageBackground
        {
            get
            {
                return (GraphicInfo)GetValue("CurrentPageBackground");
            }
            set
            {
                SetValue("CurrentPageBackground", value);
            }
        }

        public string CurrentPageText
        {
            get
            {
                return (string)GetValue("CurrentPageText");
            }
            set
            {
                SetValue("CurrentPageText", value);                
            }
        }

        public SydefenTextFormatData CurrentPageTextFormat
{
            get
            {
                return (SydefenTextFormatData)GetValue("CurrentPageTextFormat");
            }
            set
            {
                SetValue("CurrentPageTextFormat", value);
            }
        }

        /// <summary>
        /// Chooses what SwitchPage sends: the page held in PageName, or a backward or forward step.
        /// It is registered with PageName as the default.
        /// </summary>
        public EnumSwitchPageType SwitchPageType
        {
            get
            {
                 return (EnumSwitchPageType)GetValue("SwitchPageType");
            }
            set
            {
                 SetValue("SwitchPageType", value);
            }
        }

        private bool bUsable = false;

        /// <summary>
        /// Last state passed to SetState(ButtonState), starting at the enum's default value.
        /// MouseLeave and SetState() reapply it, and TriggerTextOn, TriggerTextOff and
        /// TriggerTextUndefined use it to decide whether a new caption shows at once.
        /// </summary>
        private ButtonState _ButtonVisibleState;
        

        /// <summary>
        /// Registers every store key this class reads, each with its type, attribute flags and
        /// default, so the GetValue casts below find a value of the expected type. The order
        /// matters: InitializeButtonState reads BackgroundUndefined and TextUndefined, so it must
        /// run after those AddProperty calls.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("BackgroundOn", typeof(GraphicInfo), 0, SydefenBrushes.DimGray);
            AddProperty("BackgroundOff", typeof(GraphicInfo), 0, SydefenBrushes.DimGray);
            AddProperty("BackgroundUndefined", typeof(GraphicInfo), 0, SydefenBrushes.DimGray);
            AddProperty("BackgroundMouseOver", typeof(GraphicInfo), 0, new GraphicInfo());
            AddProperty("TextOn", typeof(string), 0, string.Empty);
            AddProperty("TextOff", typeof(string), 0, string.Empty);
            AddProperty("TextUndefined", typeof(string), 0, string.Empty);
            AddProperty("TextMouseOver", typeof(string), 0, string.Empty);            
            // PageName is the only entry here registered with a non-zero flag, SkipVersionHistory.
            AddProperty("PageName", typeof(SwitchPageSolutionInfo), (ushort)(SydefenAttributes.SkipVersionHistory), new SwitchPageSolutionInfo());                        
            AddProperty("MouseOverImageActive", typeof(bool), 0, false);
            AddProperty("IsAnimated", typeof(bool), 0, false);
            AddProperty("ShowCurrentPageState", typeof(bool), 0, false);
            AddProperty("CurrentPageBackground", typeof(GraphicInfo), 0, SydefenBrushes.Green);
            AddProperty("CurrentPageText", typeof(string), 0, string.Empty);
            AddProperty("CurrentPageTextFormat", typeof(SydefenTextFormatData), 0,
                new SydefenTextFormatData() { FontAlignment = TextAlignment.Center});
            AddProperty("SwitchPageType", typeof(EnumSwitchPageType), 0, EnumSwitchPageType.PageName);

            TextFormat.FontAlignment = TextAlignment.Center;
            SetRightsActivationFlags();
            // Starts the button in the Undefined look until a state is drawn by SetState.
            InitializeButtonState();
            Initialize();
        }

        /// <summary>
        /// Sets a corner radius of 10 and a white border through the store. These keys are not
        /// added in InitStaticProperties.
        /// </summary>
        private void Initialize()
        {
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }
                
        public override void AfterLoad()
        {
            base.AfterLoad();
            // Reapplies the rights flags after the base load step, so they are set whatever
            // loading put into Rights.
            SetRightsActivationFlags();
        }

        /// <summary>
        /// Caption shown on the button. Unlike the store-backed texts, it is plain view state,
        /// rewritten by SetState, the mouse handlers and the text Trigger methods.
        /// </summary>
        private string _ButtonText = string.Empty;
                
        public string ButtonText
        {
            get
            {
                return _ButtonText;
            }
            set
            { 
                _ButtonText = value;
                OnPropertyChanged("ButtonText");
            }
        }


        /// <summary>
        /// Holds the page list and the selected target page; SwitchPage and TurnOn read
        /// SelectedPage.PageID from it.
        /// </summary>
        public SwitchPageSolutionInfo PageName
        {
            get
            {
                return (SwitchPageSolutionInfo)GetValue("PageName");
            }
            set
            {
                SetValue("PageName", value);
            }
        }

        /// <summary>
        /// Gates the hover handling in MouseEnter and MouseLeave. It is set by the designer through
        /// TriggerValue or at run time by a MouseOverTCDP.
        /// </summary>
        public bool MouseOverImageActive
        {
            get
            {
                return (bool)GetValue("MouseOverImageActive");
            }
            set
            {
                SetValue("MouseOverImageActive", value);
            }
        }



        /// <summary>
        /// On a client whose chosen start page is not the main client screen, marks the button as
        /// current when its configured page is the client's start page. In every case it then falls
        /// back to the Undefined look. IsCurrentPage only affects the display on the next SetState,
        /// because InitializeButtonState does not call SetCurrentPageState.
        /// </summary>
        public override void TurnOn()
        {
            if (Sydefen.Definitions.AppFunctions.IsClient())
            {
                // When the chosen start page equals the main client screen name, IsCurrentPage
                // keeps its previous value.
                var started = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetSelectedStartPage(Uid);
                if (started != Sydefen.Definitions.Startpage.GetClientScreenNameForMain())
                {

                    Sydefen.Definitions.IDs.PPCID PageID = Sydefen.Definitions.IDs.PPCID.EMPTY_ID;
                    Sydefen.Definitions.IDs.PPCID ProjectID = Sydefen.Definitions.IDs.PPCID.EMPTY_ID;
                    
                    // Fills both IDs through the ref parameters; only PageID is compared below.
                    Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetStartProjectAndPageIDForClient(ref ProjectID, ref PageID);

                    IsCurrentPage = PageName.SelectedPage.PageID.Equals(PageID);
                }
            }
            InitializeButtonState();
        }


        #region Rights

        /// <summary>
        /// Combines two flags with a bitwise OR into the byte Rights.ActivationFlags holds,
        /// replacing any flags set there before.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)EnumRightsActivationFlags.NoInvalidationOnLowerRight | (byte)EnumRightsActivationFlags.CheckRightsForClient;
        }

        #endregion

        #region States

        /// <summary>
        /// Shows the Undefined background and caption without changing _ButtonVisibleState and
        /// without applying the current-page overlay. A failed cast from the store is logged, not
        /// thrown.
        /// </summary>
        private void InitializeButtonState()
        {
            try
            {
                BackgroundBrush = (GraphicInfo)GetValue("BackgroundUndefined");
                ButtonText = (string)GetValue("TextUndefined");
            }
            catch(System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        } 
        #endregion

        #region MouseEvents

        /// <summary>
        /// Switches only when HasUsableRight accepts the component's Rights. The command path in
        /// CommandReceivedFromComponentModel calls SwitchPage without this check.
        /// </summary>
        public void MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(HasUsableRight(Rights))
                {
                    SwitchPage();
                }                
            }
            catch(System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Applies the hover look only when MouseOverImageActive is set. An empty TextMouseOver
        /// keeps the current caption, but BackgroundMouseOver always replaces the background,
        /// including its default empty GraphicInfo.
        /// </summary>
        public void MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if(MouseOverImageActive)
                {
                    string sMouseOverText = (string)GetValue("TextMouseOver");
                    
                    if(!string.IsNullOrEmpty(sMouseOverText))
                    {
                        ButtonText = sMouseOverText;
                    }

                    GraphicInfo MouseOverGraphic = (GraphicInfo)GetValue("BackgroundMouseOver");
                    BackgroundBrush = MouseOverGraphic;
                }
            }
            catch(System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the look by re-running SetState with the recorded state, which also reapplies
        /// the current-page overlay. When MouseOverImageActive is off, nothing is restored here,
        /// since MouseEnter changed nothing in that case.
        /// </summary>
        public void MouseLeave(object sender, MouseEventArgs e)
        {
            if(MouseOverImageActive)
            {
                try
                {
                    SetState(_ButtonVisibleState);                    
                }
                catch(System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        #endregion

        #region TriggerValue

        /// <summary>
        /// Routes a designer edit to the matching setter and returns whether it was handled,
        /// setting ErrorMessage on failure. TextFormat is handled first and always reports true,
        /// whatever the base returns. A name matched by no case below leaves the result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            if (sInternalPropertyName.Equals("TextFormat"))
            {
                // A value that is not SydefenTextFormatData becomes null here, which makes
                // CurrentTextFormatData fall back to TextFormat.
                this.CurrentTextFormatData = Value as SydefenTextFormatData;
                bResult = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
                return true;
            }
            else
            {
                // The base class gets the first chance. A true result skips the local handlers,
                // even for names listed in the switch.
                bResult = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

                if (!bResult)
                {

                    switch (sInternalPropertyName)
                    {
                        case "PageName":
                            bResult = TriggerPageName(Value, ref ErrorMessage);
                            break;

                        case "TextUndefined":
                            bResult = TriggerTextUndefined(Value, ref ErrorMessage);
                            break;

                        case "BackgroundOn":
                            bResult = TriggerBackgroundOn(Value, ref ErrorMessage);
                            break;

                        case "BackgroundOff":
                            bResult = TriggerBackgroundOff(Value, ref ErrorMessage);
                            break;

                        case "TextOff":
                            bResult = TriggerTextOff(Value, ref ErrorMessage);
                            break;

                        case "TextOn":
                            bResult = TriggerTextOn(Value, ref ErrorMessage);
                            break;

                        case "BackgroundUndefined":
                            bResult = TriggerBackgroundUndefined(Value, ref ErrorMessage);
                            break;

                        case "BackgroundMouseOver":
                            bResult = TriggerBackgroundMouseOver(Value, ref ErrorMessage);
                            break;

                        case "TextMouseOver":
                            bResult = TriggerTextMouseOver(Value, ref ErrorMessage);
                            break;

                        case "MouseOverImageActive":
                            bResult = TriggerMouseOverImageActive(Value, ref ErrorMessage);
                            break;

                        case "IsAnimated":
                            bResult = TriggerIsAnimated(Value, ref ErrorMessage);
                            break;

                        case "ShowCurrentPageState":
                            bResult = TriggerShowCurrentPageState(Value, ref ErrorMessage);
                            break;

                        case "CurrentPageBackground":
                            bResult = TriggerCurrentPageBackground(Value, ref ErrorMessage);
                            break;

                        case "CurrentPageText":
                            bResult = TriggerCurrentPageText(Value, ref ErrorMessage);
                            break;

                        case "CurrentPageTextFormat":
                            bResult = TriggerCurrentPageTextFormat(Value, ref ErrorMessage);
                            break;

                        case "SwitchPageType":
                            bResult = TriggerSwitchPageType(Value, ref ErrorMessage);
                            break;
                    }
                }
            }           
            return bResult;
        }

        /// <summary>
        /// Unboxes directly to the enum. A null or wrongly typed value throws, and that is reported
        /// as false with the exception message.
        /// </summary>
        public bool TriggerSwitchPageType(object value, ref string errMsg)
        {
            bool result = true;
            try
            {
                this.SwitchPageType = (EnumSwitchPageType)value;
            }
            catch (Exception e)
            {
                result = false;
                errMsg = e.Message;
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// A null or non-bool Value fails the unboxing and is reported as false.
        /// </summary>
        public bool TriggerShowCurrentPageState(object Value, ref string errMsg)
        {
            bool result = true;

            try
            {
                bool value = (bool)Value;
                ShowCurrentPageState = value;

            }
            catch(System.Exception ex)
            {
                errMsg = ex.Message;
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Any non-string Value becomes null through the as-cast and is stored as null, still
        /// reporting success.
        /// </summary>
        public bool TriggerCurrentPageText(object Value, ref string errMsg)
        {
            bool result = true;
            try
            {
                string value = Value as string;
                CurrentPageText = value;
            }
            catch(System.Exception ex)
            {
                errMsg = ex.Message;
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Values that are null or not a GraphicInfo are ignored and still reported as success.
        /// TriggerCurrentPageTextFormat below follows the same pattern.
        /// </summary>
        public bool TriggerCurrentPageBackground(object Value, ref string errMsg)
        {
            bool result = true;

            try
            {
                GraphicInfo value = Value as GraphicInfo;

                if (value != null)
                {
                    CurrentPageBackground = value;
                }
            }
            catch(System.Exception ex)
            {
                errMsg = ex.Message;
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                result = false;
            }
            return result;
        }

        public bool TriggerCurrentPageTextFormat(object Value, ref string errMsg)
        {
            bool result = true;
            try
            {
                SydefenTextFormatData value = Value as SydefenTextFormatData;

                if (value != null)
                {
                    CurrentPageTextFormat = value;
                }
            }
            catch(System.Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Values that are not bool are ignored but still count as handled.
        /// </summary>
        public bool TriggerIsAnimated(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                if (Value is bool)
                {
                    bool value = (bool)Value;
                    IsAnimated = value;
                }
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Stores the raw value without updating the display. It is read and cast to string on the
        /// next MouseEnter.
        /// </summary>
        private bool TriggerTextMouseOver(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                SetValue("TextMouseOver", Value);
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Stored only; the next MouseEnter with MouseOverImageActive set applies it as the
        /// background.
        /// </summary>
        private bool TriggerBackgroundMouseOver(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                SetValue("BackgroundMouseOver", Value);
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Stores the value only and does not touch BackgroundBrush, even while the On state is
        /// showing, so the new background appears on the next SetState.
        /// </summary>
        public bool TriggerBackgroundOn(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                SetValue("BackgroundOn", Value);
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Like TriggerBackgroundOn, it stores only; the Off background shows after the next
        /// SetState.
        /// </summary>
        public bool TriggerBackgroundOff(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                SetValue("BackgroundOff", Value);
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Unlike the On and Off backgrounds, this one is applied to BackgroundBrush at once,
        /// whatever state is showing. If Value is not a GraphicInfo, it is already stored when the
        /// cast throws, and false is returned.
        /// </summary>
        public bool TriggerBackgroundUndefined(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                SetValue("BackgroundUndefined", Value);
                BackgroundBrush = (GraphicInfo)Value;
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Stores the caption and shows it at once only while the On state is visible.
        /// System.Convert.ToString turns a null Value into an empty string, so the caption becomes
        /// empty rather than null.
        /// </summary>
        public bool TriggerTextOn(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                SetValue("TextOn", Value);

                if (_ButtonVisibleState == ButtonState.VisibleSwitchOn)
                {
                    ButtonText = System.Convert.ToString(Value);
                }

                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Same pattern as TriggerTextOn, shown at once only while the Off state is visible.
        /// </summary>
        public bool TriggerTextOff(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                SetValue("TextOff", Value);
                if (_ButtonVisibleState == ButtonState.VisibleSwitchOff)
                {
                    ButtonText = System.Convert.ToString(Value);
                }
                bResult = true;


            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// Same pattern as TriggerTextOn, shown at once only while the Undefined state is visible.
        /// </summary>
        public bool TriggerTextUndefined(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                SetValue("TextUndefined", Value);
                if (_ButtonVisibleState == ButtonState.VisibleSwitchUndefined)
                {
                    ButtonText = System.Convert.ToString(Value);
                }

                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// On failure, ErrorMessage receives the whole exception text, stack trace included, rather
        /// than just the message used by most Trigger methods; TriggerMouseOverImageActive does the
        /// same.
        /// </summary>
        public bool TriggerPageName(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                PageName = (SwitchPageSolutionInfo)Value;
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return bResult;
        }

        public bool TriggerMouseOverImageActive(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {

                MouseOverImageActive = (bool)Value;
                bResult = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return bResult;
        }

        #endregion        

        #region CommandReceivedFromComponentModel

        /// <summary>
        /// Any SwitchPageCommandPacket from the model, once the base class has handled it, runs the
        /// same SwitchPage as a click, without the rights check MouseUp makes.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            if(value is SwitchPageCommandPacket)
            {
                SwitchPage();
            }
        }

        #endregion

        #region SwitchPageInQt

        /// <summary>
        /// In PageName mode the packet carries the target PageID; in PageBackward and PageForward
        /// mode it carries only the direction. Exceptions, including those from a null PageName,
        /// are logged and swallowed.
        /// </summary>
        public void SwitchPage()
        {
            try
            {
                switch (SwitchPageType)
                {
                    case EnumSwitchPageType.PageName:
                        // When the target is already the selected page, the command is still sent
                        // but no user action is logged. A null SelectedPage throws at this
                        // comparison and ends in the catch below.
                        if (PageName.SelectedPage.PageID == ApplicationState.Singleton.SelectedPage)
                        {
                            ILayerCommunicationFacade CommunicationFacade = LayerCommunicationFacade.Singleton;
                            SwitchPageCommandPacket command = new SwitchPageCommandPacket();
                            command.ID = ID;
                            command.PageID = PageName.SelectedPage.PageID;
                            CommunicationFacade.SendCommandToModel(command);
                        }
                        else
                        {
                            // Only a selected page with a non-empty ID is sent; otherwise nothing
                            // happens.
                            if (this.PageName.SelectedPage != null)
                            {
                                if (this.PageName.SelectedPage.PageID.IsEmpty() == false)
                                {
                                    Sydefen.DataPackets.SwitchPageCommandPacket command = new Sydefen.DataPackets.SwitchPageCommandPacket();
                                    command.ID = ID;
                                    command.PageID = PageName.SelectedPage.PageID;
                                    Sydefen.Layer.Communication.Definitions.ILayerCommunicationFacade CommunicationFacade = Sydefen.Layer.Communication.Facade.LayerCommunicationFacade.Singleton;
                                    CommunicationFacade.SendCommandToModel(command);
                                    // Looks up the readable page name for the log entry, which
                                    // rebuilds the page list on every jump.
                                    string sPageName = GetPageName(PageName.SelectedPage.PageID);
                                    LogUserAction("Jump", sPageName);
                                }

                            }
                        }
                        break;

                    // Direction commands leave PageID unset and record the direction both in the
                    // packet and in the log.
                    case EnumSwitchPageType.PageBackward:
                        {
                            SwitchPageCommandPacket command = new SwitchPageCommandPacket();
                            command.ID = ID;
                            command.SwitchPageType = EnumSwitchPageType.PageBackward;
                            LayerCommunicationFacade.Singleton.SendCommandToModel(command);
                            LogUserAction("Jump", "PageBackward");
                        }
                        break;

                    case EnumSwitchPageType.PageForward:
                        {
                            SwitchPageCommandPacket command = new SwitchPageCommandPacket();
                            command.ID = ID;
                            command.SwitchPageType = EnumSwitchPageType.PageForward;
                            LayerCommunicationFacade.Singleton.SendCommandToModel(command);
                            LogUserAction("Jump", "PageForward");
                        }
                        break;

                    // Any other SwitchPageType value sends nothing.
                    default:
                        break;
                }

            }
            catch(System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Fills a new SwitchPageSolutionInfo from the component model, selects the entry with the
        /// given ID and returns its name. Each call builds the list afresh.
        /// </summary>
        private string GetPageName(PPCID PageID)
        {
            SwitchPageSolutionInfo pageListInfo = new SwitchPageSolutionInfo();
            ComponentModelFacade.Singleton.FillSwitchPageSolutionInfo(pageListInfo);
            pageListInfo.SetSelectedPageFromPageId(PageID);
            string sPageName = pageListInfo.SelectedPage.PageName;
            return sPageName;
        }
        /// <summary>
        /// Set by TurnOn and SetIsActivePage and read only by SetCurrentPageState, so a change
        /// shows only after the next SetState.
        /// </summary>
        private bool IsCurrentPage = false;

        #endregion

        #region SetState

        /// <summary>
        /// Overlays the current-page look on what SetState just drew. For example, with
        /// IsCurrentPage and ShowCurrentPageState both true and CurrentPageText empty, the
        /// background becomes CurrentPageBackground (green by default) and the format becomes
        /// CurrentPageTextFormat, while the caption set by SetState, such as TextOn, stays. In
        /// every other case only the text format is reset to TextFormat.
        /// </summary>
        public void SetCurrentPageState()
        {
            try
            {
                if (IsCurrentPage)
                {
                    if(ShowCurrentPageState)
                    {
                        BackgroundBrush = CurrentPageBackground;
                        if(!String.IsNullOrEmpty(CurrentPageText))
                        {
                            ButtonText = CurrentPageText;
                        }

                        CurrentTextFormatData = CurrentPageTextFormat;
                    }
                    else
                    {
                        CurrentTextFormatData = TextFormat;
                    }
                }
                else
                {
                    CurrentTextFormatData = TextFormat;
                }
            }
            catch(System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }        

        /// <summary>
        /// Redraws the last recorded state, picking up changes to the stored backgrounds and texts
        /// or to IsCurrentPage.
        /// </summary>
        public void SetState()
        {
            SetState(_ButtonVisibleState);
        }

        /// <summary>
        /// Stores the flag only; SetState must run afterwards for the display to change.
        /// </summary>
        public void SetIsActivePage(bool IsActive)
        {
            try
            {
                IsCurrentPage = IsActive;
            }
            catch(System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Records the state first, so later redraws and text edits refer to it, then draws its
        /// background and caption. A ButtonState value not matched below is still recorded and gets
        /// the current-page overlay, but leaves background and caption as they were.
        /// </summary>
        private void SetState(ButtonState ButtonVisibleState)
        {
            _ButtonVisibleState = ButtonVisibleState;

            switch (ButtonVisibleState)
            {
                case ButtonState.VisibleSwitchUndefined:
                    BackgroundBrush = (GraphicInfo)GetValue("BackgroundUndefined");
                    ButtonText = (string)GetValue("TextUndefined");
                    break;

                case ButtonState.VisibleSwitchOff:
                    BackgroundBrush = (GraphicInfo)GetValue("BackgroundOff");
                    ButtonText = (string)GetValue("TextOff");
                    break;

                case ButtonState.VisibleSwitchOn:
                    BackgroundBrush = (GraphicInfo)GetValue("BackgroundOn");
                    ButtonText = (string)GetValue("TextOn");
                    break;
            }

            SetCurrentPageState();
        }

        #endregion

        #region DataReceivedFromSolutionManager

        /// <summary>
        /// Once the base class has handled the packet, a SwitchPageTCDP sets the button state and
        /// visibility, and a MouseOverTCDP turns the hover look on or off. Null and other packet
        /// types are ignored here.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            
            try
            {
                if (value != null)
                {
                    if (value is SwitchPageTCDP)
                    {
                        SwitchPageTCDP switchPageData = (SwitchPageTCDP)value;
                        SetState(switchPageData.ButtonVisibleState);
                        SetVisibility(switchPageData.Visible);
                    }
                    else if (value is MouseOverTCDP)
                    {
                        MouseOverTCDP mouseOverData = (MouseOverTCDP)value;
                        // Only the flag changes; the current look stays until the next MouseEnter
                        // or MouseLeave.
                        MouseOverImageActive = mouseOverData.MouseOver;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

    }
}

/*
 * Lets the user pick the UI language, either from a combo box or from an enlargeable carousel of
 * flags; the boolean CarouselPanelSkin property decides which one is visible. InitStaticProperties
 * registers that property and subscribes to TranslatorDictionary language changes. TurnOn builds
 * the flag list from the available culture codes and selects the current code. Clicking the flag
 * doubles the control around its centre; picking the current code in the carousel restores the
 * saved size and pushes the culture to CustomVariablesCache and TranslatorDictionary. The file
 * also defines the LanguageContainer item and three XAML value converters.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.ChangeCulture
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.CustomVariables;
    using DevExpress.Xpf.Editors;
    using Sydefen.Components.Resources;

    public class ChangeCultureViewModel : SydefenVisibleComponentViewModel
    {
        
        public ChangeCultureViewModel()
        {

        }

        #region PROPERTIES
        /// <summary>
        /// Backed by the component property registered in InitStaticProperties; SetSkin maps true
        /// to the carousel and false to the combo box.
        /// </summary>
        public bool CarouselPanelSkin
        {
            get { return (bool)GetValue("CarouselPanelSkin"); }

            set { SetValue("CarouselPanelSkin", value); }
        }

        private Visibility _CarouselPanelSkinVisiblity;
        public Visibility CarouselPanelSkinVisibility
        {
            get { return _CarouselPanelSkinVisiblity; }

            set
            {
                _CarouselPanelSkinVisiblity = value;
                this.OnPropertyChanged("CarouselPanelSkinVisibility");
            }
        }

        /// <summary>
        /// SetSkin keeps this visibility and the carousel visibility mutually exclusive; the combo
        /// box starts collapsed until SetSkin runs.
        /// </summary>
        private Visibility _ComboBoxSkin = Visibility.Collapsed;
        public Visibility ComboBoxSkin
        {
            get { return _ComboBoxSkin; }

            set
            {
                _ComboBoxSkin = value;
                this.OnPropertyChanged("ComboBoxSkin");
            }
        }

        /// <summary>
        /// AddFlags assigns the same aList instance each time, and this setter raises no change
        /// notification.
        /// </summary>
        private System.Collections.ArrayList _FlagList;
        public System.Collections.ArrayList FlagList
        {
            get { return _FlagList; }

            set {_FlagList = value;}
        }

        private int _FlagActiveItemIndex = 2;
        public int FlagActiveItemIndex
        {
            get { return _FlagActiveItemIndex; }

            set
            {
                _FlagActiveItemIndex = value;
                this.OnPropertyChanged("FlagActiveItemIndex");
            }
        }

        /// <summary>
        /// State1 and State2 are switched as a pair: lblFlag_Click shows State1 while the carousel
        /// is expanded, and ContentControl_MouseUp shows State2 after a selection. State2 starts at
        /// the default Visibility value, Visible.
        /// </summary>
        private Visibility _State1 = Visibility.Collapsed;
        public Visibility State1
        {
            get { return _State1; }

            set { _State1 = value; this.OnPropertyChanged("State1"); }
        }
        
        private Visibility _State2;
        public Visibility State2
        {
            get { return _State2; }

            set { _State2 = value; this.OnPropertyChanged("State2"); }
        }

        private Viewbox _SelectedFlag;
        public Viewbox SelectedFlag
        {
            get { return _SelectedFlag; }

            set { _SelectedFlag = value; this.OnPropertyChanged("SelectedFlag"); }
        }


        private string _CurrentCultureCode = "en-US";
        public string CurrentCultureCode
        {
            get
            {
                return _CurrentCultureCode;
            }

            set
            {
                _CurrentCultureCode = value;
                this.OnPropertyChanged("CurrentCultureCode");
            }
        }

        private string _CurrentCountryName = string.Empty;
        public string CurrentCountryName
        {
            get{return _CurrentCountryName;}

            set
            {
                _CurrentCountryName = value;
                this.OnPropertyChanged("CurrentCountryName");
            }
        }

        private List<string> _AvailableCultureCodes;
        public List<string> AvailableCultureCodes
        {
            get { return _AvailableCultureCodes; }

            set
            {
                _AvailableCultureCodes = value;
                this.OnPropertyChanged("AvailableCultureCodes");
            }
        }

        /// <summary>
        /// Geometry saved by AdaptControlSize(true) and restored by AdaptControlSize(false); all
        /// four values are zero until the first save.
        /// </summary>
        private int _CurrentHeight;
        private int _CurrentWidth;
        private int _CurrentX;
        private int _CurrentY;

        #endregion PROPERTIES

        /// <summary>
        /// Holds one LanguageContainer per available culture code; AddFlags clears and refills it,
        /// and ApplyFlag searches it.
        /// </summary>
        ArrayList aList = new ArrayList();

        #region FUNCTION
        /// <summary>
        /// The order matters: CarouselPanelSkin is added as a property before Init reads it through
        /// SetSkin.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            base.AddProperty("CarouselPanelSkin", typeof(bool), 0, true);

            this.SetRightsActivationFlags();

            this.Init();

        }

        /// <summary>
        /// Runs SetSkin again with the CarouselPanelSkin value present after loading, and locks the
        /// control when UsableAuthorization rejects its Rights.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            this.SetSkin(CarouselPanelSkin);
            this.SetRightsActivationFlags();
            this.bLocked = !this.UsableAuthorization(this.Rights);
        }
        /// <summary>
        /// Only a ChangeCultureDataPacket whose IsGetLVRequest is false switches the language.
        /// TranslatorDictionary receives the culture name lowercased ("de-DE" becomes "de-de"),
        /// while CurrentCultureCode keeps the original casing. Any exception is logged.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                ChangeCultureDataPacket cAktion = value as ChangeCultureDataPacket;

                if (cAktion != null && !cAktion.IsGetLVRequest)
                {
                    Sydefen.Components.Resources.TranslatorDictionary.LanguageChanged(cAktion.ci.Name.ToLower());
                    this.CurrentCultureCode = cAktion.ci.Name;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

           

        }

        private void SetRightsActivationFlags()
        {
            this.Rights.ActivationFlags = 3;
        }

        /// <summary>
        /// Subscribes to the static TranslatorDictionary event, which Dispose removes again. The
        /// code list is assigned through the field by reference, so no AvailableCultureCodes
        /// notification is raised here.
        /// </summary>
        private void Init()
        {
            Sydefen.Components.Resources.TranslatorDictionary.OnLanguageChanged += this.TranslatorDictionary_OnLanguageChanged;

            this.SetSkin(CarouselPanelSkin);

            this._AvailableCultureCodes = TranslatorDictionary.AvailableLanguagesList;
            this.CurrentCultureCode = TranslatorDictionary.CurrentCultureCode;
        }

        /// <summary>
        /// Flags are built only in carousel mode; in combo box mode nothing happens beyond the base
        /// call.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            if ((int)this._CarouselPanelSkinVisiblity == (int)Visibility.Visible)
            {
                // AddFlags rebuilds aList on every call, so each TurnOn lists every code once.
                AddFlags();
                this.ApplyFlag(this._CurrentCultureCode);
                SetFlag(this._CurrentCultureCode);
            }
        }

        /// <summary>
        /// Does nothing in combo box mode. In carousel mode ApplyFlag searches aList and SetFlag
        /// searches FlagList, and a code with no match leaves the flag unchanged. If AddFlags has
        /// not yet filled FlagList, SetFlag throws and the exception is logged here.
        /// </summary>
        private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
        {
            try
            {
                if ((int)this._CarouselPanelSkinVisiblity == (int)Visibility.Visible)
                {
                    this.CurrentCultureCode = CurrentCultureCode;
                    this.ApplyFlag(this._CurrentCultureCode);
                    SetFlag(this._CurrentCultureCode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        private void SetSkin(bool IsCarouselView)
        {
            CarouselPanelSkinVisibility = IsCarouselView ? Visibility.Visible : Visibility.Collapsed;
            ComboBoxSkin = IsCarouselView ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The base class gets the first chance; only a name it does not handle and that equals
        /// "CarouselPanelSkin" reaches TriggerCarouselPanelValue, and other unhandled names return
        /// false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (!bRet)
            {
                if (sInternalPropertyName == "CarouselPanelSkin") bRet = this.TriggerCarouselPanelValue(Value, ref ErrorMessage);              
            }

            return bRet;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool, a number (non-zero means true) or the strings "True"
        /// and "False" in any casing. An unconvertible value throws, is logged and returns false
        /// without changing the skin.
        /// </summary>
        public bool TriggerCarouselPanelValue(object Value, ref string ErrorMessage)
        {
            bool bRet = false;

            try
            {
                CarouselPanelSkin = Convert.ToBoolean(Value);
                this.SetSkin(CarouselPanelSkin);

                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Removes the static event subscription so that TranslatorDictionary no longer references
        /// this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            Sydefen.Components.Resources.TranslatorDictionary.OnLanguageChanged -= this.TranslatorDictionary_OnLanguageChanged;

        }
        #endregion FUNCTION

        #region FUNCTIONS IN IN CAROUSEL

        /// <summary>
        /// Without a usable right nothing happens; otherwise the control is enlarged and State1 is
        /// shown.
        /// </summary>
        public void lblFlag_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (this.HasUsableRight(this.Rights))
                {
                    this.AdaptControlSize(true);

                    State1 = Visibility.Visible;
                    State2 = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }


        }


        /// <summary>
        /// Acts only when the clicked control's Tag equals CurrentCultureCode exactly, including
        /// case. The size is restored before the Tag is resolved to an LCID for
        /// CustomVariablesCache and before the language change is broadcast and logged. An unknown
        /// or null Tag throws and is logged.
        /// </summary>
        public void ContentControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ContentControl control = (ContentControl)sender;
                if (CurrentCultureCode.Equals(control.Tag.ToString()))
                {
                    State2 = Visibility.Visible;
                    State1 = Visibility.Collapsed;
                    ApplyFlag(control.Tag.ToString());

                    this.AdaptControlSize(false);

                    CustomVariablesCache.Singleton.SetCurrentCultureAndReloadCustomVariables(System.Globalization.CultureInfo.GetCultureInfo(control.Tag.ToString()).LCID);
                    TranslatorDictionary.LanguageChanged(control.Tag.ToString());
                    this.LogUserAction("ChangeLanguage", this.CurrentCultureCode.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }


        }

        /// <summary>
        /// Doubling keeps the centre fixed: with X 100 and Width 40, the new X is 100 - 40/2 = 80
        /// and the new Width is 80, so the centre stays at 120; Y and Height work the same way.
        /// Integer division drops halves, so an odd size moves the centre by half a pixel.
        /// </summary>
        private void AdaptControlSize(bool CarouselMode)
        {
            string ErrorMessage = null;

            if (CarouselMode)
            {
                this._CurrentHeight = Height;
                this._CurrentWidth = Width;
                this._CurrentX = X;
                this._CurrentY = Y;

                this.TriggerValue("X", _CurrentX - Width / 2, ref ErrorMessage);
                this.TriggerValue("Y", _CurrentY - Height / 2, ref ErrorMessage);
                this.TriggerValue("Height", _CurrentHeight * 2, ref ErrorMessage);
                this.TriggerValue("Width", _CurrentWidth * 2, ref ErrorMessage);
            }
            else
            {
                this.TriggerValue("X", _CurrentX, ref ErrorMessage);
                this.TriggerValue("Y", _CurrentY, ref ErrorMessage);
                this.TriggerValue("Height", _CurrentHeight, ref ErrorMessage);
                this.TriggerValue("Width", _CurrentWidth, ref ErrorMessage);
            }
        }

        /// <summary>
        /// Writes the field directly, so CurrentCultureCode changes without a PropertyChanged
        /// notification; ContentControl_MouseUp then compares this value with a clicked flag's Tag.
        /// </summary>
        public void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _CurrentCultureCode = ((TextBox)sender).Text;
        }

        #endregion FUNCTIONS IN IN CAROUSEL


        #region CAROUSEL
        /// <summary>
        /// Name gets the three-letter ISO language name ("de-DE" gives "deu"), and Phrase gets the
        /// lowercased code, which SetFlag and ApplyFlag also use as the flag resource key. An
        /// unknown code makes the CultureInfo constructor throw.
        /// </summary>
        private LanguageContainer GetLanguageContainer(string CultureCode)
        {

            LanguageContainer lc = new LanguageContainer();

            System.Globalization.CultureInfo cInfo = new System.Globalization.CultureInfo(CultureCode);

            lc.Name = cInfo.ThreeLetterISOLanguageName;

            lc.Phrase = CultureCode.ToLower(); ;

            return lc;
        }
        /// <summary>
        /// Any exception, such as an unknown code or a null code list, ends the loop and is
        /// swallowed. Codes before the failing one stay in aList, and FlagList is not reassigned.
        /// </summary>
        public void AddFlags()
        {
            try
            {
                this.aList.Clear();
                foreach (string Code in _AvailableCultureCodes)
                {
                    this.aList.Add(GetLanguageContainer(Code));
                }
                FlagList = aList;
            }
            catch (Exception e)
            {
                e.ToString();
                
            }

        }

        /// <summary>
        /// Unlike ApplyFlag, this searches FlagList and also moves FlagActiveItemIndex to the
        /// position of the first match.
        /// </summary>
        public void SetFlag(string countryName)
        {
            // The parameter is compared with Phrase, the lowercased culture code, so "de-DE"
            // finds the entry "de-de".
            Array ay = FlagList.ToArray();
            for (int i=0; i< ay.Length; i++)
            {
                if (((LanguageContainer)ay.GetValue(i)).Phrase.Equals(countryName.ToLower()))
                {
                    FlagActiveItemIndex = i;

                    SelectedFlag = LanguageContainerConverter.LoadFromResources(((LanguageContainer)ay.GetValue(i)).Phrase);

                    CurrentCountryName = ((LanguageContainer)ay.GetValue(i)).Name;

                    return;

                }
            }
        }
        /// <summary>
        /// Searches aList rather than FlagList and, unlike SetFlag, writes flagString into
        /// CurrentCultureCode with its original casing; the carousel index is left unchanged.
        /// </summary>
        private void ApplyFlag(string flagString)
        {

            Array ay = aList.ToArray();
            for (int i=0; i< ay.Length; i++)
            {
                if (((LanguageContainer)ay.GetValue(i)).Phrase.Equals(flagString.ToLower()))
                {
                    CurrentCultureCode = flagString;

                    SelectedFlag = LanguageContainerConverter.LoadFromResources(((LanguageContainer)ay.GetValue(i)).Phrase);

                    CurrentCountryName = ((LanguageContainer)ay.GetValue(i)).Name;
                    return;
                }
            }


        }

        #endregion CAROUSEL

        private bool _bLocked;
        /// <summary>
        /// AfterLoad sets this from UsableAuthorization, and every left mouse press on the culture
        /// list refreshes it from HasUsableRight.
        /// </summary>
        public bool bLocked
        {
            get { return _bLocked; }
            set
            {
                _bLocked = value;
                OnPropertyChanged("bLocked");
            }
        }
        /// <summary>
        /// The new value must be a culture name string. It is turned into an LCID for
        /// CustomVariablesCache and passed lowercased to TranslatorDictionary; a null, non-string
        /// or unknown value throws and is logged.
        /// </summary>
        public void cboAvailableCultureCodeList_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                CustomVariablesCache.Singleton.SetCurrentCultureAndReloadCustomVariables(System.Globalization.CultureInfo.GetCultureInfo((string)e.NewValue).LCID);
                Sydefen.Components.Resources.TranslatorDictionary.LanguageChanged(((string)e.NewValue).ToLower());
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void cboAvailableCultureCodeList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.bLocked = !this.HasUsableRight(this.Rights);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }

    #region Converter
    /// <summary>
    /// One carousel entry: Name holds the three-letter language name shown as CurrentCountryName,
    /// and Phrase holds the lowercased culture code used to find the flag.
    /// </summary>
    public class LanguageContainer
    {
        public String Name
        {
            set;
            get;
        }

        public String FlagImageSource
        {
            set;
            get;
        }

        public String Phrase
        {
            set;
            get;
        }
    } // class LanguageContainer

    /// <summary>
    /// Can be used inline in XAML because ProvideValue returns the converter itself. Convert
    /// expects a ContentControl whose Content is a LanguageContainer and returns its Phrase; null
    /// gives null, and any other type throws on the cast. ConvertBack always returns null.
    /// </summary>
    public class PhraseConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ContentControl cc = (ContentControl)value;
            if (cc != null)
            {
                LanguageContainer lc = (LanguageContainer)cc.Content;
                return lc.Phrase;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }// class PhraseConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConv

    public class LanguageContainerConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Loads FlagsResources/&lt;code&gt;.xaml and takes the Viewbox stored under the same key,
        /// so each flag's file and key must match the lowercased code. The flag is sized 155 by
        /// 105. A missing file or key, or an entry that is not a Viewbox, is logged and an empty
        /// Viewbox is returned.
        /// </summary>
        public static Viewbox LoadFromResources(String CultureCode)
        {
            ResourceDictionary resDict = new ResourceDictionary();

            try { 
                resDict.Source = new Uri("Sydefen.ComponentProvider.ViewModelVisible;Component/ChangeCulture/FlagsResources/" + CultureCode + ".xaml", UriKind.Relative);
                Viewbox viewBox = (Viewbox)resDict[CultureCode];

                viewBox.Height = 105;
                viewBox.Width = 155;
                return viewBox;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return new Viewbox();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return LoadFromResources((String)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }


        #endregion
    }// class LanguageContainerConverter

    public class DoubleToIntConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Only an int target type is accepted. The double is truncated toward zero, so 3.9 gives 3
        /// and -3.9 gives -3; a value that is not a boxed double throws on the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(int))
            {
                throw new InvalidOperationException();
            }

            return (int)((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }// class DoubleToIntConverter
    #endregion Converter
}

/*
 * A theme picker built on the DevExpress theme manager. Initialize builds a numbered list of the
 * manager's themes, placing known names in a fixed order, and then selects the entry that matches
 * the current theme. List items have the form "<index> - <name>", and GetThemeNameFromItem strips
 * that prefix again wherever a bare name is needed. Choosing an item in the combo box applies that
 * theme through the manager and logs the change, while incoming packets can move the selection by
 * index.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.ThemeSelector
{
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using Sydefen.ComponentModel;
	using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Graphic;
    using Sydefen.Utils;
    using System;
    using System.Collections.ObjectModel;

    public class ThemeSelectorViewModel : SydefenVisibleComponentViewModel
    {
        #region member

        ObservableCollection<string> _AvailableThemes = new ObservableCollection<string>();
        /// <summary>
        /// Starts at the default theme's name, and SetSelectedTheme replaces it with the current
        /// theme's name during initialization.
        /// </summary>
        string _SelectedTheme = Theme.Default.Name;
        int _SelectedIndex = 0;
        #endregion

        #region properties

        #region static properties

        XpfThemeSurrogate CurrentTheme { get { return (XpfThemeSurrogate)GetValue("CurrentTheme"); } set { SetValue("CurrentTheme", value); OnPropertyChanged("CurrentTheme"); } }
        #endregion
        #region not part of properties
        public ObservableCollection<string> AvailableThemes { get { return _AvailableThemes; } set { _AvailableThemes = value; OnPropertyChanged("AvailableThemes"); } }
        public string SelectedTheme { get { return _SelectedTheme; } set { _SelectedTheme = value; OnPropertyChanged("SelectedTheme"); } }
        public int SelectedIndex { get { return _SelectedIndex; } set { _SelectedIndex = value; OnPropertyChanged("SelectedIndex"); } }
        #endregion

        #endregion
        #region override ctrl component properties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The stored theme property defaults to the full name of the default theme.
            AddProperty("CurrentTheme", typeof(XpfThemeSurrogate), 0, XpfThemeSurrogate.Create(Theme.Default.FullName));

            SetRightsActivationFlags();

            Initialize();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
        }

		#endregion

		#region help methods

		public override void DataReceivedFromComponentModel(SydefenDataPacket value)
		{
			base.DataReceivedFromComponentModel(value);
			try
			{
				ThemeSelectorTCDP data = value as ThemeSelectorTCDP;
				if (data != null)
				{
					// A missing index, or one at or past the list length, leaves the selection
					// unchanged.
					if(data.ThemeIndex != null && data.ThemeIndex < this.AvailableThemes.Count)
					{
						this.SelectedIndex = Convert.ToInt32(data.ThemeIndex);					 
					}
				}
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
			}
		}


		/// <summary>
		/// Also called from AfterLoad, so this single activation flag still holds after loading.
		/// </summary>
		void SetRightsActivationFlags()
        {
            // Always visible
            Rights.ActivationFlags = (Byte)(CkModuleRightsFlags.ShowInCockpit);
        }

        void Initialize()
        {
            // A failure while listing or selecting themes is traced and does not stop the
            // alignment and border settings below.
            try
            {
                SetAvailableThemes();
                SetSelectedTheme();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }

            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;

            SetValue("CornerRadius", 0);
            SetValue("BorderBrush", SydefenBrushes.White);
        }

        void SetAvailableThemes()
        {
            // Slots 0 to 22 are reserved for known theme names in a fixed order, and any other
            // theme is appended from slot 23 on, in the order the manager lists it. The array is
            // sized for the case where every available theme is an unknown one.
            string[] _temp = new string[23 + XpfThemeManager.AvailableThemes.Count];
            int OtherIndex = 23;
            foreach (Theme item in XpfThemeManager.AvailableThemes) 
            {
                switch (item.Name)
                {
                    case "DXStyle":
                        _temp[0] = item.Name;
                        break;
                    case "Office2016White":
                        _temp[1] = item.Name;
                        break;
                    case "Office2016Black":
                        _temp[2] = item.Name;
                        break;
                    case "Office2016Colorful":
                        _temp[3] = item.Name;
                        break;
                    case "Office2016White;Touch":
                        _temp[4] = item.Name;
                        break;
                    case "Office2016Black;Touch":
                        _temp[5] = item.Name;
                        break;
                    case "Office2016Colorful;Touch":
                        _temp[6] = item.Name;
                        break;
                    case "Office2013":
                        _temp[7] = item.Name;
                        break;
                    case "Office2013DarkGray":
                        _temp[8] = item.Name;
                        break;
                    case "Office2013LightGray":
                        _temp[9] = item.Name;
                        break;
                    case "Office2013;Touch":
                        _temp[10] = item.Name;
                        break;
                    case "Office2013DarkGray;Touch":
                        _temp[11] = item.Name;
                        break;
                    case "Office2013LightGray;Touch":
                        _temp[12] = item.Name;
                        break;
                    case "MetropolisLight":
                        _temp[13] = item.Name;
                        break;
                    case "MetropolisDark":
                        _temp[14] = item.Name;
                        break;
                    case "VS2010":
                        _temp[15] = item.Name;
                        break;
                    case "Office2007Black":
                        _temp[16] = item.Name;
                        break;
                    case "Office2007Blue":
                        _temp[17] = item.Name;
                        break;
                    case "Office2007Silver":
                        _temp[18] = item.Name;
                        break;
                    case "Seven":
                        _temp[19] = item.Name;
                        break;
                    case "TouchlineDark":
                        _temp[20] = item.Name;
                        break;
                    case "HybridApp":
                        _temp[21] = item.Name;
                        break;
                    case "DeepBlue":
                        _temp[22] = item.Name;
                        break;
                    default:
                        _temp[OtherIndex] = item.Name;
                        OtherIndex++;
                        break;
                }
            }

            // OtherIndex never drops below 23, so all 23 reserved slots are listed, and each
            // item's number equals its list position. A reserved slot whose theme the manager
            // lacks is still null and yields an item such as "5 - " with nothing after the dash.
            for (int i = 0; i < OtherIndex; i++)
            {
                AvailableThemes.Add(i.ToString() + " - " + _temp[i]);
            }
        }


        void SetSelectedTheme()
        {
            try
            {
                SelectedTheme = XpfThemeManager.CurrentTheme.Name;

                // Every item is compared and the last match wins; if none matches, SelectedIndex
                // keeps its previous value.
                for (int i = 0; i < AvailableThemes.Count; i++)
                {
                    if (GetThemeNameFromItem(AvailableThemes[i]) == SelectedTheme)
                    {
                        SelectedIndex = i;
                    }
                }
            }
            catch (Exception Ex)
            {
                // On any failure the first item is selected.
                SelectedIndex = 0;
                SimpleTrace.Error(Ex.ToString());
            }
        }

        public void cmbThemes_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // e.NewValue is the item text, so the numeric prefix is removed before the name
                // reaches the theme manager. The log entry is written only if ChangeTheme returned
                // without throwing.
                XpfThemeManager.ChangeTheme(GetThemeNameFromItem((string)e.NewValue));
                LogUserAction("ThemeChanged", "");
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        string GetThemeNameFromItem(string ItemName)
        {
            // Null or empty items are traced and give an empty name instead of throwing.
            if (string.IsNullOrEmpty(ItemName))
            {
                SimpleTrace.Error("GetThemeNameFromItem() - item name is null");
                return "";
            }
            // Example: "3 - Name" becomes "3-Name", and the part after the first dash, "Name", is
            // returned.
            return ItemName.Replace(" - ", "-").Split('-')[1];
        }

		#endregion
    }
}

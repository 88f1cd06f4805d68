/*
 * A numeric input backed by a DevExpress popup calculator that scales values, clamps them and
 * sends them to the component model as TouchInputValueTCDP packets. Values from the model are
 * divided by Factor and clamped to MinValue..MaxValue before display. Values entered by the user
 * are clamped and then multiplied by Factor before sending, so the model sees scaled units and the
 * user sees unscaled ones. The calculator's three styles are looked up for the current theme at
 * init, load, simulation start and after all components are on, and again whenever the theme
 * manager reports a change, until Dispose unsubscribes. A lock state built from the Locked
 * property and the user's rights decides whether the popup opens and whether closing it sends a
 * value.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.TouchInput
{
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Editors.Themes;
	using DevExpress.Xpf.Utils.Themes;
	using Sydefen.ComponentModel;
	using Sydefen.ComponentModel.Facade;
	using Sydefen.DataPackets;
	using Sydefen.Definitions;
	using Sydefen.Definitions.Graphic;
	using Sydefen.Layer.Communication.Definitions;
	using Sydefen.Layer.Communication.Facade;
	using Sydefen.Utils;
	using Sydefen.Utils.Conversion;
	using System;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;

    public class TouchInputViewModel : SydefenVisibleComponentViewModel
    {
        #region member

        /// <summary>
        /// These three styles are filled from the current theme's calculator resources by
        /// ChangeTheme, for the main control, the digit buttons and the operation buttons.
        /// </summary>
        Style _CEStyle;
        public Style CEStyle { get { return _CEStyle; } set { _CEStyle = value; OnPropertyChanged("CEStyle"); } }
        Style _DigitStyle;
        public Style DigitStyle { get { return _DigitStyle; } set { _DigitStyle = value; OnPropertyChanged("DigitStyle"); } }
        Style _OPStyle;
        public Style OPStyle { get { return _OPStyle; } set { _OPStyle = value; OnPropertyChanged("OPStyle"); } }

        bool _bLocked;
        /// <summary>
        /// Runtime lock: true cancels the popup and suppresses sending on close. SetLockState
        /// recomputes it from the rights unless the Locked indicator is shown.
        /// </summary>
        public bool bLocked { get { return _bLocked; } set { _bLocked = value; OnPropertyChanged("bLocked"); } }

        #endregion
        #region properties

        bool _IsTextEditable = true;
        public bool IsTextEditable { get { return _IsTextEditable; } set { _IsTextEditable = value; OnPropertyChanged("IsTextEditable"); } }

        #region static properties
        public bool SendOnLostFocus { get { return (bool)GetValue("SendOnLostFocus"); } set { SetValue("SendOnLostFocus", value); } }

        /// <summary>
        /// Configured lock. It has no change notification, so code that writes it also updates
        /// IsLockedBySp.
        /// </summary>
        public bool _Property_Locked { get { return (bool)GetValue("Locked"); } set { SetValue("Locked", value); } }
        /// <summary>
        /// Scale between the model's units and the displayed value; 0 is treated as 1 when incoming
        /// values are divided.
        /// </summary>
        public double _Property_Factor { get { return (double)GetValue("Factor"); } set { SetValue("Factor", value); } }

        public bool _Property_AutoClear { get { return (bool)GetValue("AutoClear"); } set { SetValue("AutoClear", value); } }
		public int _Property_MinValue { get { return (int)GetValue("MinValue"); } set { SetValue("MinValue", value); } }
		public int _Property_MaxValue { get { return (int)GetValue("MaxValue"); } set { SetValue("MaxValue", value); } }
		public string _Property_Format { get { return (string)GetValue("Format"); } set { SetValue("Format", value); OnPropertyChanged("_Property_Format"); } }
		#endregion
		#region not part of properties

		/// <summary>
		/// Displayed value in unscaled units. Every writer clamps it to MinValue..MaxValue first,
		/// except the AutoClear reset to 0.
		/// </summary>
		public decimal _Value = 0;
		public decimal Value { get { return _Value; } set { _Value = value; OnPropertyChanged("Value"); } }

		public string _ValueText = string.Empty;
		public string ValueText { get { return _ValueText; } set { _ValueText = value; OnPropertyChanged("ValueText"); } }
		#endregion

		#endregion
		#region override ctrl component properties

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			// The defaults give a popup cleared on open, a range of 0 to 100, a whole-number
			// format, a factor of 1 and an unlocked input.
			AddProperty("AutoClear", typeof(bool), 0, true);
			AddProperty("MinValue", typeof(int), 0, 0);
			AddProperty("MaxValue", typeof(int), 0, 100);
			AddProperty("Format", typeof(string), 0, "##0");
			AddProperty("Factor", typeof(double), 0, 1.0d);
			AddProperty("Locked", typeof(bool), 0, false);
            AddProperty("SendOnLostFocus", typeof(bool), 0, false); 

            SetRightsActivationFlags();
			// OnThemeChanged is a static event, so removing the handler before adding it keeps a
			// repeated InitStaticProperties from attaching it twice. Dispose removes it again.
			XpfThemeManager.OnThemeChanged -= XpfThemeManager_OnThemeChanged;
			XpfThemeManager.OnThemeChanged += XpfThemeManager_OnThemeChanged;
			try
			{
				// A failure to style for the current theme is only traced, so initialization
				// continues.
				ChangeTheme(XpfThemeManager.CurrentTheme.FullName);
			}
			catch (Exception Ex)
			{
				SimpleTrace.DebugError(Ex.ToString());
			}
		}


		void XpfThemeManager_OnThemeChanged(DevExpress.Xpf.Core.Theme theme)
		{
			ChangeTheme(theme.FullName);
		}

		void ChangeTheme(string ThemeName)
		{

			CalculatorThemeKeyExtension themkeyExt = new CalculatorThemeKeyExtension();
			themkeyExt.ResourceKey = CalculatorThemeKeys.ControlStyle;
			// A theme name with a semicolon is cut down to the part before it, e.g. "A;B" becomes
			// "A", so both variants use the same calculator styles.
			if (ThemeName.Contains(";"))
			{

				string[] items = ThemeName.Split(';');
				if (items.Length > 0)
				{ ThemeName = items[0]; }
			}
			themkeyExt.ThemeName = ThemeName;
			// One key object is reused, with only ResourceKey changing between the three lookups;
			// each lookup completes before the next change.
			SetCalculatorStyle(themkeyExt);

			themkeyExt.ResourceKey = CalculatorThemeKeys.ButtonStyle;
			SetCalculatorStyle(themkeyExt);
			themkeyExt.ResourceKey = CalculatorThemeKeys.OperationButtonStyle;
			SetCalculatorStyle(themkeyExt);

		}

		void SetCalculatorStyle(CalculatorThemeKeyExtension ExtKey)
		{
			Dispatcher dispatcher = null;
			Style sty = null;
			// In the editor, resources and the UI thread come from the component model facade; at
			// run time they come from the WPF application.
			if (AppFunctions.IsEditor())
			{
				dispatcher = ComponentModelFacade.Singleton.dispatcher;
				sty = ComponentModelFacade.Singleton.FindResource(ExtKey) as Style;
			}
			else
			{
				dispatcher = Application.Current.Dispatcher;
				sty = Application.Current.FindResource(ExtKey) as Style;
			}

			switch (ExtKey.ResourceKey)
			{
				case CalculatorThemeKeys.ControlStyle:
					// The style properties are assigned on the dispatcher's thread, and Invoke
					// waits until that is done, so change notifications reach bindings on the UI
					// thread.
					dispatcher.Invoke(() => CEStyle = sty);
					break;
				case CalculatorThemeKeys.ButtonStyle:
					dispatcher.Invoke(() => DigitStyle = sty);
					break;
				case CalculatorThemeKeys.OperationButtonStyle:
					dispatcher.Invoke(() => OPStyle = sty);
					break;
			}
		}

   
		public override void AfterLoad()
		{
			base.AfterLoad();
			SetRightsActivationFlags();

			if (_Property_Locked == true)
			{
				IsLockedBySp = Visibility.Visible;
			}
			else
				IsLockedBySp = Visibility.Collapsed;

			// This must follow the IsLockedBySp update above, because SetLockState skips the
			// rights check while the indicator is visible.
			SetLockState();
			ChangeTheme(XpfThemeManager.CurrentTheme.FullName);
		}

        public override void SimulationOn()
        {
            base.SimulationOn();
			ChangeTheme(XpfThemeManager.CurrentTheme.FullName);
		}

		public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();
			ChangeTheme(XpfThemeManager.CurrentTheme.FullName);
			SetLockState();
        }

        bool IsUsableWithLogin()
        {
            bool usable = false;
            if (_Property_Locked == false)
            {
                usable = UsableAuthorizationWithLogin(Rights);
            }
            return usable;
        }
		#endregion

		#region help methods

		void SetRightsActivationFlags()
		{
			// Always visible
			Rights.ActivationFlags = (Byte)(CkModuleRightsFlags.ShowInCockpit);
		}

		public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
		{
			bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
			try
			{
				// Only names the base class left unhandled are tried. A conversion that throws is
				// traced and leaves the result false, because bReturn is set only after the
				// assignment succeeds.
				if (bReturn == false)
				{
					switch (sInternalPropertyName)
					{
						case "MinValue":
							// Convert.ToInt32 rounds any fractional result of the numeric
							// conversion to a whole number.
							_Property_MinValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(Value));
							bReturn = true;
							break;
						case "MaxValue":
							_Property_MaxValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(Value));
							bReturn = true;
							break;
						case "Locked":
							_Property_Locked = Convert.ToBoolean(Value);

							if (_Property_Locked == true)
							{
								IsLockedBySp = Visibility.Visible;
							}
							else
								IsLockedBySp = Visibility.Collapsed;


							bReturn = true;
							break;
						case "AutoClear":
							_Property_AutoClear = Convert.ToBoolean(Value);
							bReturn = true;
							break;
						case "Format":
							TriggerFormat(Value, ref ErrorMessage);
							bReturn = true;
							break;
						case "Factor":
							_Property_Factor = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(Value));
							bReturn = true;
							break;
						case "SendOnLostFocus":
							// This is a direct cast, so only a boxed bool is accepted; anything
							// else throws and is caught below.
							SendOnLostFocus = (bool)Value;
							bReturn = true;
							break;
                        default:
                            break;
                    }
				}
			}
			catch (Exception Ex)
			{
				SimpleTrace.DebugError(Ex.ToString());
			}
			return bReturn;
		}

		bool TriggerFormat(object value, ref string ErrorMessage)
		{
			bool bReturn = true;
			string Format = null;
			try
			{
				Format = (string)value;
				// Together, the two replacements turn every comma into a dot and leave dots as
				// they are. For example, "#,##0,00" becomes "#.##0.00".
				Format = Format.Replace(".", ",");
				Format = Format.Replace(",", ".");
				// A percent sign in double quotes becomes a backslash-escaped percent sign. A null
				// value throws at the first Replace, is traced, and leaves the stored format
				// unchanged.
				Format = Format.Replace("\"%\"", "\\%");
				_Property_Format = Format;
			}
			catch (Exception Ex)
			{
				bReturn = false;
				SimpleTrace.DebugError(Ex.ToString());
			}

			return bReturn;
		}
		#endregion

		#region data and command

		public override void DataReceivedFromComponentModel(SydefenDataPacket value)
		{
			base.DataReceivedFromComponentModel(value);
			try
			{
				TouchInputValueTCDP data = value as TouchInputValueTCDP;
				if (data != null)
				{
					// Both actions store the value the same way here, and neither sends anything
					// back.
					switch (data.Action)
					{
						case TouchInputValueTCDP.TouchInputPacketAction.SetValue:
							SetReceivedValue(data.Value);
							break;
						case TouchInputValueTCDP.TouchInputPacketAction.SetValueAndToComponent:
							SetReceivedValue(data.Value);
							break;
						default:
							break;
					}
				}
			}
			catch (Exception Ex)
			{
				SimpleTrace.DebugError(Ex.ToString());
			}
		}

        void SetReceivedValue(double value)
        {
            double newValue = 0.0d;
            // Example: with Factor 10, MinValue 0 and MaxValue 100, an incoming 250 shows as 25,
            // while 2000 becomes 200 and is clamped to 100.
            newValue = value / (_Property_Factor == 0.0d ? 1.0d : _Property_Factor);
            newValue = Convert.ToDouble(CheckValueRange(Convert.ToDecimal(newValue)));

            Value = Convert.ToDecimal(newValue);
        }

        void SendValueToComponent(double value)
        {
            TouchInputValueTCDP data = new TouchInputValueTCDP(ID);
            data.Value = value;
            LayerCommunicationFacade.Singleton.SendDataToModel(data);


            // The log shows the scaled value rounded to two decimals, e.g. 250.456 is logged as
            // 250.46.
            LogUserAction("TouchValueChanged", System.Math.Round(value, 2).ToString());
        }

        bool IsUsable()
        {
            return UsableAuthorization(Rights);
        }
        
        #endregion

        #region events

        public void popupCalcEdit1_PopupOpening(object sender, OpenPopupEventArgs e)
        {
            try
            {
				// A locked input cancels the popup and keeps its value; otherwise AutoClear starts
				// the calculator from 0.
				if (bLocked == true) 
				{ e.Cancel = true; }
                if (_Property_AutoClear == true && bLocked==false)
                {
                    Value = 0;
                }

            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        public void popupCalcEdit1_PopupClosed(object sender, ClosePopupEventArgs e)
        {
			try
			{

				if (bLocked == false)
				{
					// If TriggerSendValue has already sent with ByEqual set, this close sends
					// nothing and only resets the flag, so one entry is sent once.
					if (SendedByEqual == false)
					{
						// The calculator's result is clamped, shown, and sent multiplied by
						// Factor. For example, 150 with MaxValue 100 and Factor 10 shows as 100
						// and is sent as 1000.
						decimal oldValue = Convert.ToDecimal(e.EditValue);
						Value = CheckValueRange(oldValue);
						double rangeCheckedvalue = Convert.ToDouble(CheckValueRange(oldValue));
						SendValueToComponent(rangeCheckedvalue * _Property_Factor);
					}
					else
					{
						SendedByEqual = false;
					}
				}

            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        public void popupCalcEdit1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Return sends the editor's current Value, using the rights check alone.
                if (IsUsable() == true && e.Key == Key.Return)
                {
                    decimal oldValue = (sender as PopupCalcEdit).Value;
                    decimal newValue = CheckValueRange(oldValue);
                    Value = newValue;
                    double rangeCheckedValue = Convert.ToDouble(CheckValueRange(newValue));
                    SendValueToComponent(rangeCheckedValue * _Property_Factor);
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }
        bool SendedByEqual = false;
        /// <summary>
        /// Public way to send a value outside the popup's own events, and nothing is sent without
        /// rights. ByEqual marks the send so that the following PopupClosed does not send it again.
        /// </summary>
        public void TriggerSendValue(decimal value, bool ByEqual = false)
        {
            try
            {
                if (IsUsable() == false)
                {
                    return;
                }

                decimal oldValue = value;
                decimal newValue = CheckValueRange(oldValue);
                Value = newValue;
                double rangeCheckedValue = Convert.ToDouble(CheckValueRange(newValue));
                SendValueToComponent(rangeCheckedValue * _Property_Factor);
                // The flag is set only after a successful send, so a failed send does not suppress
                // the next close.
                SendedByEqual = ByEqual;
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        public void popupCalcEdit1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
			HasUsableRight(Rights);
			SetLockState();
        }

		void SetLockState()
		{
			// While the Locked indicator is shown, bLocked is left as it is; otherwise it follows
			// the user's rights.
			if (this.IsLockedBySp != Visibility.Visible)
			{
				if (IsUsable() == true)
				{
					bLocked = false;
				}
				else
				{
					bLocked = true;
				}
			}
		}
		#endregion
		#region subclass
		decimal CheckValueRange(decimal NewValue)
		{
			// Max is applied before min, so if MinValue exceeds MaxValue the result is MinValue.
			// With a range of 0 to 100, 150 gives 100, -5 gives 0, and 42.5 stays 42.5.
			if (NewValue > _Property_MaxValue)
			{
				NewValue = _Property_MaxValue;
			}
			if (NewValue < _Property_MinValue)
			{
				NewValue = _Property_MinValue;
			}
			return NewValue;
		}
		#endregion

		#region dispose
		public override void Dispose()
		{
			base.Dispose();

			// A new delegate over the same method compares equal to the one that was added, so
			// this removes the handler registered in InitStaticProperties, and the static event
			// stops referencing this instance.
			XpfThemeManager.OnThemeChanged -= new XpfThemeManager.ThemeChangedDelegate(XpfThemeManager_OnThemeChanged);
		}
		#endregion
	}
}

/*
 * An editable text field that pushes its text to the component model as a TextEditTCDP packet,
 * either on every change or only when Return is pressed, depending on SendOnEnter. Two lock
 * notions work together: the configurable Lock property, mirrored into IsLockedBySp for display,
 * and the runtime bLocked flag, which combines Lock with the user's rights. InitStaticProperties
 * registers the properties, AfterLoad rebuilds both lock states and forces SendOnEnter on, and
 * later data packets, property triggers and UI events update them. Incoming command packets resend
 * the current text.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.TextEdit
{
    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Graphic;
    using Sydefen.Layer.Communication.Definitions;
    using Sydefen.Layer.Communication.Facade;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class TextEditViewModel : SydefenVisibleComponentViewModel
    {

        #region properties

        #region static properties
        public string _Property_Text { get { return (string)GetValue("Text"); } set { SetValue("Text", value); OnPropertyChanged("_Property_Text"); } }
        public bool _Property_SendOnEnter { get { return (bool)GetValue("SendOnEnter"); } set { SetValue("SendOnEnter", value); } }
        /// <summary>
        /// The value lives under the store key "Lock", and the setter raises no change
        /// notification, so code that changes it also sets IsLockedBySp itself, as TriggerValue
        /// does.
        /// </summary>
        public bool _Property_LockValue { get { return (bool)GetValue("Lock"); } set { SetValue("Lock", value); } }
        #endregion
		#region member

		private readonly object _lock = new object();

        bool _bLocked = false;
        /// <summary>
        /// Runtime lock that PreviewKeyDown checks first. It is derived from Lock and the user's
        /// rights rather than stored as a component property.
        /// </summary>
        public bool bLocked { get { return _bLocked; } set { _bLocked = value; OnPropertyChanged("bLocked"); } }
        #endregion
        #endregion

        #region override ctrl component properties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Text", typeof(string), 0x200, "Textedit");
            // Lock defaults to false and SendOnEnter to true, so a fresh field is unlocked and
            // sends only on Return.
            AddProperty("Lock", typeof(bool), 0, false);
            AddProperty("SendOnEnter", typeof(bool), 0, true);
            BackgroundBrush = SydefenBrushes.Transparent;
            SetRightsActivationFlags();
            if (_Property_LockValue == true)
            {
                IsLockedBySp = Visibility.Visible;
            }
            else
                IsLockedBySp = Visibility.Collapsed;
            Initialize();
        }

        void Initialize()
        {
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }

        void SetRightsActivationFlags()
        {
            // Always visible
            Rights.ActivationFlags = (Byte)(CkModuleRightsFlags.ShowInCockpit);
        }

        #endregion

        #region help methods

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            try
            {
                // Only names the base class left unhandled are tried here, and unknown names fall
                // through with false.
                if (bReturn == false)
                {
                    switch (sInternalPropertyName)
                    {
                        case "SendOnEnter":
                            _Property_SendOnEnter = Convert.ToBoolean(Value);
                            bReturn = true;
                            break;
                        case "Text":
                            // A null value throws here, and the catch below turns that into a
                            // false result and a trace entry.
                            _Property_Text = Value.ToString();
                            bReturn = true;
                            break;
                        case "Lock":
                            _Property_LockValue = Convert.ToBoolean(Value);
                            // Lock has no notification of its own, so the visible lock indicator
                            // is updated alongside it.
                            this.IsLockedBySp = _Property_LockValue == true ? Visibility.Visible : Visibility.Collapsed;
                            bReturn = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
                SimpleTrace.Error("TextEditViewModel: Error changing properties.");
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
                // Packets of any other type are ignored after the base class has seen them.
                TextEditTCDP data = value as TextEditTCDP;
				if (data != null)
				{
					this.SetVisibility(data.Visible);

					// Each field is optional: a null field leaves the current value untouched, so
					// a partial packet updates only what it carries.
					if (data.Text != null)
					{
						_Property_Text = data.Text;
					}
					if(data.LockUsageValue != null)
					{
						// A true lock in the packet locks outright, while a false one falls back
						// to the user's rights, so a user without rights stays locked.
						if (data.LockUsageValue == true)
							bLocked = data.LockUsageValue.Value;
						else
							bLocked = !this.UsableAuthorization(Rights);
					}
					if(data.SendStateAtStartup != null)
					{
						this.SendStateAtStartUp = data.SendStateAtStartup.Value;
					}
				}
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }
		bool SendStateAtStartUp = false;

		public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
		{
			base.CommandReceivedFromComponentModel(value);
			try
			{
				// Any TextEditCommandPacket, whatever it carries, makes the view model resend its
				// current text.
				if (value is TextEditCommandPacket)
				{
					SendTextToComponent(_Property_Text);
				}
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
			}
		}

		void SendEnterToComponent()
        {
            try
            {
                SendTextToComponent(_Property_Text);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        void SendTextToComponent(string text)
        {
            // The packet carries this component's ID, and every send is also written to the
            // user-action log.
            TextEditTCDP data = new TextEditTCDP(ID);
            data.Text = text;
            LayerCommunicationFacade.Singleton.SendDataToModel(data);
            LogUserAction("TextChanged", text.ToString());
        }

        bool IsUsable()
        {
			bool usable = false;
            // When Lock is set the field is unusable regardless of rights; otherwise the rights
            // decide.
            if (_Property_LockValue == false)
            {
				usable = UsableAuthorization(Rights);
            }
			return usable;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Both lock states are rebuilt from the loaded Lock value: the indicator follows Lock,
            // and bLocked ends up true when Lock is set or when the rights check fails.
            if (_Property_LockValue == true)
            {
                IsLockedBySp = Visibility.Visible;
            }
            else
                IsLockedBySp = Visibility.Collapsed;

            SetRightsActivationFlags();
			if (_Property_LockValue == false)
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
			else
			{
				bLocked = _Property_LockValue;
			}

            // SendOnEnter is forced on after every load, whatever value was configured, so only a
            // later trigger can switch the field to sending on each change.
            _Property_SendOnEnter = true;

        }

        public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();
        }

        #endregion

        #region events

        public void TextEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = (sender as TextBox).Text;
            try
            {
                // With SendOnEnter off, every edit is sent immediately, using the TextBox's
                // current text rather than _Property_Text.
                if (_Property_SendOnEnter == false)
                {
                    SendTextToComponent(text);
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        bool IsUsableWithLogin()
        {
			bool usable = false;
            if (_Property_LockValue == false)
            {
                usable = UsableAuthorizationWithLogin(Rights);
            }
            return usable;
        }

        public void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A locked field returns before the login check, so the key is left unhandled
                // here.
                if (bLocked == true)
                {
                    return;
                }

				// Success here requires both that Lock is false and that the rights check with
				// login passes.
				if (IsUsableWithLogin() == true)
				{
					if (_Property_LockValue == false)
					{
						bLocked = false;
					}
					else
					{
						bLocked = true;
					}
					string text = (sender as TextBox).Text;
					// Return sends the text only in send-on-Enter mode; in the other mode
					// TextChanged has already sent each change.
					if (e.Key == Key.Return && _Property_SendOnEnter == true)
					{
						SendTextToComponent(text);
					}
				}
				else
				{
					// A failed login swallows the key, so the text is not changed by this keystroke.
					e.Handled = true;
				}
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        public void TextEdit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
			// The rights check is skipped entirely while Lock is set.
			if(_Property_LockValue == false)		 
			{ this.HasUsableRight(Rights); }
        }
        #endregion
    }
}

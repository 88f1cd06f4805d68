/*
 * View model of a file-picker component. It holds its settings as registered component properties;
 * when its command receives a picked file name, it sends that name to the component model together
 * with the SendFileContent and UseSaveFileDialog settings. InitStaticProperties must run first,
 * because it registers the properties the typed getters cast from and creates the command.
 * AfterLoad and TriggerValue set the lock state: LockOperation drives IsLockedBySp, and when it is
 * off, bLocked follows the authorization check on Rights. TriggerValue lets the base class handle
 * a name first and only then applies this component's own properties.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core.Commands;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using Sydefen.ComponentModel;


namespace Sydefen.ComponentProvider.ViewModelVisible.FilePicker
	{
	public class FilePickerViewModel : SydefenVisibleComponentViewModel
        {
        public DelegateCommand<string> FilePickerCommand
            {
            get;
            private set;
            }


		/// <summary>
		/// Set only by AfterLoad: true when LockOperation is off and the rights check fails, and
		/// left as it was when LockOperation is on.
		/// </summary>
		private bool _bLocked;

		public bool bLocked
			{
			get
				{
				return _bLocked;
				}
			set
				{
				_bLocked = value;
				OnPropertyChanged ("bLocked");
				}
			}


        public string InitialPath
            {
            get
                {
                return (string)(GetValue("InitialPath"));
                }
            set
                {
                SetValue("InitialPath", value);
                OnPropertyChanged("InitialPath");
                }
            }

		public bool SendFileContent
			{
			get
				{
				return (bool)(GetValue ("SendFileContent"));
				}
			set
				{
				SetValue ("SendFileContent", value);
				OnPropertyChanged ("SendFileContent");
				}
			}

		public bool UseSaveFileDialog
			{
			get
				{
				return (bool)(GetValue ("UseSaveFileDialog"));
				}
			set
				{
				SetValue ("UseSaveFileDialog", value);
				OnPropertyChanged ("UseSaveFileDialog");
				}
			}
		public string FileFilter
			{
			get
				{
				return (string)GetValue ("FileFilter");
				}
			set
				{
				SetValue ("FileFilter", value);
				OnPropertyChanged ("FileFilter");
				}
			}
		public bool LockOperation
			{
			get
				{
				return (bool)GetValue ("LockOperation");
				}
			set
				{
				SetValue ("LockOperation", value);
				OnPropertyChanged ("LockOperation");
				}
			}
		public string Text
			{
			get
				{
				return (string)GetValue ("Text");
				}
			set
				{
				SetValue ("Text", value);
				OnPropertyChanged ("Text");
				}
			}

		public FilePickerViewModel ()
			{
			}

		public override void InitStaticProperties ()
			{
			base.InitStaticProperties ();

			base.AddProperty ("InitialPath", typeof (string), 0, String.Empty);
			base.AddProperty ("FileFilter", typeof (string), 0, String.Empty);
			base.AddProperty ("LockOperation", typeof (bool), 0, false);
			base.AddProperty ("Text", typeof (string), 0, String.Empty);
			base.AddProperty ("SendFileContent", typeof (bool), 0, false);
			base.AddProperty ("UseSaveFileDialog", typeof (bool), 0, false);

			base.SetValue ("BackgroundBrush", SydefenBrushes.BlueViolet);
			base.SetValue ("CornerRadius", 10);
		
            // Created here rather than in the constructor, so FilePickerCommand stays null until
            // InitStaticProperties has run.
            this.FilePickerCommand = new DelegateCommand<string>(this.HandleFilePickerCommand);
			base.TextFormat.FontAlignment = TextAlignment.Center;
			this.SetRightsActivationFlags ();

			}

		public override void AfterLoad ()
			{
			base.AfterLoad ();
			this.SetRightsActivationFlags ();


			// The loaded LockOperation value sets the lock overlay; the authorization check below
			// runs only when the operation is not locked.
			base.IsLockedBySp = (LockOperation ? Visibility.Visible : Visibility.Collapsed);

			if (!LockOperation)
				{
				if (base.UsableAuthorization (this.Rights))
					{
					this.bLocked = false;
					}
				else
					{
					this.bLocked = true;
					}
				}

			}


        private void HandleFilePickerCommand (String PickedFile)
            {
			this.SendPickedFileToComponent (PickedFile);
			}


        /// <summary>
        /// Packs the component ID, the file name and both flags into one packet for the model side;
        /// no file is opened or read in this method.
        /// </summary>
        private void SendPickedFileToComponent (String FileName)
            {
			FilePickerTCDP SPFilePickerTCDP = new FilePickerTCDP(base.ID);
			SPFilePickerTCDP.FileName = FileName;
			SPFilePickerTCDP.SendFileContent = this.SendFileContent;
			SPFilePickerTCDP.UseSaveFileDialog = this.UseSaveFileDialog;
			LayerCommunicationFacade.Singleton.SendDataToModel (SPFilePickerTCDP);
			}


		public override bool TriggerValue (string sInternalPropertyName, object Value, ref string ErrorMessage)
			{
			bool bOk = base.TriggerValue (sInternalPropertyName, Value, ref ErrorMessage);

			try
				{
				if (!bOk)
					//wenn die BasisKlasse den Trigger nicht bearbeiten konnte
					{
					// A failed cast in any case throws before bOk is set, so the catch leaves the
					// result false and copies the exception text into ErrorMessage.
					switch (sInternalPropertyName)
						{
						case "InitialPath":
							this.InitialPath = (string)Value;
							bOk = true;
							break;

						case "FileFilter":
							this.FileFilter = (string)Value;
							bOk = true;
							break;

						case "SendFileContent":
							this.SendFileContent = (bool)Value;
							bOk = true;
							break;

						case "UseSaveFileDialog":
							this.UseSaveFileDialog = (bool)Value;
							bOk = true;
							break;

						case ("LockOperation"):
							// A value that is not a bool falls through with bOk still false and no
							// ErrorMessage set.
							if (Value is bool)
								{
								this.LockOperation = (bool)(Value);
								if (this.LockOperation)
									{
									base.IsLockedBySp = Visibility.Visible;
									}
								else
									{
									base.IsLockedBySp = Visibility.Collapsed;
									}
								bOk = true;
								}
							break;

						case ("Text"):
							// A value that is not a string, null included, clears Text and still
							// counts as handled.
							if (Value is string)
								{
								this.Text = Value as string;
								}
							else
								{
								this.Text = String.Empty;
								}
							bOk = true;
							break;
						}
					}
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}

		public override void DataReceivedFromComponentModel (SydefenDataPacket value)
			{
			base.DataReceivedFromComponentModel (value);
			}


        public override void Dispose()
            {
            base.Dispose();

            // Dropping the command releases its delegate, which refers back to this instance.
            this.FilePickerCommand = null;
            }


		private void SetRightsActivationFlags ()
			{
			// Called from both InitStaticProperties and AfterLoad, so Rights carries this flag
			// value before AfterLoad runs its authorization check.
			this.Rights.ActivationFlags = 0x03;
			}
		}
	}

/*
 * A popup editor for a Chirp connection setting. Setting EditValue makes a working copy with
 * Clone(), or a fresh default on null, and FillControl pushes that copy into the controls.
 * GetConnection copies the controls back into the same copy when OK or the test button is pressed,
 * and the EditValue getter returns that copy. The preset combo fills in the server and both ports.
 * The API-key checkbox decides whether user/password or the key field is enabled and which request
 * the test runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.Chirp
{
	public class ConnectionEditor : UserControl
	{
		#region private
		/// <summary>
		/// Working copy read by FillControl and written by GetConnection; the EditValue setter
		/// replaces it.
		/// </summary>
		private Sydefen.Definitions.Chirp.Connection	Config				= new Definitions.Chirp.Connection();
		#endregion

		#region public
		/// <summary>
		/// Host popup that OK and Cancel close; it has to be assigned before either button is
		/// clicked, because both handlers call it directly.
		/// </summary>
		public DevExpress.XtraEditors.PopupContainerEdit		OwnerEdit;
		#endregion

		#region Construction

		public ConnectionEditor()
		{
			InitializeComponent();

			// Items are added as plain strings, and the preset handler matches the selected item
			// by its text, not by its index.
			comboBoxEdit_Preset.Properties.Items.Add(Preset);
			comboBoxEdit_Preset.Properties.Items.Add(Preset_EU);
			comboBoxEdit_Preset.Properties.Items.Add(Preset_US);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The getter hands out the internal copy, so it shows control edits only after
		/// GetConnection has run through OK or the test button.
		/// </summary>
		public Sydefen.Definitions.Chirp.Connection		EditValue
		{
			get
			{
				return Config;
			}
			set
			{
				if(value != null)
				{
					Config = (Definitions.Chirp.Connection)value.Clone();
				}
				else
				{
					Config = new Definitions.Chirp.Connection();
				}

				FillControl();
			}
		}

		#endregion

		/// <summary>
		/// Setting checkEdit_HaveApiKey.Checked only raises CheckedChanged if the value actually
		/// changes, so the enabled states are set here as well to stay correct when it doesn't.
		/// </summary>
		private void FillControl()
		{
			this.textEdit_Server.Text			= Config.Server;
			this.spinEdit_Port.Value			= Config.Port;
			this.spinEdit_PortMqtt.Value		= Config.PortMqtt;
			this.textEdit_User.Text				= Config.User;
			this.textEdit_Password.Text			= Config.Password;
			this.spinEdit_Timeout.Value			= Config.Timeout;
			this.textEdit_LocalIp.Text			= Config.LocalIp;
			this.spinEdit_LocalPort.Value		= Config.LocalPort;
			checkEdit_SSL.Checked				= Config.SSL;
			checkEdit_HaveApiKey.Checked		= Config.UseApiKey;
			textEdit_APIKey.Text				= Config.ApiKey;

			this.textEdit_User.Enabled			= !checkEdit_HaveApiKey.Checked;
			this.textEdit_Password.Enabled		= !checkEdit_HaveApiKey.Checked;
			this.textEdit_APIKey.Enabled		=  checkEdit_HaveApiKey.Checked;
		}

		/// <summary>
		/// Copies the controls into Config. Convert.ToUInt16 and Convert.ToInt16 throw
		/// OverflowException for values outside their range. The port spins are held to 1..65535,
		/// and the timeout and local port spins to the range of their types, so they always fit.
		/// </summary>
		private void GetConnection()
		{
			Config.Server					= Convert.ToString(	textEdit_Server.Text);
			Config.Port						= Convert.ToUInt16(	spinEdit_Port.Value);
			Config.PortMqtt					= Convert.ToUInt16(	spinEdit_PortMqtt.Value);
			Config.User						= Convert.ToString(	textEdit_User.Text);			
			Config.Password					= Convert.ToString(	textEdit_Password.Text);
			Config.Timeout					= Convert.ToInt16(	spinEdit_Timeout.Value);			
			Config.LocalIp					= this.textEdit_LocalIp.Text;
			Config.LocalPort				= Convert.ToUInt16(	spinEdit_LocalPort.Value);			
			Config.SSL						= checkEdit_SSL.Checked;
			Config.UseApiKey				= checkEdit_HaveApiKey.Checked;
			// Both the user/password and the key are always stored; UseApiKey alone decides which
			// of them the test uses.
			Config.ApiKey					= this.textEdit_APIKey.Text;
		}

		#region Event handling

		#region Method "simpleButton1_Click"

		/// <summary>
		/// Runs GetConnection first so the wrapper sees the current input, which also writes that
		/// input into Config even if Cancel follows. Only the bool result is shown; the out values
		/// are discarded.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			GetConnection();

			ComponentUtils.Chirp.ChirpWrapper	Wrapper		= new ComponentUtils.Chirp.ChirpWrapper(Config);

			bool								OkToken		= false;

			// With an API key, success means GetGateways returned true; otherwise it means
			// GetToken returned true.
			if(Config.UseApiKey)
			{
				OkToken = Wrapper.GetGateways(out _, out _, out _);
			}	
			else
			{
				OkToken = Wrapper.GetToken(out _, out _, out _);
			}

			this.labelControl_TestResult.Text = OkToken ? "success." : "failed.";
		}

		#endregion
		#region Method "simpleButton_Ok_Click"

		/// <summary>
		/// Copies the controls into Config before closing, so the owner reads the edited values.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, EventArgs e)
		{
			GetConnection();

			this.OwnerEdit.ClosePopup();
        }

		#endregion
		#region Method "simpleButton_Cancel_Click"

		/// <summary>
		/// Leaves Config as it is, which still includes any values the test button already copied.
		/// </summary>
		private void simpleButton_Cancel_Click(object sender, EventArgs e)
		{
			this.OwnerEdit.CancelPopup();
		}

		#endregion

		#region Method "comboBoxEdit_Preset_SelectedIndexChanged"

		/// <summary>
		/// Only the server and the two ports change; user, password, timeout, local IP and port,
		/// SSL and key keep their current values.
		/// </summary>
		private void comboBoxEdit_Preset_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(comboBoxEdit_Preset.SelectedItem.ToString() == Preset_EU)
			{
				textEdit_Server.Text	= "eu.lora-server.example";
				spinEdit_Port.Value		= 8080;
				spinEdit_PortMqtt.Value = 1883;
			}
			else if(comboBoxEdit_Preset.SelectedItem.ToString() == Preset_US)
			{
				textEdit_Server.Text	= "us.lora-server.example";
				spinEdit_Port.Value		= 8081;
				spinEdit_PortMqtt.Value = 1885;
			}
			else if(comboBoxEdit_Preset.SelectedItem.ToString() == Preset)
			{
				textEdit_Server.Text	= "lora.lora-server.example";
				spinEdit_Port.Value		= 8080;
				spinEdit_PortMqtt.Value = 1883;
			}

		}

		#endregion
		/// <summary>
		/// The key field is enabled only when the box is checked, and user/password only when it is
		/// unchecked.
		/// </summary>
		private void checkEdit_HaveApiKey_CheckedChanged(object sender, EventArgs e)
		{
			this.textEdit_User.Enabled		= !checkEdit_HaveApiKey.Checked;
			this.textEdit_Password.Enabled	= !checkEdit_HaveApiKey.Checked;
			this.textEdit_APIKey.Enabled	=  checkEdit_HaveApiKey.Checked;
		}

		#endregion

		#region Designer

		/// <summary>
		/// These strings are both the combo item text and the values the preset handler compares
		/// against, so renaming one renames the match.
		/// </summary>
		private const string		Preset							= "LoRBaer Default";
		private const string		Preset_EU						= "LoRBaer EU868";
		private const string		Preset_US						= "LoRBaer US915";
		private		DevExpress.XtraEditors.LabelControl labelControl1;
		private		DevExpress.XtraEditors.LabelControl labelControl2;
		private		DevExpress.XtraEditors.TextEdit textEdit_User;
		private		DevExpress.XtraEditors.TextEdit textEdit_Server;
		private		DevExpress.XtraEditors.SpinEdit spinEdit_Port;
		private		DevExpress.XtraEditors.LabelControl labelControl3;
		private		DevExpress.XtraEditors.LabelControl labelControl4;
		private		DevExpress.XtraEditors.TextEdit textEdit_Password;
		private		DevExpress.XtraEditors.SimpleButton simpleButton1;
		private		DevExpress.XtraEditors.LabelControl labelControl5;
		private		DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private		DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private		DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
		private		DevExpress.XtraEditors.LabelControl labelControl6;
		private		DevExpress.XtraEditors.LabelControl labelControl7;
		private		DevExpress.XtraEditors.SpinEdit spinEdit_LocalPort;
		private		DevExpress.XtraEditors.TextEdit textEdit_LocalIp;
		private		DevExpress.XtraEditors.LabelControl labelControl8;
		private		DevExpress.XtraEditors.CheckEdit checkEdit_SSL;
		private		DevExpress.XtraEditors.LabelControl labelControl_TestResult;
		private		DevExpress.XtraEditors.SpinEdit spinEdit_PortMqtt;
		private		DevExpress.XtraEditors.LabelControl labelControl9;
		private		DevExpress.XtraEditors.LabelControl labelControl10;
		private		DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Preset;
		private		DevExpress.XtraEditors.CheckEdit checkEdit_HaveApiKey;
		private		DevExpress.XtraEditors.TextEdit textEdit_APIKey;
		private		DevExpress.XtraEditors.LabelControl labelControl11;
private System.ComponentModel.IContainer components = null;

		#region Method "Dispose"

		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Method "InitializeComponent"

		/// <summary>
		/// Sets the spin ranges that keep GetConnection's conversions in range: ports 1..65535,
		/// local port 0..65535, and timeout -32768..32767 to match Int16. The API key and password
		/// fields mask their input with '*'.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionEditor));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl_TestResult = new DevExpress.XtraEditors.LabelControl();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.textEdit_APIKey = new DevExpress.XtraEditors.TextEdit();
			this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
			this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
			this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
			this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_LocalPort = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_LocalIp = new DevExpress.XtraEditors.TextEdit();
			this.checkEdit_SSL = new DevExpress.XtraEditors.CheckEdit();
			this.spinEdit_PortMqtt = new DevExpress.XtraEditors.SpinEdit();
			this.comboBoxEdit_Preset = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkEdit_HaveApiKey = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_APIKey.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_LocalIp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SSL.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_PortMqtt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Preset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_HaveApiKey.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// simpleButton1
			// 
			resources.ApplyResources(this.simpleButton1, "simpleButton1");
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// simpleButton_Cancel
			// 
			resources.ApplyResources(this.simpleButton_Cancel, "simpleButton_Cancel");
			this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_Ok
			// 
			resources.ApplyResources(this.simpleButton_Ok, "simpleButton_Ok");
			this.simpleButton_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// labelControl_TestResult
			// 
			resources.ApplyResources(this.labelControl_TestResult, "labelControl_TestResult");
			this.labelControl_TestResult.Name = "labelControl_TestResult";
			// 
			// labelControl9
			// 
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.Name = "labelControl9";
			// 
			// labelControl10
			// 
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// labelControl11
			// 
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.Name = "labelControl11";
			// 
			// textEdit_APIKey
			// 
			resources.ApplyResources(this.textEdit_APIKey, "textEdit_APIKey");
			this.textEdit_APIKey.Name = "textEdit_APIKey";
			this.textEdit_APIKey.Properties.PasswordChar = '*';
			// 
			// textEdit_User
			// 
			resources.ApplyResources(this.textEdit_User, "textEdit_User");
			this.textEdit_User.Name = "textEdit_User";
			// 
			// textEdit_Server
			// 
			resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
			this.textEdit_Server.Name = "textEdit_Server";
			// 
			// spinEdit_Port
			// 
			resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
			this.spinEdit_Port.Name = "spinEdit_Port";
			this.spinEdit_Port.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spinEdit_Port.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// textEdit_Password
			// 
			resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
			this.textEdit_Password.Name = "textEdit_Password";
			this.textEdit_Password.Properties.PasswordChar = '*';
			// 
			// spinEdit_Timeout
			// 
			resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
			this.spinEdit_Timeout.Name = "spinEdit_Timeout";
			this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
			// 
			// spinEdit_LocalPort
			// 
			resources.ApplyResources(this.spinEdit_LocalPort, "spinEdit_LocalPort");
			this.spinEdit_LocalPort.Name = "spinEdit_LocalPort";
			this.spinEdit_LocalPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spinEdit_LocalPort.Properties.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			// 
			// textEdit_LocalIp
			// 
			resources.ApplyResources(this.textEdit_LocalIp, "textEdit_LocalIp");
			this.textEdit_LocalIp.Name = "textEdit_LocalIp";
			// 
			// checkEdit_SSL
			// 
			resources.ApplyResources(this.checkEdit_SSL, "checkEdit_SSL");
			this.checkEdit_SSL.Name = "checkEdit_SSL";
			this.checkEdit_SSL.Properties.Caption = resources.GetString("checkEdit_SSL.Properties.Caption");
			this.checkEdit_SSL.Properties.DisplayValueChecked = resources.GetString("checkEdit_SSL.Properties.DisplayValueChecked");
			this.checkEdit_SSL.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SSL.Properties.DisplayValueGrayed");
			this.checkEdit_SSL.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SSL.Properties.DisplayValueUnchecked");
			this.checkEdit_SSL.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SSL.Properties.GlyphVerticalAlignment")));
			// 
			// spinEdit_PortMqtt
			// 
			resources.ApplyResources(this.spinEdit_PortMqtt, "spinEdit_PortMqtt");
			this.spinEdit_PortMqtt.Name = "spinEdit_PortMqtt";
			this.spinEdit_PortMqtt.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spinEdit_PortMqtt.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// comboBoxEdit_Preset
			// 
			resources.ApplyResources(this.comboBoxEdit_Preset, "comboBoxEdit_Preset");
			this.comboBoxEdit_Preset.Name = "comboBoxEdit_Preset";
			this.comboBoxEdit_Preset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_Preset.Properties.Buttons"))))});
			this.comboBoxEdit_Preset.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Preset_SelectedIndexChanged);
			// 
			// checkEdit_HaveApiKey
			// 
			resources.ApplyResources(this.checkEdit_HaveApiKey, "checkEdit_HaveApiKey");
			this.checkEdit_HaveApiKey.Name = "checkEdit_HaveApiKey";
			this.checkEdit_HaveApiKey.Properties.Caption = resources.GetString("checkEdit_HaveApiKey.Properties.Caption");
			this.checkEdit_HaveApiKey.Properties.DisplayValueChecked = resources.GetString("checkEdit_HaveApiKey.Properties.DisplayValueChecked");
			this.checkEdit_HaveApiKey.Properties.DisplayValueGrayed = resources.GetString("checkEdit_HaveApiKey.Properties.DisplayValueGrayed");
			this.checkEdit_HaveApiKey.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_HaveApiKey.Properties.DisplayValueUnchecked");
			this.checkEdit_HaveApiKey.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_HaveApiKey.Properties.GlyphVerticalAlignment")));
			this.checkEdit_HaveApiKey.CheckedChanged += new System.EventHandler(this.checkEdit_HaveApiKey_CheckedChanged);
			// 
			// ConnectionEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textEdit_APIKey);
			this.Controls.Add(this.labelControl11);
			this.Controls.Add(this.checkEdit_HaveApiKey);
			this.Controls.Add(this.comboBoxEdit_Preset);
			this.Controls.Add(this.labelControl10);
			this.Controls.Add(this.spinEdit_PortMqtt);
			this.Controls.Add(this.labelControl9);
			this.Controls.Add(this.labelControl_TestResult);
			this.Controls.Add(this.checkEdit_SSL);
			this.Controls.Add(this.labelControl7);
			this.Controls.Add(this.spinEdit_LocalPort);
			this.Controls.Add(this.textEdit_LocalIp);
			this.Controls.Add(this.labelControl8);
			this.Controls.Add(this.spinEdit_Timeout);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.simpleButton_Ok);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.textEdit_Password);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.spinEdit_Port);
			this.Controls.Add(this.textEdit_Server);
			this.Controls.Add(this.textEdit_User);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Name = "ConnectionEditor";
			((System.ComponentModel.ISupportInitialize)(this.textEdit_APIKey.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_LocalIp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SSL.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_PortMqtt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Preset.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_HaveApiKey.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion
	}
}

/*
 * Shows a popup panel for choosing a CAN driver and an IXXAT device and channel, editing a private
 * copy of a DriverAndDeviceConfig. Setting EditValue clones the incoming config into Config and
 * pushes it into the controls through FillControl. The search button fills the channel combo and
 * _IxxatChannels, and picking an entry parses serial and channel into the labels. OK copies the
 * checkboxes and labels back into Config and closes OwnerEdit's popup, while Cancel cancels it, so
 * OwnerEdit must be assigned before either button is used.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using							Sydefen.Definitions.CanBus;
using                           Sydefen.Resources;
using							Sydefen.Utils;
using							Sydefen.ComponentUtils.CanBus;
using                           System.Collections.Generic;

namespace Sydefen.Editors.CanBus
{
    // The driver enum; the namespace Sydefen.Driver would hide it here.
    using Driver = Sydefen.Definitions.CanBus.Driver;

	public class DriverUserControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		public  DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.CheckEdit chkSontheim;
		private DevExpress.XtraEditors.CheckEdit chkIxxat;
		private DevExpress.XtraTab.XtraTabControl tabCrtlService;
		private DevExpress.XtraTab.XtraTabPage tabPage_Ixxat;
		private DevExpress.XtraEditors.LabelControl lblIncomingHeadLine;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraTab.XtraTabPage tabPage_Sontheim;
		private DevExpress.XtraEditors.LabelControl lblOutgoingHeadLine;
		private DevExpress.XtraEditors.CheckEdit chkPeak;
		private DevExpress.XtraTab.XtraTabPage tabPage_Peak;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl lblIxxatChannel;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl lblIxxatSerial;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl lblIxxatDescription;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.ComboBoxEdit cmbIxxatChannels;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Search;
		/// <summary>
		/// Working copy of the configuration; because the EditValue setter stores a clone, edits
		/// here stay off the caller's object until the caller reads EditValue back.
		/// </summary>
		private DriverAndDeviceConfig				Config = new DriverAndDeviceConfig();
		/// <summary>
		/// Maps each combo entry text, in the form "serial (channel)", to its device description;
		/// replaced by RefreshIxxatDevices and looked up on every combo selection change.
		/// </summary>
		private Dictionary<string, string>          _IxxatChannels = new Dictionary<string, string>();

		public DriverUserControl()
		{
			InitializeComponent();
		}

		public DriverAndDeviceConfig EditValue
		{
			get { return Config; }
			set
			{
				// A null value gives a fresh default config, so FillControl always has an object
				// to read.
				if (value != null)
				{
					Config = (DriverAndDeviceConfig)value.Clone();
				}
				else
				{
					Config = new DriverAndDeviceConfig();
				}
				FillControl();
			}
		}

        private void RefreshIxxatDevices()
        {
            string errMessage = "";
            // GetAllDevices runs before anything is cleared, so if it throws, the dictionary and
            // the combo keep their previous content.
            try
            {
                _IxxatChannels = IxxatSupport.GetAllDevices(out errMessage);
                cmbIxxatChannels.Properties.Items.Clear();
                cmbIxxatChannels.Properties.Items.AddRange(_IxxatChannels.Keys);
                if (cmbIxxatChannels.Properties.Items.Count > 0)
                {
                    // Selecting the first entry raises SelectedIndexChanged, which fills the
                    // serial, description and channel labels from it.
                    cmbIxxatChannels.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                MsgBoxes.Error(VisualRes.CAN_IXXAT_DRIVER_ERROR);
            }
        }

		private void FillControl()
		{
			chkIxxat.Checked     = (Config.Driver == Driver.Ixxat);
			chkSontheim.Checked  = (Config.Driver == Driver.Sontheim);
            // Builds the same "serial (channel)" text the combo entries use; the labels are then
            // set straight from Config, so they show the stored values even when no entry matches.
            cmbIxxatChannels.SelectedItem = Config.IxxatDeviceSerial + " (" + Config.IxxatChannel + ")";
            lblIxxatDescription.Text = Config.IxxatDeviceDescription;
            lblIxxatSerial.Text = Config.IxxatDeviceSerial;
            lblIxxatChannel.Text = Config.IxxatChannel.ToString();
		}

        private void button_Search_Click(object sender, EventArgs e)
        {
            RefreshIxxatDevices();
        }
		private void button_OK_Click(object sender, EventArgs e)
		{
			// If neither checkbox is checked, Config.Driver keeps its previous value.
			if (chkIxxat.Checked)
			{
				Config.Driver    = Driver.Ixxat;
			}
			else if (chkSontheim.Checked)
			{
				Config.Driver    = Driver.Sontheim;
			}
            // Device fields come from the labels, not from the combo, so they hold whatever the
            // last selection or FillControl put there.
            Config.IxxatDeviceSerial = Convert.ToString(lblIxxatSerial.Text);
            Config.IxxatDeviceDescription = Convert.ToString(lblIxxatDescription.Text);
            byte channel = 0;
            // On a failed parse the channel stays 0, e.g. an empty label or "300", which overflows
            // a byte.
            byte.TryParse(lblIxxatChannel.Text, out channel);
            Config.IxxatChannel = channel;
            OwnerEdit.ClosePopup();
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			OwnerEdit.CancelPopup();
		}

		private void ShowSelectedOptionsTab()
		{
			if (chkIxxat.Checked)
			{
                tabCrtlService.SelectedTabPage = tabPage_Ixxat;
			}
			else if (chkSontheim.Checked)
			{
                tabCrtlService.SelectedTabPage = tabPage_Sontheim;
			}
		}

		private void chkProwl_CheckedChanged(object sender, EventArgs e)
		{
			// Only the checking side acts, so that unchecking chkSontheim here does not switch the
			// tab again.
			if (chkIxxat.Checked)
			{
				chkSontheim.Checked   = false;
				ShowSelectedOptionsTab();
			}
		}

		private void chkPushover_CheckedChanged(object sender, EventArgs e)
		{
			if (chkSontheim.Checked)
			{
				chkIxxat.Checked   = false;
				ShowSelectedOptionsTab();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows-Formular-Designer generierter Code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sydefen.Editors.CanBus.DriverUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkPeak = new DevExpress.XtraEditors.CheckEdit();
            this.chkSontheim = new DevExpress.XtraEditors.CheckEdit();
            this.chkIxxat = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_Ixxat = new DevExpress.XtraTab.XtraTabPage();
            this.cmbIxxatChannels = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblIxxatChannel = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_Search = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.lblIxxatSerial = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lblIxxatDescription = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lblIncomingHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Sontheim = new DevExpress.XtraTab.XtraTabPage();
            this.lblOutgoingHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Peak = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();

            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkPeak.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSontheim.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIxxat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_Ixxat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIxxatChannels.Properties)).BeginInit();
            this.tabPage_Sontheim.SuspendLayout();
            this.tabPage_Peak.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);

            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkPeak);
            this.groupBox1.Controls.Add(this.chkSontheim);
            this.groupBox1.Controls.Add(this.chkIxxat);
            this.groupBox1.Name = "groupBox1";
            // 
            // chkPeak
            // 
            resources.ApplyResources(this.chkPeak, "chkPeak");
            this.chkPeak.Name = "chkPeak";
            this.chkPeak.Properties.Caption = resources.GetString("chkPeak.Properties.Caption");
            this.chkPeak.Properties.DisplayValueChecked = resources.GetString("chkPeak.Properties.DisplayValueChecked");
            this.chkPeak.Properties.DisplayValueGrayed = resources.GetString("chkPeak.Properties.DisplayValueGrayed");
            this.chkPeak.Properties.DisplayValueUnchecked = resources.GetString("chkPeak.Properties.DisplayValueUnchecked");
            this.chkPeak.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkPeak.Properties.GlyphVerticalAlignment")));
            this.chkPeak.Properties.RadioGroupIndex = 1;
            this.chkPeak.TabStop = false;
            // 
            // chkSontheim
            // 
            resources.ApplyResources(this.chkSontheim, "chkSontheim");
            this.chkSontheim.Name = "chkSontheim";
            this.chkSontheim.Properties.Caption = resources.GetString("chkSontheim.Properties.Caption");
            this.chkSontheim.Properties.DisplayValueChecked = resources.GetString("chkSontheim.Properties.DisplayValueChecked");
            this.chkSontheim.Properties.DisplayValueGrayed = resources.GetString("chkSontheim.Properties.DisplayValueGrayed");
            this.chkSontheim.Properties.DisplayValueUnchecked = resources.GetString("chkSontheim.Properties.DisplayValueUnchecked");
            this.chkSontheim.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkSontheim.Properties.GlyphVerticalAlignment")));
            this.chkSontheim.Properties.RadioGroupIndex = 1;
            this.chkSontheim.TabStop = false;
            this.chkSontheim.CheckedChanged += new System.EventHandler(this.chkPushover_CheckedChanged);
            // 
            // chkIxxat
            // 
            resources.ApplyResources(this.chkIxxat, "chkIxxat");
            this.chkIxxat.Name = "chkIxxat";
            this.chkIxxat.Properties.Caption = resources.GetString("chkIxxat.Properties.Caption");
            this.chkIxxat.Properties.DisplayValueChecked = resources.GetString("chkIxxat.Properties.DisplayValueChecked");
            this.chkIxxat.Properties.DisplayValueGrayed = resources.GetString("chkIxxat.Properties.DisplayValueGrayed");
            this.chkIxxat.Properties.DisplayValueUnchecked = resources.GetString("chkIxxat.Properties.DisplayValueUnchecked");
            this.chkIxxat.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkIxxat.Properties.GlyphVerticalAlignment")));
            this.chkIxxat.Properties.RadioGroupIndex = 1;
            this.chkIxxat.TabStop = false;
            this.chkIxxat.CheckedChanged += new System.EventHandler(this.chkProwl_CheckedChanged);
 
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_Ixxat;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_Ixxat,
            this.tabPage_Sontheim,
            this.tabPage_Peak});
            // 
            // tabPage_Ixxat
            // 
            resources.ApplyResources(this.tabPage_Ixxat, "tabPage_Ixxat");
            this.tabPage_Ixxat.Controls.Add(this.cmbIxxatChannels);
            this.tabPage_Ixxat.Controls.Add(this.lblIxxatChannel);
            this.tabPage_Ixxat.Controls.Add(this.simpleButton_Search);            
            this.tabPage_Ixxat.Controls.Add(this.labelControl7);
            this.tabPage_Ixxat.Controls.Add(this.lblIxxatSerial);
            this.tabPage_Ixxat.Controls.Add(this.labelControl5);
            this.tabPage_Ixxat.Controls.Add(this.lblIxxatDescription);
            this.tabPage_Ixxat.Controls.Add(this.labelControl3);
            this.tabPage_Ixxat.Controls.Add(this.lblIncomingHeadLine);
            this.tabPage_Ixxat.Controls.Add(this.labelControl2);
            this.tabPage_Ixxat.Name = "tabPage_Ixxat";
            // 
            // cmbIxxatChannels
            // 
            resources.ApplyResources(this.cmbIxxatChannels, "cmbIxxatChannels");
            this.cmbIxxatChannels.Name = "cmbIxxatChannels";
            this.cmbIxxatChannels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbIxxatChannels.Properties.Buttons")))),
            });
            this.cmbIxxatChannels.Properties.Items.AddRange(new object[] {
            resources.GetString("cmbIxxatChannels.Properties.Items")});
            this.cmbIxxatChannels.SelectedIndexChanged += new System.EventHandler(this.cmbIxxatChannels_SelectedIndexChanged);

            // 
            // lblIxxatChannel
            // 
            resources.ApplyResources(this.lblIxxatChannel, "lblIxxatChannel");
            this.lblIxxatChannel.Name = "lblIxxatChannel";
            // 
            // simpleButton_Search
            // 
            resources.ApplyResources(this.simpleButton_Search, "simpleButton_Search");
            this.simpleButton_Search.Name = "simpleButton_Search";
            this.simpleButton_Search.Click += new System.EventHandler(this.button_Search_Click);
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // lblIxxatSerial
            // 
            resources.ApplyResources(this.lblIxxatSerial, "lblIxxatSerial");
            this.lblIxxatSerial.Name = "lblIxxatSerial";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // lblIxxatDescription
            // 
            resources.ApplyResources(this.lblIxxatDescription, "lblIxxatDescription");
            this.lblIxxatDescription.Name = "lblIxxatDescription";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // lblIncomingHeadLine
            // 
            resources.ApplyResources(this.lblIncomingHeadLine, "lblIncomingHeadLine");
            this.lblIncomingHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblIncomingHeadLine.Appearance.Font")));
            this.lblIncomingHeadLine.Appearance.Options.UseFont = true;
            this.lblIncomingHeadLine.Name = "lblIncomingHeadLine";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // tabPage_Sontheim
            // 
            resources.ApplyResources(this.tabPage_Sontheim, "tabPage_Sontheim");
            this.tabPage_Sontheim.Controls.Add(this.lblOutgoingHeadLine);
            this.tabPage_Sontheim.Name = "tabPage_Sontheim";
            this.tabPage_Sontheim.PageEnabled = false;
            // 
            // lblOutgoingHeadLine
            // 
            resources.ApplyResources(this.lblOutgoingHeadLine, "lblOutgoingHeadLine");
            this.lblOutgoingHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblOutgoingHeadLine.Appearance.Font")));
            this.lblOutgoingHeadLine.Appearance.Options.UseFont = true;
            this.lblOutgoingHeadLine.Name = "lblOutgoingHeadLine";

            // 
            // tabPage_Peak
            // 
            resources.ApplyResources(this.tabPage_Peak, "tabPage_Peak");
            this.tabPage_Peak.Controls.Add(this.labelControl1);
            this.tabPage_Peak.Name = "tabPage_Peak";
            this.tabPage_Peak.PageEnabled = false;
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Name = "labelControl1";

			// 
			// DriverUserControl
			// 
			resources.ApplyResources(this, "$this");

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Cancel);

			this.Name = "DriverUserControl";

			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkPeak.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSontheim.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIxxat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_Ixxat.ResumeLayout(false);
            this.tabPage_Ixxat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIxxatChannels.Properties)).EndInit();
            this.tabPage_Sontheim.ResumeLayout(false);
            this.tabPage_Sontheim.PerformLayout();
            this.tabPage_Peak.ResumeLayout(false);
            this.tabPage_Peak.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
		private void button1_Click(object sender, EventArgs e)
		{
			cmbIxxatChannels.SelectedIndex = 0;
		}

		private void button2_Click(object sender, EventArgs e)
		{
            cmbIxxatChannels.SelectedIndex = 1;
		}

		private void button3_Click(object sender, EventArgs e)
		{
            cmbIxxatChannels.SelectedIndex = 2;
		}

		private void button4_Click(object sender, EventArgs e)
		{
            cmbIxxatChannels.SelectedIndex = 3;
		}

		private void cmbIxxatChannels_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Entries not found in the dictionary leave the labels unchanged.
            if (_IxxatChannels.ContainsKey((string)cmbIxxatChannels.SelectedItem))
            {
                lblIxxatDescription.Text = _IxxatChannels[(string)cmbIxxatChannels.SelectedItem];                
                // For "HW12 (1)" the split gives "HW12 " and "1)", so the serial becomes "HW12"
                // and the channel "1"; without a '(' the channel label keeps its old text.
                string[] lines = ((string)cmbIxxatChannels.SelectedItem).Split('(');
                lblIxxatSerial.Text = lines[0].TrimEnd();
                if (lines.Length == 2)
                {
                    lblIxxatChannel.Text = lines[1].Replace(")","");
                }
            }
		}
	}
}

/*
 * Settings page for the client's autostart options: the login user and password, the two WCF
 * server addresses with their bindings, flags for window and page behaviour, viewer interaction
 * options and the auto-logoff timeout. The host calls SetPageValues with a Hashtable keyed by
 * setting paths to fill the controls. It later calls GetPageChanges to read them back into a new
 * Hashtable under the same keys. The password is written back only when the user edited it, which
 * is tracked through bPWChanged and a guard flag that silences the change event while the page
 * loads a placeholder. The two buttons overwrite the server addresses, either with local defaults
 * or with values from a dialog.
 */
#region

using DevExpress.XtraEditors;
using Sydefen.Client.UI.ProgramSettings;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Settings;
using Sydefen.Definitions.WCF;
using Sydefen.UI;
using Sydefen.UI.Resources;
using Sydefen.Utils.Settings;
using Sydefen.Utils.UserManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

#endregion

namespace Sydefen.Client.UI;

/// <summary>
///     Summary description for AutostartPage.
/// </summary>
public class AutostartPage : XtraUserControl, IConfigurationSettingsPage
{
	private CheckBox cbMaximize;
	private CheckBox cbHideMenu;
	private Label lbUser;
	private Label lbPW;
	private TextBox tbUser;
	private TextBox tbPW;
	private TextBox tbServerAddress;
	private Label lbProjPath;
	private TextBox tbStartPage;
	private Label label1;
	private Label label3;
	private ComboBoxEdit cbServerBinding;
	private GroupControl groupControl1;
	private ComboBoxEdit cbServerCommunicationBinding;
	private Label label4;
	private Label label2;
	private TextBox tbServerCommunicationAddress;
	private SimpleButton btnResetAutostart;
	private Label label5;
	private CheckBox cbFitPageToWindow;
	private CheckBox cbWindowStyleNone;
	private CheckBox cbShowScaleBar;
	private SimpleButton btnSetServer;
	private CheckBox chkScaleToFit;
	private CheckBox chkPan;
	private CheckBox chkZoomIn;
	private CheckBox chkScrollbarsVisibility;
	private Label label6;
	private SpinEdit spinEditAutoLogOff;
	private CheckBox chkShowNetViewer;
	private IUIFacade _UIFacade;
	/// <summary>
	/// Set by any user edit of tbPW. GetPageChanges writes the password keys only while this is
	/// true, and clears it afterwards.
	/// </summary>
	private bool bPWChanged;

	/// <summary>
	/// True only while SetPageValues writes the placeholder password, so tbPW_TextChanged does not
	/// count that write as a user edit.
	/// </summary>
	private bool PreventSettingPWHasChanged;

	#region IConfigurationSettingsPage Members

	public IUIFacade UIFacade
	{
		set { _UIFacade = value; }
	}

	public Control GetControl()
	{
		return this;
	}

	public string GetTitle()
	{
		return Text;
	}

	public event ApplyDelegate OnApply;

	public string SolutionBasePath
	{
		set { _SolutionBasePath = value; }
	}

	#endregion

	#region I.Net Designer generated code

	/// <summary>
	///     Required designer variable.
	/// </summary>
	private readonly IContainer components = new Container();
	/// <summary>
	/// Start folder for the open-file dialog in cmdBrowse_Click; it stays empty until the host sets
	/// SolutionBasePath.
	/// </summary>
	private string _SolutionBasePath = string.Empty;

	public AutostartPage()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		// Default start page shown until SetPageValues replaces it with the stored PageID.
		tbStartPage.Text = "4195328";
		// Runs in the constructor so both binding lists are filled before SetPageValues selects
		// items by name.
		FillServerBindings();
	}

	private void FillServerBindings()
	{
		StringList BindingList = WCFDef.GetBindings();

		foreach (var sBinding in BindingList)
		{
			cbServerBinding.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(sBinding));
		}

		foreach (var sBinding in BindingList)
		{
			cbServerCommunicationBinding.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(sBinding));
		}
	}

	/// <summary>
	///     Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		base.Dispose(disposing);
	}

	#region Component Designer

	/// <summary>
	///     Required method for Designer support - do not modify
	///     the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutostartPage));
		cbServerBinding = new DevExpress.XtraEditors.ComboBoxEdit();
		label3 = new System.Windows.Forms.Label();
		lbProjPath = new System.Windows.Forms.Label();
		tbServerAddress = new System.Windows.Forms.TextBox();
		tbPW = new System.Windows.Forms.TextBox();
		tbStartPage = new System.Windows.Forms.TextBox();
		tbUser = new System.Windows.Forms.TextBox();
		lbPW = new System.Windows.Forms.Label();
		label1 = new System.Windows.Forms.Label();
		lbUser = new System.Windows.Forms.Label();
		cbHideMenu = new System.Windows.Forms.CheckBox();
		cbMaximize = new System.Windows.Forms.CheckBox();
		groupControl1 = new DevExpress.XtraEditors.GroupControl();
		chkShowNetViewer = new System.Windows.Forms.CheckBox();
		spinEditAutoLogOff = new DevExpress.XtraEditors.SpinEdit();
		label6 = new System.Windows.Forms.Label();
		chkScrollbarsVisibility = new System.Windows.Forms.CheckBox();
		chkScaleToFit = new System.Windows.Forms.CheckBox();
		chkPan = new System.Windows.Forms.CheckBox();
		chkZoomIn = new System.Windows.Forms.CheckBox();
		btnSetServer = new DevExpress.XtraEditors.SimpleButton();
		label5 = new System.Windows.Forms.Label();
		cbFitPageToWindow = new System.Windows.Forms.CheckBox();
		cbWindowStyleNone = new System.Windows.Forms.CheckBox();
		cbShowScaleBar = new System.Windows.Forms.CheckBox();
		btnResetAutostart = new DevExpress.XtraEditors.SimpleButton();
		cbServerCommunicationBinding = new DevExpress.XtraEditors.ComboBoxEdit();
		label4 = new System.Windows.Forms.Label();
		label2 = new System.Windows.Forms.Label();
		tbServerCommunicationAddress = new System.Windows.Forms.TextBox();
		((System.ComponentModel.ISupportInitialize)(cbServerBinding.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(groupControl1)).BeginInit();
		groupControl1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(spinEditAutoLogOff.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(cbServerCommunicationBinding.Properties)).BeginInit();
		SuspendLayout();
		resources.ApplyResources(cbServerBinding, "cbServerBinding");
		cbServerBinding.Name = "cbServerBinding";
		cbServerBinding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cbServerBinding.Properties.Buttons")) });
		cbServerBinding.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		resources.ApplyResources(label3, "label3");
		label3.Name = "label3";
		resources.ApplyResources(lbProjPath, "lbProjPath");
		lbProjPath.Name = "lbProjPath";
		resources.ApplyResources(tbServerAddress, "tbServerAddress");
		tbServerAddress.Name = "tbServerAddress";
		tbServerAddress.ReadOnly = true;
		resources.ApplyResources(tbPW, "tbPW");
		tbPW.Name = "tbPW";
		tbPW.TextChanged += tbPW_TextChanged;
		resources.ApplyResources(tbStartPage, "tbStartPage");
		tbStartPage.Name = "tbStartPage";
		resources.ApplyResources(tbUser, "tbUser");
		tbUser.Name = "tbUser";
		resources.ApplyResources(lbPW, "lbPW");
		lbPW.Name = "lbPW";
		resources.ApplyResources(label1, "label1");
		label1.Name = "label1";
		resources.ApplyResources(lbUser, "lbUser");
		lbUser.Name = "lbUser";
		resources.ApplyResources(cbHideMenu, "cbHideMenu");
		cbHideMenu.Name = "cbHideMenu";
		resources.ApplyResources(cbMaximize, "cbMaximize");
		cbMaximize.Name = "cbMaximize";
		groupControl1.Controls.Add(chkShowNetViewer);
		groupControl1.Controls.Add(spinEditAutoLogOff);
		groupControl1.Controls.Add(label6);
		groupControl1.Controls.Add(chkScrollbarsVisibility);
		groupControl1.Controls.Add(chkScaleToFit);
		groupControl1.Controls.Add(chkPan);
		groupControl1.Controls.Add(chkZoomIn);
		groupControl1.Controls.Add(btnSetServer);
		groupControl1.Controls.Add(label5);
		groupControl1.Controls.Add(cbFitPageToWindow);
		groupControl1.Controls.Add(cbWindowStyleNone);
		groupControl1.Controls.Add(cbShowScaleBar);
		groupControl1.Controls.Add(btnResetAutostart);
		groupControl1.Controls.Add(cbServerCommunicationBinding);
		groupControl1.Controls.Add(cbServerBinding);
		groupControl1.Controls.Add(label4);
		groupControl1.Controls.Add(label3);
		groupControl1.Controls.Add(label2);
		groupControl1.Controls.Add(tbServerCommunicationAddress);
		groupControl1.Controls.Add(cbMaximize);
		groupControl1.Controls.Add(tbServerAddress);
		groupControl1.Controls.Add(cbHideMenu);
		groupControl1.Controls.Add(tbPW);
		groupControl1.Controls.Add(lbUser);
		groupControl1.Controls.Add(tbStartPage);
		groupControl1.Controls.Add(label1);
		groupControl1.Controls.Add(tbUser);
		groupControl1.Controls.Add(lbPW);
		groupControl1.Controls.Add(lbProjPath);
		resources.ApplyResources(groupControl1, "groupControl1");
		groupControl1.Name = "groupControl1";
		resources.ApplyResources(chkShowNetViewer, "chkShowNetViewer");
		chkShowNetViewer.Name = "chkShowNetViewer";
		resources.ApplyResources(spinEditAutoLogOff, "spinEditAutoLogOff");
		spinEditAutoLogOff.Name = "spinEditAutoLogOff";
		spinEditAutoLogOff.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
		spinEditAutoLogOff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
		spinEditAutoLogOff.Properties.Mask.EditMask = resources.GetString("spinEditAutoLogOff.Properties.Mask.EditMask");
		spinEditAutoLogOff.Properties.MaxValue = new decimal(new int[] { 500, 0, 0, 0 });
		resources.ApplyResources(label6, "label6");
		label6.Name = "label6";
		resources.ApplyResources(chkScrollbarsVisibility, "chkScrollbarsVisibility");
		chkScrollbarsVisibility.Name = "chkScrollbarsVisibility";
		resources.ApplyResources(chkScaleToFit, "chkScaleToFit");
		chkScaleToFit.Name = "chkScaleToFit";
		resources.ApplyResources(chkPan, "chkPan");
		chkPan.Name = "chkPan";
		resources.ApplyResources(chkZoomIn, "chkZoomIn");
		chkZoomIn.Name = "chkZoomIn";
		resources.ApplyResources(btnSetServer, "btnSetServer");
		btnSetServer.Name = "btnSetServer";
		btnSetServer.Click += btnSetServer_Click;
		resources.ApplyResources(label5, "label5");
		label5.Name = "label5";
		resources.ApplyResources(cbFitPageToWindow, "cbFitPageToWindow");
		cbFitPageToWindow.Name = "cbFitPageToWindow";
		resources.ApplyResources(cbWindowStyleNone, "cbWindowStyleNone");
		cbWindowStyleNone.Name = "cbWindowStyleNone";
		resources.ApplyResources(cbShowScaleBar, "cbShowScaleBar");
		cbShowScaleBar.Name = "cbShowScaleBar";
		resources.ApplyResources(btnResetAutostart, "btnResetAutostart");
		btnResetAutostart.Name = "btnResetAutostart";
		btnResetAutostart.Click += btnResetAutostart_Click;
		resources.ApplyResources(cbServerCommunicationBinding, "cbServerCommunicationBinding");
		cbServerCommunicationBinding.Name = "cbServerCommunicationBinding";
		cbServerCommunicationBinding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cbServerCommunicationBinding.Properties.Buttons")) });
		cbServerCommunicationBinding.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		resources.ApplyResources(label4, "label4");
		label4.Name = "label4";
		resources.ApplyResources(label2, "label2");
		label2.Name = "label2";
		resources.ApplyResources(tbServerCommunicationAddress, "tbServerCommunicationAddress");
		tbServerCommunicationAddress.Name = "tbServerCommunicationAddress";
		tbServerCommunicationAddress.ReadOnly = true;
		Controls.Add(groupControl1);
		Name = "AutostartPage";
		resources.ApplyResources(this, "$this");
		((System.ComponentModel.ISupportInitialize)(cbServerBinding.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(groupControl1)).EndInit();
		groupControl1.ResumeLayout(false);
		groupControl1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(spinEditAutoLogOff.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(cbServerCommunicationBinding.Properties)).EndInit();
		ResumeLayout(false);
	}

	private void tbPort_Validating(object sender, CancelEventArgs e)
	{
		try
		{
			// Convert.ToUInt16 throws on empty, non-numeric or out-of-range text (for example
			// 70000, which is above 65535). Setting Cancel then keeps focus in the box.
			Convert.ToUInt16(((TextBox)sender).Text);
		}
		catch (Exception exc)
		{
			Console.WriteLine(exc.Message);
			e.Cancel = true;
		}
	}

	private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
	{
		TextBox tb = (TextBox)sender;
		// Swallows every key except digits, backspace (8) and Enter (13).
		if (!char.IsNumber(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 13)
		{
			e.Handled = true;
		}
	}

	private void cmdBrowse_Click(object sender, EventArgs e)
	{
		IUIFacade UIFacade = new UIFacadeImpl();

		string sSolutionPath = string.Empty;
		DialogResult DialogResult = UIFacade.GetOpenFile(UIElementTitle.OPEN_SOLUTION_TITLE, Sydefen.Resources.FileFilter.OPEN_SOLUTION_FILTER, _SolutionBasePath, ref sSolutionPath);

		// The chosen path is taken only when the dialog returns OK and the file exists; otherwise
		// tbServerAddress keeps its text.
		if (DialogResult == DialogResult.OK)
		{
			if (File.Exists(sSolutionPath))
			{
				tbServerAddress.Text = sSolutionPath;
			}
		}
	}

	#endregion

	#endregion

	#region Methods

	private void tbPW_TextChanged(object sender, EventArgs e)
	{
		if (PreventSettingPWHasChanged == false)
		{
			bPWChanged = true;
		}
	}

	public void SetPageValues(Hashtable htValues)
	{
		// The user name is stored packed. FromDataPackage turns it into display text, and
		// GetPageChanges repacks it with ToDataPackage.
		tbUser.Text = UMUtils.FromDataPackage((string)htValues["Startup/DATA1"]);

		tbServerAddress.Text = (string)htValues["Startup/WcfServerAddress"];
		cbServerBinding.SelectedItem = (string)htValues["Startup/WcfServerBinding"];

		tbServerCommunicationAddress.Text = (string)htValues["Startup/WcfServerCommunicationAddress"];
		cbServerCommunicationBinding.SelectedItem = (string)htValues["Startup/WcfServerCommunicationBinding"];
		// Convert.ToBoolean turns a missing key (null) into false, whereas the direct (Boolean)
		// and (int) unboxing below throws if a key is missing or holds another type.
		cbMaximize.Checked = Convert.ToBoolean(htValues["Common/AutoStart/Maximized"]);
		cbHideMenu.Checked = Convert.ToBoolean(htValues["Common/AutoStart/HiddenMenu"]);
		cbWindowStyleNone.Checked = Convert.ToBoolean(htValues["Common/AutoStart/WindowStyleNone"]);
		cbShowScaleBar.Checked = Convert.ToBoolean(htValues["Common/AutoStart/ShowScaleBar"]);
		cbFitPageToWindow.Checked = Convert.ToBoolean(htValues["Common/AutoStart/FitPageSizeToWindow"]);
		tbStartPage.Text = (string)htValues["Common/AutoStart/PageID"];
		chkZoomIn.Checked = (Boolean)htValues["UserInterface/ZoomIn"];
		chkPan.Checked = (Boolean)htValues["UserInterface/Pan"];
		chkScaleToFit.Checked = (Boolean)htValues["UserInterface/ScaleToFit"];
		chkScrollbarsVisibility.Checked = (Boolean)htValues["UserInterface/ScrollbarsEnabled"];

		string sUserPackage = (string)htValues["Startup/DATA2"];

		// The stored password is not put into the box. When one exists, three spaces stand in for
		// it so the field looks filled.
		if (string.IsNullOrEmpty(sUserPackage) == false)
		{
			PreventSettingPWHasChanged = true;

			try
			{
				tbPW.Text = "   ";
			}
			finally
			{
				// Reset in finally so that a throwing assignment cannot leave later edits ignored.
				PreventSettingPWHasChanged = false;
			}
		}

		spinEditAutoLogOff.EditValue = (int)htValues["Startup/AutoLogoffTimeout"];
	}

	public Hashtable GetPageChanges()
	{
		Hashtable ht = new Hashtable();

		string sUser = UMUtils.ToDataPackage(tbUser.Text);

		ht["Startup/DATA1"] = sUser;

		// Without a user edit the password keys are left out of the table, so the placeholder
		// spaces are never saved as a password.
		if (bPWChanged)
		{
			string sPW;

			// Example: a cleared box saves DATA2 as empty and a user package built from the user
			// name and an empty password. Any other text is packed by both ToDataExPackage and
			// ToUserPackage.
			if (tbPW.Text != string.Empty)
			{
				sPW = UMUtils.ToDataExPackage(tbPW.Text);
				ht["Startup/UserPackage"] = UMUtils.ToUserPackage(GetUserNameNonNull(), tbPW.Text);
			}
			else
			{
				sPW = string.Empty;
				ht["Startup/UserPackage"] = UMUtils.ToUserPackage(GetUserNameNonNull(), string.Empty);
			}

			ht["Startup/DATA2"] = sPW;

			bPWChanged = false;
		}

		ht["Startup/WcfServerAddress"] = tbServerAddress.Text;
		ht["Startup/WcfServerBinding"] = cbServerBinding.SelectedItem;

		ht["Startup/WcfServerCommunicationAddress"] = tbServerCommunicationAddress.Text;
		ht["Startup/WcfServerCommunicationBinding"] = cbServerCommunicationBinding.SelectedItem;

		ht["Common/AutoStart/Maximized"] = cbMaximize.Checked;
		ht["Common/AutoStart/HiddenMenu"] = cbHideMenu.Checked;

		ht["Common/AutoStart/FitPageSizeToWindow"] = cbFitPageToWindow.Checked;
		ht["Common/AutoStart/ShowScaleBar"] = cbShowScaleBar.Checked;
		ht["Common/AutoStart/WindowStyleNone"] = cbWindowStyleNone.Checked;

		// The same server address text is written under both WcfServerAddress and SolutionFile.
		ht["Common/AutoStart/SolutionFile"] = tbServerAddress.Text;
		ht["Common/AutoStart/PageID"] = tbStartPage.Text;

		ht["UserInterface/ZoomIn"] = chkZoomIn.Checked;
		ht["UserInterface/Pan"] = chkPan.Checked;
		ht["UserInterface/ScaleToFit"] = chkScaleToFit.Checked;
		// The scroll-bar choice is not put in the returned table; it goes straight to the settings
		// singleton when GetPageChanges runs.
		ClientConfigSettingsManager.Singleton.SetScrollBarsEnabled(chkScrollbarsVisibility.Checked);

		// The spin editor set up in InitializeComponent caps this value at 500.
		ht["Startup/AutoLogoffTimeout"] = Convert.ToInt32(spinEditAutoLogOff.EditValue);

		return ht;
	}

	private string GetUserNameNonNull()
	{
		string sUser = tbUser.Text;

		if (sUser == null)
		{
			sUser = String.Empty;
		}

		return sUser;
	}

	private void btnResetAutostart_Click(object sender, EventArgs e)
	{
		// Restores local defaults: the download service on port 9960 and the services endpoint on
		// port 9959, both using NetTcpBinding.
		tbServerAddress.Text = "net.tcp://127.0.0.1:9960/Sydefen.DownloadService";
		cbServerBinding.SelectedItem = "System.ServiceModel.NetTcpBinding";



		tbServerCommunicationAddress.Text = "net.tcp://127.0.0.1:9959/Sydefen.Services";
		cbServerCommunicationBinding.SelectedItem = "System.ServiceModel.NetTcpBinding";
	}

	private void btnSetServer_Click(object sender, EventArgs e)
	{
		AutoStartServerSettingsDialog dlg = new AutoStartServerSettingsDialog
		{
			Owner = ParentForm
		};

		// Both addresses use the dialog's ServerIP with its separate download and communication
		// ports. Both bindings are set to NetTcpBinding to match the net.tcp scheme.
		if (dlg.ShowDialog() == DialogResult.OK)
		{
			tbServerAddress.Text = $"net.tcp://{dlg.ServerIP}:{dlg.DownloadPort}/Sydefen.DownloadService";
			tbServerCommunicationAddress.Text = $"net.tcp://{dlg.ServerIP}:{dlg.CommunicationPort}/Sydefen.Services";

			cbServerCommunicationBinding.SelectedItem = "System.ServiceModel.NetTcpBinding";
			cbServerBinding.SelectedItem = "System.ServiceModel.NetTcpBinding";
		}
	}

	void IConfigurationSettingsPage.Reload()
	{
	}

	public void SetChanges(Hashtable ht)
	{

	}

	#endregion
}

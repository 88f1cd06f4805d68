/*
 * Edits a SonosPlayerProperty in a dialog. The EditValue setter keeps the Clone result and copies
 * its name, unique device name and MAC address into three text boxes. The getter writes the box
 * contents back onto that stored copy before returning it. A SonosDiscovery raises
 * TopologyChanged, and the handler rebuilds the tree list from its players. Apply copies the
 * focused row into the text boxes. Closing the form unsubscribes from discovery and drops it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Sonos;
using Sydefen.Utils.Sonos;

namespace Sydefen.Editors.Sonos
{
	/// <summary>
	/// Editor für die SonosPlayerProperty
	/// </summary>
	public class SonosPlayerPropertyEditorForm : XtraForm
	{
		#region Constructor

		public SonosPlayerPropertyEditorForm()
		{
			InitializeComponent();

			// Removing the handler before adding it means this form is subscribed at most once.
			discovery.TopologyChanged -= discovery_TopologyChanged;
			discovery.TopologyChanged += discovery_TopologyChanged;
		}
		#endregion

		#region private Members

		/// <summary>
		/// This stays null until EditValue is set. If EditValue is read first,
		/// GetSelectedSonosPlayer throws inside its try, the exception is logged, and null is
		/// returned.
		/// </summary>
		private SonosPlayerProperty _sonosPlayerProperty;
		/// <summary>
		/// Sonos Player Discovery
		/// </summary>
		private SonosDiscovery discovery = new SonosDiscovery();
		#endregion

		#region public Properties
		/// <summary>
		/// Editor-Wert
		/// </summary>
		public SonosPlayerProperty EditValue
		{
			// The text boxes are pulled into the stored copy on every read, so edits made in the
			// dialog appear in the returned value.
			get { GetSelectedSonosPlayer(); return _sonosPlayerProperty; }
			// The value is cast with as, so a Clone result of another type leaves the field null.
			// A null value throws before SetSelectedSonosPlayer runs.
			set { _sonosPlayerProperty = value.Clone() as SonosPlayerProperty; SetSelectedSonosPlayer(); }
		}
		#endregion

		#region private Methods


		/// <summary>
		/// GetSelectedSonosPlayer
		/// </summary>
		private void GetSelectedSonosPlayer()
		{
			try
			{
				// A null edit value becomes an empty string. A non-string value becomes null
				// through as.
				_sonosPlayerProperty.MacAddress = txtMacAddress.EditValue == null ? string.Empty : txtMacAddress.EditValue as string;
				_sonosPlayerProperty.Name = txtName.EditValue == null ? string.Empty : txtName.EditValue as string;
				_sonosPlayerProperty.UniqueDeviceName = txtUniqueDeviceID.EditValue == null ? string.Empty : txtUniqueDeviceID.EditValue as string;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// SetSelectedSonosPlayer
		/// </summary>
		private void SetSelectedSonosPlayer()
		{
			try
			{
				txtName.EditValue = _sonosPlayerProperty.Name;
				txtUniqueDeviceID.EditValue = _sonosPlayerProperty.UniqueDeviceName;
				txtMacAddress.EditValue = _sonosPlayerProperty.MacAddress;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#region MemoryTreeList
		/// <summary>
		/// Topology of the SonosDiscovery has changed
		/// </summary>
		private void discovery_TopologyChanged()
		{
			try
			{
				// Invoke runs the rebuild on the thread that owns the form and blocks the raising
				// thread until it finishes. Clearing first keeps only the current players in the
				// list.
				Invoke(new MethodInvoker(() =>
				{
					treeList1.Nodes.Clear();

					foreach (SonosPlayer player in discovery.Players)
					{
						AddPlayerToList(player);
					}
				}));
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// PLayer zur Liste hinzufügen
		/// </summary>
		/// <param name="player"></param>
		private void AddPlayerToList(SonosPlayer player)
		{
			try
			{
				// Nodes.Add assigns values to columns by position. The order must therefore stay
				// name, unique device ID, MAC, matching the column order in InitializeComponent.
				var valArray = new object[] { player.Name, player.UUID, GetMacFromUUID(player.UUID) };
				treeList1.Nodes.Add(valArray);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// MAC-Adresse aus der UUID ermitteln
		/// </summary>
		/// <param name="UUID"></param>
		/// <returns></returns>
		private string GetMacFromUUID(string UUID)
		{
			string result = string.Empty;
			try
			{
				// This drops the first seven characters, so "ABCDEFG123" yields "123". A shorter
				// or null UUID throws; the exception is logged and an empty string is returned.
				result = UUID.Substring(7);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return result;
		}


		#endregion

		#region Event Handlers
		/// <summary>
		/// Suche nach Playern starten
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDiscovery_Click(object sender, EventArgs e)
		{
			discovery.StartScan();
		}

		/// <summary>
		/// Apply: Daten aus selektierter Node lesen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnApply_Click(object sender, EventArgs e)
		{
			try
			{
				TreeListNode selectedNode = treeList1.FocusedNode;
				// Without a focused row the text boxes keep their current values.
				if (selectedNode != null)
				{
					// Values are read by each column's AbsoluteIndex, which lines up with the
					// positional array built in AddPlayerToList.
					txtName.EditValue = (selectedNode.GetValue(tcName.AbsoluteIndex) as string);
					txtUniqueDeviceID.EditValue = (selectedNode.GetValue(tcUniqueDeviceID.AbsoluteIndex) as string);
					txtMacAddress.EditValue = (selectedNode.GetValue(tcMacAddress.AbsoluteIndex) as string);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Form closes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SonosPlayerPropertyEditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Once closed, discovery is null, so btnDiscovery_Click would fail if it ran after
			// this point.
			discovery.TopologyChanged -= discovery_TopologyChanged;
			discovery = null;
		}
		#endregion

		#endregion

		#region Dynamic Code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; discovery is released in the
			// FormClosed handler instead.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SonosPlayerPropertyEditorForm));
			btnOkay = new SimpleButton();
			btnCancel = new SimpleButton();
			btnDiscovery = new SimpleButton();
			btnApply = new SimpleButton();
			treeList1 = new DevExpress.XtraTreeList.TreeList();
			tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemTextEdit1 = new RepositoryItemTextEdit();
			tcUniqueDeviceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			tcMacAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemCalcEdit1 = new RepositoryItemCalcEdit();
			repositoryItemTextEdit2 = new RepositoryItemTextEdit();
			repositoryItemTextEdit3 = new RepositoryItemTextEdit();
			repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
			repositoryItemComboBox1 = new RepositoryItemComboBox();
			repositoryItemComboBox2 = new RepositoryItemComboBox();
			repositoryItemColorEdit1 = new RepositoryItemColorEdit();
			repositoryItemSpinEdit1 = new RepositoryItemSpinEdit();
			repositoryItemCheckEdit2 = new RepositoryItemCheckEdit();
			repositoryItemCheckEdit3 = new RepositoryItemCheckEdit();
			grpSelectedPlayer = new GroupBox();
			labelControl2 = new LabelControl();
			txtMacAddress = new TextEdit();
			labelControl1 = new LabelControl();
			txtUniqueDeviceID = new TextEdit();
			lblMasterPIN = new LabelControl();
			txtName = new TextEdit();
			((ISupportInitialize)treeList1).BeginInit();
			((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
			((ISupportInitialize)repositoryItemCalcEdit1).BeginInit();
			((ISupportInitialize)repositoryItemTextEdit2).BeginInit();
			((ISupportInitialize)repositoryItemTextEdit3).BeginInit();
			((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
			((ISupportInitialize)repositoryItemComboBox1).BeginInit();
			((ISupportInitialize)repositoryItemComboBox2).BeginInit();
			((ISupportInitialize)repositoryItemColorEdit1).BeginInit();
			((ISupportInitialize)repositoryItemSpinEdit1).BeginInit();
			((ISupportInitialize)repositoryItemCheckEdit2).BeginInit();
			((ISupportInitialize)repositoryItemCheckEdit3).BeginInit();
			grpSelectedPlayer.SuspendLayout();
			((ISupportInitialize)txtMacAddress.Properties).BeginInit();
			((ISupportInitialize)txtUniqueDeviceID.Properties).BeginInit();
			((ISupportInitialize)txtName.Properties).BeginInit();
			SuspendLayout();
			// 
			// btnOkay
			// 
			resources.ApplyResources(btnOkay, "btnOkay");
			btnOkay.DialogResult = DialogResult.OK;
			btnOkay.ImageOptions.ImageIndex = (int)resources.GetObject("btnOkay.ImageOptions.ImageIndex");
			btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.ImageOptions.ImageIndex = (int)resources.GetObject("btnCancel.ImageOptions.ImageIndex");
			btnCancel.Name = "btnCancel";
			// 
			// btnDiscovery
			// 
			resources.ApplyResources(btnDiscovery, "btnDiscovery");
			btnDiscovery.ImageOptions.ImageIndex = (int)resources.GetObject("btnDiscovery.ImageOptions.ImageIndex");
			btnDiscovery.Name = "btnDiscovery";
			btnDiscovery.Click += btnDiscovery_Click;
			// 
			// btnApply
			// 
			resources.ApplyResources(btnApply, "btnApply");
			btnApply.ImageOptions.ImageIndex = (int)resources.GetObject("btnApply.ImageOptions.ImageIndex");
			btnApply.Name = "btnApply";
			btnApply.Click += btnApply_Click;
			// 
			// treeList1
			// 
			resources.ApplyResources(treeList1, "treeList1");
			treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcUniqueDeviceID, tcMacAddress });
			treeList1.Name = "treeList1";
			treeList1.OptionsBehavior.PopulateServiceColumns = true;
			treeList1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1, repositoryItemCalcEdit1, repositoryItemTextEdit2, repositoryItemTextEdit3, repositoryItemCheckEdit1, repositoryItemComboBox1, repositoryItemComboBox2, repositoryItemColorEdit1, repositoryItemSpinEdit1, repositoryItemCheckEdit2, repositoryItemCheckEdit3 });
			// 
			// tcName
			// 
			resources.ApplyResources(tcName, "tcName");
			tcName.ColumnEdit = repositoryItemTextEdit1;
			tcName.FieldName = "treeListColumn1";
			tcName.ImageOptions.ImageIndex = (int)resources.GetObject("tcName.ImageOptions.ImageIndex");
			tcName.Name = "tcName";
			tcName.OptionsColumn.AllowMove = false;
			tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
			repositoryItemTextEdit1.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemTextEdit1.Mask.AutoComplete");
			repositoryItemTextEdit1.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.BeepOnError");
			repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
			repositoryItemTextEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank");
			repositoryItemTextEdit1.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemTextEdit1.Mask.MaskType");
			repositoryItemTextEdit1.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemTextEdit1.Mask.PlaceHolder");
			repositoryItemTextEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral");
			repositoryItemTextEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders");
			repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat");
			repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// tcUniqueDeviceID
			// 
			resources.ApplyResources(tcUniqueDeviceID, "tcUniqueDeviceID");
			tcUniqueDeviceID.FieldName = "Unique Device ID";
			tcUniqueDeviceID.ImageOptions.ImageIndex = (int)resources.GetObject("tcUniqueDeviceID.ImageOptions.ImageIndex");
			tcUniqueDeviceID.Name = "tcUniqueDeviceID";
			// 
			// tcMacAddress
			// 
			resources.ApplyResources(tcMacAddress, "tcMacAddress");
			tcMacAddress.FieldName = "MAC Address";
			tcMacAddress.ImageOptions.ImageIndex = (int)resources.GetObject("tcMacAddress.ImageOptions.ImageIndex");
			tcMacAddress.Name = "tcMacAddress";
			// 
			// repositoryItemCalcEdit1
			// 
			resources.ApplyResources(repositoryItemCalcEdit1, "repositoryItemCalcEdit1");
			repositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemCalcEdit1.Buttons")) });
			repositoryItemCalcEdit1.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemCalcEdit1.Mask.AutoComplete");
			repositoryItemCalcEdit1.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemCalcEdit1.Mask.BeepOnError");
			repositoryItemCalcEdit1.Mask.EditMask = resources.GetString("repositoryItemCalcEdit1.Mask.EditMask");
			repositoryItemCalcEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemCalcEdit1.Mask.IgnoreMaskBlank");
			repositoryItemCalcEdit1.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemCalcEdit1.Mask.MaskType");
			repositoryItemCalcEdit1.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemCalcEdit1.Mask.PlaceHolder");
			repositoryItemCalcEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemCalcEdit1.Mask.SaveLiteral");
			repositoryItemCalcEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemCalcEdit1.Mask.ShowPlaceHolders");
			repositoryItemCalcEdit1.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemCalcEdit1.Mask.UseMaskAsDisplayFormat");
			repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(repositoryItemTextEdit2, "repositoryItemTextEdit2");
			repositoryItemTextEdit2.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemTextEdit2.Mask.AutoComplete");
			repositoryItemTextEdit2.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.BeepOnError");
			repositoryItemTextEdit2.Mask.EditMask = resources.GetString("repositoryItemTextEdit2.Mask.EditMask");
			repositoryItemTextEdit2.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.IgnoreMaskBlank");
			repositoryItemTextEdit2.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemTextEdit2.Mask.MaskType");
			repositoryItemTextEdit2.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemTextEdit2.Mask.PlaceHolder");
			repositoryItemTextEdit2.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.SaveLiteral");
			repositoryItemTextEdit2.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.ShowPlaceHolders");
			repositoryItemTextEdit2.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.UseMaskAsDisplayFormat");
			repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// repositoryItemTextEdit3
			// 
			resources.ApplyResources(repositoryItemTextEdit3, "repositoryItemTextEdit3");
			repositoryItemTextEdit3.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemTextEdit3.Mask.AutoComplete");
			repositoryItemTextEdit3.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemTextEdit3.Mask.BeepOnError");
			repositoryItemTextEdit3.Mask.EditMask = resources.GetString("repositoryItemTextEdit3.Mask.EditMask");
			repositoryItemTextEdit3.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemTextEdit3.Mask.IgnoreMaskBlank");
			repositoryItemTextEdit3.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemTextEdit3.Mask.MaskType");
			repositoryItemTextEdit3.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemTextEdit3.Mask.PlaceHolder");
			repositoryItemTextEdit3.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemTextEdit3.Mask.SaveLiteral");
			repositoryItemTextEdit3.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemTextEdit3.Mask.ShowPlaceHolders");
			repositoryItemTextEdit3.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemTextEdit3.Mask.UseMaskAsDisplayFormat");
			repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
			repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons")) });
			repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// repositoryItemComboBox2
			// 
			resources.ApplyResources(repositoryItemComboBox2, "repositoryItemComboBox2");
			repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemComboBox2.Buttons")) });
			repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemColorEdit1
			// 
			resources.ApplyResources(repositoryItemColorEdit1, "repositoryItemColorEdit1");
			repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemColorEdit1.Buttons")) });
			repositoryItemColorEdit1.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemColorEdit1.Mask.AutoComplete");
			repositoryItemColorEdit1.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.BeepOnError");
			repositoryItemColorEdit1.Mask.EditMask = resources.GetString("repositoryItemColorEdit1.Mask.EditMask");
			repositoryItemColorEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.IgnoreMaskBlank");
			repositoryItemColorEdit1.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemColorEdit1.Mask.MaskType");
			repositoryItemColorEdit1.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemColorEdit1.Mask.PlaceHolder");
			repositoryItemColorEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.SaveLiteral");
			repositoryItemColorEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.ShowPlaceHolders");
			repositoryItemColorEdit1.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemColorEdit1.Mask.UseMaskAsDisplayFormat");
			repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			repositoryItemSpinEdit1.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("repositoryItemSpinEdit1.Mask.AutoComplete");
			repositoryItemSpinEdit1.Mask.BeepOnError = (bool)resources.GetObject("repositoryItemSpinEdit1.Mask.BeepOnError");
			repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
			repositoryItemSpinEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemSpinEdit1.Mask.IgnoreMaskBlank");
			repositoryItemSpinEdit1.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType");
			repositoryItemSpinEdit1.Mask.PlaceHolder = (char)resources.GetObject("repositoryItemSpinEdit1.Mask.PlaceHolder");
			repositoryItemSpinEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemSpinEdit1.Mask.SaveLiteral");
			repositoryItemSpinEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemSpinEdit1.Mask.ShowPlaceHolders");
			repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat");
			repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// repositoryItemCheckEdit2
			// 
			resources.ApplyResources(repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
			repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			// 
			// repositoryItemCheckEdit3
			// 
			resources.ApplyResources(repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
			repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
			// 
			// grpSelectedPlayer
			// 
			resources.ApplyResources(grpSelectedPlayer, "grpSelectedPlayer");
			grpSelectedPlayer.Controls.Add(labelControl2);
			grpSelectedPlayer.Controls.Add(txtMacAddress);
			grpSelectedPlayer.Controls.Add(labelControl1);
			grpSelectedPlayer.Controls.Add(txtUniqueDeviceID);
			grpSelectedPlayer.Controls.Add(lblMasterPIN);
			grpSelectedPlayer.Controls.Add(txtName);
			grpSelectedPlayer.Name = "grpSelectedPlayer";
			grpSelectedPlayer.TabStop = false;
			// 
			// labelControl2
			// 
			resources.ApplyResources(labelControl2, "labelControl2");
			labelControl2.Name = "labelControl2";
			// 
			// txtMacAddress
			// 
			resources.ApplyResources(txtMacAddress, "txtMacAddress");
			txtMacAddress.Name = "txtMacAddress";
			txtMacAddress.Properties.AccessibleDescription = resources.GetString("txtMacAddress.Properties.AccessibleDescription");
			txtMacAddress.Properties.AccessibleName = resources.GetString("txtMacAddress.Properties.AccessibleName");
			txtMacAddress.Properties.AutoHeight = (bool)resources.GetObject("txtMacAddress.Properties.AutoHeight");
			txtMacAddress.Properties.EditFormat.FormatType = FormatType.Numeric;
			txtMacAddress.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("txtMacAddress.Properties.Mask.AutoComplete");
			txtMacAddress.Properties.Mask.BeepOnError = (bool)resources.GetObject("txtMacAddress.Properties.Mask.BeepOnError");
			txtMacAddress.Properties.Mask.EditMask = resources.GetString("txtMacAddress.Properties.Mask.EditMask");
			txtMacAddress.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("txtMacAddress.Properties.Mask.IgnoreMaskBlank");
			txtMacAddress.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("txtMacAddress.Properties.Mask.MaskType");
			txtMacAddress.Properties.Mask.PlaceHolder = (char)resources.GetObject("txtMacAddress.Properties.Mask.PlaceHolder");
			txtMacAddress.Properties.Mask.SaveLiteral = (bool)resources.GetObject("txtMacAddress.Properties.Mask.SaveLiteral");
			txtMacAddress.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("txtMacAddress.Properties.Mask.ShowPlaceHolders");
			txtMacAddress.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("txtMacAddress.Properties.Mask.UseMaskAsDisplayFormat");
			txtMacAddress.Properties.NullValuePrompt = resources.GetString("txtMacAddress.Properties.NullValuePrompt");
			txtMacAddress.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("txtMacAddress.Properties.NullValuePromptShowForEmptyValue");
			// 
			// labelControl1
			// 
			resources.ApplyResources(labelControl1, "labelControl1");
			labelControl1.Name = "labelControl1";
			// 
			// txtUniqueDeviceID
			// 
			resources.ApplyResources(txtUniqueDeviceID, "txtUniqueDeviceID");
			txtUniqueDeviceID.Name = "txtUniqueDeviceID";
			txtUniqueDeviceID.Properties.AccessibleDescription = resources.GetString("txtUniqueDeviceID.Properties.AccessibleDescription");
			txtUniqueDeviceID.Properties.AccessibleName = resources.GetString("txtUniqueDeviceID.Properties.AccessibleName");
			txtUniqueDeviceID.Properties.AutoHeight = (bool)resources.GetObject("txtUniqueDeviceID.Properties.AutoHeight");
			txtUniqueDeviceID.Properties.EditFormat.FormatType = FormatType.Numeric;
			txtUniqueDeviceID.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("txtUniqueDeviceID.Properties.Mask.AutoComplete");
			txtUniqueDeviceID.Properties.Mask.BeepOnError = (bool)resources.GetObject("txtUniqueDeviceID.Properties.Mask.BeepOnError");
			txtUniqueDeviceID.Properties.Mask.EditMask = resources.GetString("txtUniqueDeviceID.Properties.Mask.EditMask");
			txtUniqueDeviceID.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("txtUniqueDeviceID.Properties.Mask.IgnoreMaskBlank");
			txtUniqueDeviceID.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("txtUniqueDeviceID.Properties.Mask.MaskType");
			txtUniqueDeviceID.Properties.Mask.PlaceHolder = (char)resources.GetObject("txtUniqueDeviceID.Properties.Mask.PlaceHolder");
			txtUniqueDeviceID.Properties.Mask.SaveLiteral = (bool)resources.GetObject("txtUniqueDeviceID.Properties.Mask.SaveLiteral");
			txtUniqueDeviceID.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("txtUniqueDeviceID.Properties.Mask.ShowPlaceHolders");
			txtUniqueDeviceID.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("txtUniqueDeviceID.Properties.Mask.UseMaskAsDisplayFormat");
			txtUniqueDeviceID.Properties.NullValuePrompt = resources.GetString("txtUniqueDeviceID.Properties.NullValuePrompt");
			txtUniqueDeviceID.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("txtUniqueDeviceID.Properties.NullValuePromptShowForEmptyValue");
			// 
			// lblMasterPIN
			// 
			resources.ApplyResources(lblMasterPIN, "lblMasterPIN");
			lblMasterPIN.Name = "lblMasterPIN";
			// 
			// txtName
			// 
			resources.ApplyResources(txtName, "txtName");
			txtName.Name = "txtName";
			txtName.Properties.AccessibleDescription = resources.GetString("txtName.Properties.AccessibleDescription");
			txtName.Properties.AccessibleName = resources.GetString("txtName.Properties.AccessibleName");
			txtName.Properties.AutoHeight = (bool)resources.GetObject("txtName.Properties.AutoHeight");
			txtName.Properties.EditFormat.FormatType = FormatType.Numeric;
			txtName.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("txtName.Properties.Mask.AutoComplete");
			txtName.Properties.Mask.BeepOnError = (bool)resources.GetObject("txtName.Properties.Mask.BeepOnError");
			txtName.Properties.Mask.EditMask = resources.GetString("txtName.Properties.Mask.EditMask");
			txtName.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("txtName.Properties.Mask.IgnoreMaskBlank");
			txtName.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("txtName.Properties.Mask.MaskType");
			txtName.Properties.Mask.PlaceHolder = (char)resources.GetObject("txtName.Properties.Mask.PlaceHolder");
			txtName.Properties.Mask.SaveLiteral = (bool)resources.GetObject("txtName.Properties.Mask.SaveLiteral");
			txtName.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("txtName.Properties.Mask.ShowPlaceHolders");
			txtName.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("txtName.Properties.Mask.UseMaskAsDisplayFormat");
			txtName.Properties.NullValuePrompt = resources.GetString("txtName.Properties.NullValuePrompt");
			txtName.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("txtName.Properties.NullValuePromptShowForEmptyValue");
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(grpSelectedPlayer);
			Controls.Add(treeList1);
			Controls.Add(btnApply);
			Controls.Add(btnDiscovery);
			Controls.Add(btnOkay);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Name = "SonosPlayerPropertyEditorForm";
			FormClosed += SonosPlayerPropertyEditorForm_FormClosed;
			((ISupportInitialize)treeList1).EndInit();
			((ISupportInitialize)repositoryItemTextEdit1).EndInit();
			((ISupportInitialize)repositoryItemCalcEdit1).EndInit();
			((ISupportInitialize)repositoryItemTextEdit2).EndInit();
			((ISupportInitialize)repositoryItemTextEdit3).EndInit();
			((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
			((ISupportInitialize)repositoryItemComboBox1).EndInit();
			((ISupportInitialize)repositoryItemComboBox2).EndInit();
			((ISupportInitialize)repositoryItemColorEdit1).EndInit();
			((ISupportInitialize)repositoryItemSpinEdit1).EndInit();
			((ISupportInitialize)repositoryItemCheckEdit2).EndInit();
			((ISupportInitialize)repositoryItemCheckEdit3).EndInit();
			grpSelectedPlayer.ResumeLayout(false);
			grpSelectedPlayer.PerformLayout();
			((ISupportInitialize)txtMacAddress.Properties).EndInit();
			((ISupportInitialize)txtUniqueDeviceID.Properties).EndInit();
			((ISupportInitialize)txtName.Properties).EndInit();
			ResumeLayout(false);
		}


		#endregion

		private SimpleButton btnOkay;
		private SimpleButton btnCancel;
		private SimpleButton btnDiscovery;
		private SimpleButton btnApply;
		/// <summary>
		/// This tree list holds one row per discovered player and is rebuilt on every topology
		/// change.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcUniqueDeviceID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcMacAddress;
		private RepositoryItemCalcEdit repositoryItemCalcEdit1;
		private RepositoryItemTextEdit repositoryItemTextEdit2;
		private RepositoryItemTextEdit repositoryItemTextEdit3;
		private RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private RepositoryItemComboBox repositoryItemComboBox1;
		private RepositoryItemComboBox repositoryItemComboBox2;
		private RepositoryItemColorEdit repositoryItemColorEdit1;
		private RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private GroupBox grpSelectedPlayer;
		private LabelControl labelControl2;
		/// <summary>
		/// Between the EditValue setter and getter, the edited values live only in these three text
		/// boxes.
		/// </summary>
		private TextEdit txtMacAddress;
		private LabelControl labelControl1;
		private TextEdit txtUniqueDeviceID;
		private LabelControl lblMasterPIN;
		private TextEdit txtName;
	}
	#endregion
}

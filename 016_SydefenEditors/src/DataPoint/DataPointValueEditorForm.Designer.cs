namespace Sydefen.Editors.DataPoint
{
	partial class DataPointValueEditorForm
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPointValueEditorForm));
			this.panel1 = new DevExpress.XtraEditors.PanelControl();
			this.chkNoValue = new DevExpress.XtraEditors.CheckEdit();
			this.radioAnswer = new System.Windows.Forms.RadioButton();
			this.radioSend = new System.Windows.Forms.RadioButton();
			this.GroupAddrEdit = new DevExpress.XtraEditors.TextEdit();
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.tabControll = new DevExpress.XtraTab.XtraTabControl();
			this.tabBoolean = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.rdGrpOnOff = new DevExpress.XtraEditors.RadioGroup();
			this.boolRadioOff = new System.Windows.Forms.RadioButton();
			this.boolRadioOn = new System.Windows.Forms.RadioButton();
			this.tab1BitCtrl = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this.rdGrpBitControlled = new DevExpress.XtraEditors.RadioGroup();
			this.bit1CtrlCtrlOn = new System.Windows.Forms.RadioButton();
			this.bit1CtrlCtrlOff = new System.Windows.Forms.RadioButton();
			this.bit1CtrlFreeOn = new System.Windows.Forms.RadioButton();
			this.bit1CtrlFreeOff = new System.Windows.Forms.RadioButton();
			this.tab3BitCtrl = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.rdGroup3BitControlled = new DevExpress.XtraEditors.RadioGroup();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this.bit3CtrlRadioStop = new System.Windows.Forms.RadioButton();
			this.bit3CtrlRadioDown = new System.Windows.Forms.RadioButton();
			this.bit3CtrlRadioUp = new System.Windows.Forms.RadioButton();
			this.lbValToBus = new DevExpress.XtraEditors.LabelControl();
			this.groupBox4 = new DevExpress.XtraEditors.GroupControl();
			this.chkStop = new DevExpress.XtraEditors.CheckEdit();
			this.bit3CtrlSpin = new DevExpress.XtraEditors.SpinEdit();
			this.lbValSend = new DevExpress.XtraEditors.LabelControl();
			this.tab8BitUnsigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox5 = new DevExpress.XtraEditors.GroupControl();
			this.bit8UnsignedSpinPercent = new DevExpress.XtraEditors.SpinEdit();
			this.lPercent = new DevExpress.XtraEditors.LabelControl();
			this.lValue = new DevExpress.XtraEditors.LabelControl();
			this.bit8UnsignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.bit8UnsignedTrackBar = new System.Windows.Forms.TrackBar();
			this.tab8BitSigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox6 = new DevExpress.XtraEditors.GroupControl();
			this.bit8SignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.bit8SignedTrackBar = new System.Windows.Forms.TrackBar();
			this.tabStatus = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox9 = new DevExpress.XtraEditors.GroupControl();
			this.rdGrpStatusWithMode = new DevExpress.XtraEditors.RadioGroup();
			this.statusCheckboxC = new DevExpress.XtraEditors.CheckEdit();
			this.statusCheckboxD = new DevExpress.XtraEditors.CheckEdit();
			this.statusCheckboxE = new DevExpress.XtraEditors.CheckEdit();
			this.statusCheckboxB = new DevExpress.XtraEditors.CheckEdit();
			this.statusCheckboxA = new DevExpress.XtraEditors.CheckEdit();
			this.statusRadioModus2 = new System.Windows.Forms.RadioButton();
			this.statusRadioModus1 = new System.Windows.Forms.RadioButton();
			this.statusRadioModus0 = new System.Windows.Forms.RadioButton();
			this.xxstatusCheckboxE = new System.Windows.Forms.CheckBox();
			this.xxstatusCheckboxD = new System.Windows.Forms.CheckBox();
			this.xxstatusCheckboxC = new System.Windows.Forms.CheckBox();
			this.xxstatusCheckboxB = new System.Windows.Forms.CheckBox();
			this.xxstatusCheckboxA = new System.Windows.Forms.CheckBox();
			this.tab2OctetUnsigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox7 = new DevExpress.XtraEditors.GroupControl();
			this.octet2UnsignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.octet2UnsignedTrackBar = new System.Windows.Forms.TrackBar();
			this.tab2OctetSigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox8 = new DevExpress.XtraEditors.GroupControl();
			this.octet2SignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.octet2SignedTrackBar = new System.Windows.Forms.TrackBar();
			this.tab2OctetFloat = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox10 = new DevExpress.XtraEditors.GroupControl();
			this.octet2FloatText = new DevExpress.XtraEditors.TextEdit();
			this.tabTime = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox11 = new DevExpress.XtraEditors.GroupControl();
			this.timeSecondsSpin = new DevExpress.XtraEditors.SpinEdit();
			this.timeMinutesSpin = new DevExpress.XtraEditors.SpinEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.timeHoursSpin = new DevExpress.XtraEditors.SpinEdit();
			this.timeComboWeekday = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.tabDate = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox12 = new DevExpress.XtraEditors.GroupControl();
			this.dateYearSpin = new DevExpress.XtraEditors.SpinEdit();
			this.dateMonthSpin = new DevExpress.XtraEditors.SpinEdit();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.dateDaySpin = new DevExpress.XtraEditors.SpinEdit();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this.tab4OctetUnsigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox13 = new DevExpress.XtraEditors.GroupControl();
			this.octet4UnsignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.tab4OctetSigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox14 = new DevExpress.XtraEditors.GroupControl();
			this.octet4SignedSpin = new DevExpress.XtraEditors.SpinEdit();
			this.tab4OctetFloat = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox15 = new DevExpress.XtraEditors.GroupControl();
			this.octet4FloatText = new DevExpress.XtraEditors.TextEdit();
			this.tabAccess = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox16 = new DevExpress.XtraEditors.GroupControl();
			this.accessEncryptionCheckbox = new DevExpress.XtraEditors.CheckEdit();
			this.accessDirectionCheckbox = new DevExpress.XtraEditors.CheckEdit();
			this.accessPermissionCheckbox = new DevExpress.XtraEditors.CheckEdit();
			this.accessErrorCheckbox = new DevExpress.XtraEditors.CheckEdit();
			this.accessCode6Spin = new DevExpress.XtraEditors.SpinEdit();
			this.accessCode5Spin = new DevExpress.XtraEditors.SpinEdit();
			this.accessCode4Spin = new DevExpress.XtraEditors.SpinEdit();
			this.accessCode3Spin = new DevExpress.XtraEditors.SpinEdit();
			this.accessCode2Spin = new DevExpress.XtraEditors.SpinEdit();
			this.accessCode1Spin = new DevExpress.XtraEditors.SpinEdit();
			this.tabString = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox17 = new DevExpress.XtraEditors.GroupControl();
			this.stringText = new DevExpress.XtraEditors.TextEdit();
			this.tab8OctetSigned = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox19 = new DevExpress.XtraEditors.GroupControl();
			this.spinEditOctet8Signed = new DevExpress.XtraEditors.SpinEdit();
			this.tab3x16BitFloat = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.txtComfort = new DevExpress.XtraEditors.TextEdit();
			this.txtEconomy = new DevExpress.XtraEditors.TextEdit();
			this.lblEconomy = new DevExpress.XtraEditors.LabelControl();
			this.txtStandby = new DevExpress.XtraEditors.TextEdit();
			this.lblStandby = new DevExpress.XtraEditors.LabelControl();
			this.lblComfort = new DevExpress.XtraEditors.LabelControl();
			this.tabPrioritisedSceneControl = new DevExpress.XtraTab.XtraTabPage();
			this.groupBoxPSC = new DevExpress.XtraEditors.GroupControl();
			this.lPSCSceneLevel = new DevExpress.XtraEditors.LabelControl();
			this.lPSCPriority = new DevExpress.XtraEditors.LabelControl();
			this.lPSCIgnorePriority = new DevExpress.XtraEditors.LabelControl();
			this.checkEditPSCEnablePriority = new DevExpress.XtraEditors.CheckEdit();
			this.spinEditPSCPriorityLevel = new DevExpress.XtraEditors.SpinEdit();
			this.spinEditPSCSceneLevel = new DevExpress.XtraEditors.SpinEdit();
			this.tabStringExtended = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox18 = new DevExpress.XtraEditors.GroupControl();
			this.stringExtText = new DevExpress.XtraEditors.TextEdit();
			this.tabByteArray = new DevExpress.XtraTab.XtraTabPage();
			this.gpByteArray = new DevExpress.XtraEditors.GroupControl();
			this.label7 = new DevExpress.XtraEditors.LabelControl();
			this.byteArrayTextRepr = new DevExpress.XtraEditors.TextEdit();
			this.pCenter = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkNoValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GroupAddrEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControll)).BeginInit();
			this.tabControll.SuspendLayout();
			this.tabBoolean.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdGrpOnOff.Properties)).BeginInit();
			this.tab1BitCtrl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdGrpBitControlled.Properties)).BeginInit();
			this.tab3BitCtrl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdGroup3BitControlled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkStop.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bit3CtrlSpin.Properties)).BeginInit();
			this.tab8BitUnsigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox5)).BeginInit();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedSpinPercent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedTrackBar)).BeginInit();
			this.tab8BitSigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).BeginInit();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bit8SignedSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8SignedTrackBar)).BeginInit();
			this.tabStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox9)).BeginInit();
			this.groupBox9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdGrpStatusWithMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxC.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxD.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxE.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxB.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxA.Properties)).BeginInit();
			this.tab2OctetUnsigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox7)).BeginInit();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet2UnsignedSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.octet2UnsignedTrackBar)).BeginInit();
			this.tab2OctetSigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox8)).BeginInit();
			this.groupBox8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet2SignedSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.octet2SignedTrackBar)).BeginInit();
			this.tab2OctetFloat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox10)).BeginInit();
			this.groupBox10.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet2FloatText.Properties)).BeginInit();
			this.tabTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox11)).BeginInit();
			this.groupBox11.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeSecondsSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timeMinutesSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timeHoursSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timeComboWeekday.Properties)).BeginInit();
			this.tabDate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox12)).BeginInit();
			this.groupBox12.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dateYearSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateMonthSpin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateDaySpin.Properties)).BeginInit();
			this.tab4OctetUnsigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox13)).BeginInit();
			this.groupBox13.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet4UnsignedSpin.Properties)).BeginInit();
			this.tab4OctetSigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox14)).BeginInit();
			this.groupBox14.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet4SignedSpin.Properties)).BeginInit();
			this.tab4OctetFloat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox15)).BeginInit();
			this.groupBox15.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet4FloatText.Properties)).BeginInit();
			this.tabAccess.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox16)).BeginInit();
			this.groupBox16.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.accessEncryptionCheckbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessDirectionCheckbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessPermissionCheckbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessErrorCheckbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode6Spin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode5Spin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode4Spin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode3Spin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode2Spin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode1Spin.Properties)).BeginInit();
			this.tabString.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox17)).BeginInit();
			this.groupBox17.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stringText.Properties)).BeginInit();
			this.tab8OctetSigned.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox19)).BeginInit();
			this.groupBox19.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditOctet8Signed.Properties)).BeginInit();
			this.tab3x16BitFloat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtComfort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEconomy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStandby.Properties)).BeginInit();
			this.tabPrioritisedSceneControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxPSC)).BeginInit();
			this.groupBoxPSC.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditPSCEnablePriority.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPSCPriorityLevel.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPSCSceneLevel.Properties)).BeginInit();
			this.tabStringExtended.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox18)).BeginInit();
			this.groupBox18.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stringExtText.Properties)).BeginInit();
			this.tabByteArray.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpByteArray)).BeginInit();
			this.gpByteArray.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.byteArrayTextRepr.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pCenter)).BeginInit();
			this.pCenter.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.chkNoValue);
			this.panel1.Controls.Add(this.radioAnswer);
			this.panel1.Controls.Add(this.radioSend);
			this.panel1.Controls.Add(this.GroupAddrEdit);
			this.panel1.Controls.Add(this.simpleButton2);
			this.panel1.Controls.Add(this.simpleButton1);
			this.panel1.Name = "panel1";
			// 
			// chkNoValue
			// 
			resources.ApplyResources(this.chkNoValue, "chkNoValue");
			this.chkNoValue.Name = "chkNoValue";
			this.chkNoValue.Properties.Caption = resources.GetString("chkNoValue.Properties.Caption");
			this.chkNoValue.Properties.DisplayValueChecked = resources.GetString("chkNoValue.Properties.DisplayValueChecked");
			this.chkNoValue.Properties.DisplayValueGrayed = resources.GetString("chkNoValue.Properties.DisplayValueGrayed");
			this.chkNoValue.Properties.DisplayValueUnchecked = resources.GetString("chkNoValue.Properties.DisplayValueUnchecked");
			this.chkNoValue.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkNoValue.Properties.GlyphVerticalAlignment")));
			this.chkNoValue.CheckedChanged += new System.EventHandler(this.radioNoValue_CheckedChanged);
			// 
			// radioAnswer
			// 
			resources.ApplyResources(this.radioAnswer, "radioAnswer");
			this.radioAnswer.Name = "radioAnswer";
			// 
			// radioSend
			// 
			resources.ApplyResources(this.radioSend, "radioSend");
			this.radioSend.Checked = true;
			this.radioSend.Name = "radioSend";
			this.radioSend.TabStop = true;
			// 
			// GroupAddrEdit
			// 
			resources.ApplyResources(this.GroupAddrEdit, "GroupAddrEdit");
			this.GroupAddrEdit.Name = "GroupAddrEdit";
			this.GroupAddrEdit.Properties.ReadOnly = true;
			// 
			// simpleButton2
			// 
			resources.ApplyResources(this.simpleButton2, "simpleButton2");
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
			// 
			// simpleButton1
			// 
			resources.ApplyResources(this.simpleButton1, "simpleButton1");
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// tabControll
			// 
			resources.ApplyResources(this.tabControll, "tabControll");
			this.tabControll.Name = "tabControll";
			this.tabControll.SelectedTabPage = this.tabBoolean;
			this.tabControll.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabBoolean,
            this.tab1BitCtrl,
            this.tab3BitCtrl,
            this.tab8BitUnsigned,
            this.tab8BitSigned,
            this.tabStatus,
            this.tab2OctetUnsigned,
            this.tab2OctetSigned,
            this.tab2OctetFloat,
            this.tabTime,
            this.tabDate,
            this.tab4OctetUnsigned,
            this.tab4OctetSigned,
            this.tab4OctetFloat,
            this.tabAccess,
            this.tabString,
            this.tab8OctetSigned,
            this.tab3x16BitFloat,
            this.tabPrioritisedSceneControl,
            this.tabStringExtended,
            this.tabByteArray});
			// 
			// tabBoolean
			// 
			resources.ApplyResources(this.tabBoolean, "tabBoolean");
			this.tabBoolean.AllowTouchScroll = true;
			this.tabBoolean.Appearance.PageClient.BackColor = System.Drawing.SystemColors.Control;
			this.tabBoolean.Appearance.PageClient.Options.UseBackColor = true;
			this.tabBoolean.Controls.Add(this.groupBox1);
			this.tabBoolean.FireScrollEventOnMouseWheel = true;
			this.tabBoolean.Name = "tabBoolean";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.rdGrpOnOff);
			this.groupBox1.Controls.Add(this.boolRadioOff);
			this.groupBox1.Controls.Add(this.boolRadioOn);
			this.groupBox1.Name = "groupBox1";
			// 
			// rdGrpOnOff
			// 
			resources.ApplyResources(this.rdGrpOnOff, "rdGrpOnOff");
			this.rdGrpOnOff.Name = "rdGrpOnOff";
			this.rdGrpOnOff.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpOnOff.Properties.Items"), resources.GetString("rdGrpOnOff.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpOnOff.Properties.Items2"), resources.GetString("rdGrpOnOff.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpOnOff.Properties.Items4"), resources.GetString("rdGrpOnOff.Properties.Items5"), ((bool)(resources.GetObject("rdGrpOnOff.Properties.Items6"))))});
			this.rdGrpOnOff.SelectedIndexChanged += new System.EventHandler(this.rdGrpOnOff_SelectedIndexChanged);
			// 
			// boolRadioOff
			// 
			resources.ApplyResources(this.boolRadioOff, "boolRadioOff");
			this.boolRadioOff.Name = "boolRadioOff";
			this.boolRadioOff.CheckedChanged += new System.EventHandler(this.boolRadioOff_CheckedChanged);
			// 
			// boolRadioOn
			// 
			resources.ApplyResources(this.boolRadioOn, "boolRadioOn");
			this.boolRadioOn.Name = "boolRadioOn";
			this.boolRadioOn.CheckedChanged += new System.EventHandler(this.boolRadioOn_CheckedChanged);
			// 
			// tab1BitCtrl
			// 
			resources.ApplyResources(this.tab1BitCtrl, "tab1BitCtrl");
			this.tab1BitCtrl.Controls.Add(this.groupBox2);
			this.tab1BitCtrl.Name = "tab1BitCtrl";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.rdGrpBitControlled);
			this.groupBox2.Controls.Add(this.bit1CtrlCtrlOn);
			this.groupBox2.Controls.Add(this.bit1CtrlCtrlOff);
			this.groupBox2.Controls.Add(this.bit1CtrlFreeOn);
			this.groupBox2.Controls.Add(this.bit1CtrlFreeOff);
			this.groupBox2.Name = "groupBox2";
			// 
			// rdGrpBitControlled
			// 
			resources.ApplyResources(this.rdGrpBitControlled, "rdGrpBitControlled");
			this.rdGrpBitControlled.Name = "rdGrpBitControlled";
			this.rdGrpBitControlled.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpBitControlled.Properties.Items"), resources.GetString("rdGrpBitControlled.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpBitControlled.Properties.Items2"), resources.GetString("rdGrpBitControlled.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpBitControlled.Properties.Items4"), resources.GetString("rdGrpBitControlled.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpBitControlled.Properties.Items6"), resources.GetString("rdGrpBitControlled.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpBitControlled.Properties.Items8"), resources.GetString("rdGrpBitControlled.Properties.Items9"), ((bool)(resources.GetObject("rdGrpBitControlled.Properties.Items10"))))});
			this.rdGrpBitControlled.SelectedIndexChanged += new System.EventHandler(this.rdGrpBitControlled_SelectedIndexChanged);
			// 
			// bit1CtrlCtrlOn
			// 
			resources.ApplyResources(this.bit1CtrlCtrlOn, "bit1CtrlCtrlOn");
			this.bit1CtrlCtrlOn.Name = "bit1CtrlCtrlOn";
			this.bit1CtrlCtrlOn.CheckedChanged += new System.EventHandler(this.bit1CtrlCtrlOn_CheckedChanged);
			// 
			// bit1CtrlCtrlOff
			// 
			resources.ApplyResources(this.bit1CtrlCtrlOff, "bit1CtrlCtrlOff");
			this.bit1CtrlCtrlOff.Name = "bit1CtrlCtrlOff";
			this.bit1CtrlCtrlOff.CheckedChanged += new System.EventHandler(this.bit1CtrlCtrlOff_CheckedChanged);
			// 
			// bit1CtrlFreeOn
			// 
			resources.ApplyResources(this.bit1CtrlFreeOn, "bit1CtrlFreeOn");
			this.bit1CtrlFreeOn.Name = "bit1CtrlFreeOn";
			this.bit1CtrlFreeOn.CheckedChanged += new System.EventHandler(this.bit1CtrlFreeOn_CheckedChanged);
			// 
			// bit1CtrlFreeOff
			// 
			resources.ApplyResources(this.bit1CtrlFreeOff, "bit1CtrlFreeOff");
			this.bit1CtrlFreeOff.Name = "bit1CtrlFreeOff";
			this.bit1CtrlFreeOff.CheckedChanged += new System.EventHandler(this.bit1CtrlFreeOff_CheckedChanged);
			// 
			// tab3BitCtrl
			// 
			resources.ApplyResources(this.tab3BitCtrl, "tab3BitCtrl");
			this.tab3BitCtrl.Controls.Add(this.groupControl2);
			this.tab3BitCtrl.Name = "tab3BitCtrl";
			// 
			// groupControl2
			// 
			resources.ApplyResources(this.groupControl2, "groupControl2");
			this.groupControl2.Controls.Add(this.groupControl3);
			this.groupControl2.Controls.Add(this.groupBox3);
			this.groupControl2.Controls.Add(this.lbValToBus);
			this.groupControl2.Controls.Add(this.groupBox4);
			this.groupControl2.Controls.Add(this.lbValSend);
			this.groupControl2.Name = "groupControl2";
			// 
			// groupControl3
			// 
			resources.ApplyResources(this.groupControl3, "groupControl3");
			this.groupControl3.Controls.Add(this.rdGroup3BitControlled);
			this.groupControl3.Name = "groupControl3";
			// 
			// rdGroup3BitControlled
			// 
			resources.ApplyResources(this.rdGroup3BitControlled, "rdGroup3BitControlled");
			this.rdGroup3BitControlled.Name = "rdGroup3BitControlled";
			this.rdGroup3BitControlled.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGroup3BitControlled.Properties.Items"), resources.GetString("rdGroup3BitControlled.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGroup3BitControlled.Properties.Items2"), resources.GetString("rdGroup3BitControlled.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGroup3BitControlled.Properties.Items4"), resources.GetString("rdGroup3BitControlled.Properties.Items5"), ((bool)(resources.GetObject("rdGroup3BitControlled.Properties.Items6"))))});
			this.rdGroup3BitControlled.SelectedIndexChanged += new System.EventHandler(this.rdGroup3BitControlled_SelectedIndexChanged);
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.bit3CtrlRadioStop);
			this.groupBox3.Controls.Add(this.bit3CtrlRadioDown);
			this.groupBox3.Controls.Add(this.bit3CtrlRadioUp);
			this.groupBox3.Name = "groupBox3";
			// 
			// bit3CtrlRadioStop
			// 
			resources.ApplyResources(this.bit3CtrlRadioStop, "bit3CtrlRadioStop");
			this.bit3CtrlRadioStop.Name = "bit3CtrlRadioStop";
			this.bit3CtrlRadioStop.CheckedChanged += new System.EventHandler(this.bit3CtrlRadioStop_CheckedChanged);
			// 
			// bit3CtrlRadioDown
			// 
			resources.ApplyResources(this.bit3CtrlRadioDown, "bit3CtrlRadioDown");
			this.bit3CtrlRadioDown.Name = "bit3CtrlRadioDown";
			this.bit3CtrlRadioDown.CheckedChanged += new System.EventHandler(this.bit3CtrlRadioDown_CheckedChanged);
			// 
			// bit3CtrlRadioUp
			// 
			resources.ApplyResources(this.bit3CtrlRadioUp, "bit3CtrlRadioUp");
			this.bit3CtrlRadioUp.Checked = true;
			this.bit3CtrlRadioUp.Name = "bit3CtrlRadioUp";
			this.bit3CtrlRadioUp.TabStop = true;
			this.bit3CtrlRadioUp.CheckedChanged += new System.EventHandler(this.bit3CtrlRadioUp_CheckedChanged);
			// 
			// lbValToBus
			// 
			resources.ApplyResources(this.lbValToBus, "lbValToBus");
			this.lbValToBus.Name = "lbValToBus";
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.chkStop);
			this.groupBox4.Controls.Add(this.bit3CtrlSpin);
			this.groupBox4.Name = "groupBox4";
			// 
			// chkStop
			// 
			resources.ApplyResources(this.chkStop, "chkStop");
			this.chkStop.Name = "chkStop";
			this.chkStop.Properties.Caption = resources.GetString("chkStop.Properties.Caption");
			this.chkStop.Properties.DisplayValueChecked = resources.GetString("chkStop.Properties.DisplayValueChecked");
			this.chkStop.Properties.DisplayValueGrayed = resources.GetString("chkStop.Properties.DisplayValueGrayed");
			this.chkStop.Properties.DisplayValueUnchecked = resources.GetString("chkStop.Properties.DisplayValueUnchecked");
			this.chkStop.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkStop.Properties.GlyphVerticalAlignment")));
			this.chkStop.CheckedChanged += new System.EventHandler(this.chkStop_CheckedChanged);
			// 
			// bit3CtrlSpin
			// 
			resources.ApplyResources(this.bit3CtrlSpin, "bit3CtrlSpin");
			this.bit3CtrlSpin.Name = "bit3CtrlSpin";
			this.bit3CtrlSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.bit3CtrlSpin.Properties.MaxValue = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.bit3CtrlSpin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.bit3CtrlSpin.EditValueChanged += new System.EventHandler(this.bit3CtrlSpin_EditValueChanged);
			this.bit3CtrlSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bit3CtrlSpin_KeyDown);
			// 
			// lbValSend
			// 
			resources.ApplyResources(this.lbValSend, "lbValSend");
			this.lbValSend.Name = "lbValSend";
			// 
			// tab8BitUnsigned
			// 
			resources.ApplyResources(this.tab8BitUnsigned, "tab8BitUnsigned");
			this.tab8BitUnsigned.Controls.Add(this.groupBox5);
			this.tab8BitUnsigned.Name = "tab8BitUnsigned";
			// 
			// groupBox5
			// 
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Controls.Add(this.bit8UnsignedSpinPercent);
			this.groupBox5.Controls.Add(this.lPercent);
			this.groupBox5.Controls.Add(this.lValue);
			this.groupBox5.Controls.Add(this.bit8UnsignedSpin);
			this.groupBox5.Controls.Add(this.bit8UnsignedTrackBar);
			this.groupBox5.Name = "groupBox5";
			// 
			// bit8UnsignedSpinPercent
			// 
			resources.ApplyResources(this.bit8UnsignedSpinPercent, "bit8UnsignedSpinPercent");
			this.bit8UnsignedSpinPercent.Name = "bit8UnsignedSpinPercent";
			this.bit8UnsignedSpinPercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.bit8UnsignedSpinPercent.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.bit8UnsignedSpinPercent.EditValueChanged += new System.EventHandler(this.bit8UnsignedSpinPercent_EditValueChanged);
			this.bit8UnsignedSpinPercent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bit8UnsignedSpinPercent_KeyDown);
			// 
			// lPercent
			// 
			resources.ApplyResources(this.lPercent, "lPercent");
			this.lPercent.Name = "lPercent";
			// 
			// lValue
			// 
			resources.ApplyResources(this.lValue, "lValue");
			this.lValue.Name = "lValue";
			// 
			// bit8UnsignedSpin
			// 
			resources.ApplyResources(this.bit8UnsignedSpin, "bit8UnsignedSpin");
			this.bit8UnsignedSpin.Name = "bit8UnsignedSpin";
			this.bit8UnsignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.bit8UnsignedSpin.Properties.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.bit8UnsignedSpin.EditValueChanged += new System.EventHandler(this.bit8UnsignedSpin_EditValueChanged);
			this.bit8UnsignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bit8UnsignedSpin_KeyDown);
			// 
			// bit8UnsignedTrackBar
			// 
			resources.ApplyResources(this.bit8UnsignedTrackBar, "bit8UnsignedTrackBar");
			this.bit8UnsignedTrackBar.Maximum = 255;
			this.bit8UnsignedTrackBar.Name = "bit8UnsignedTrackBar";
			this.bit8UnsignedTrackBar.Scroll += new System.EventHandler(this.bit8UnsignedTrackBar_Scroll);
			// 
			// tab8BitSigned
			// 
			resources.ApplyResources(this.tab8BitSigned, "tab8BitSigned");
			this.tab8BitSigned.Controls.Add(this.groupBox6);
			this.tab8BitSigned.Name = "tab8BitSigned";
			// 
			// groupBox6
			// 
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Controls.Add(this.bit8SignedSpin);
			this.groupBox6.Controls.Add(this.bit8SignedTrackBar);
			this.groupBox6.Name = "groupBox6";
			// 
			// bit8SignedSpin
			// 
			resources.ApplyResources(this.bit8SignedSpin, "bit8SignedSpin");
			this.bit8SignedSpin.Name = "bit8SignedSpin";
			this.bit8SignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.bit8SignedSpin.Properties.MaxValue = new decimal(new int[] {
            127,
            0,
            0,
            0});
			this.bit8SignedSpin.Properties.MinValue = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
			this.bit8SignedSpin.EditValueChanged += new System.EventHandler(this.bit8SignedSpin_EditValueChanged);
			this.bit8SignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bit8SignedSpin_KeyDown);
			// 
			// bit8SignedTrackBar
			// 
			resources.ApplyResources(this.bit8SignedTrackBar, "bit8SignedTrackBar");
			this.bit8SignedTrackBar.Maximum = 127;
			this.bit8SignedTrackBar.Minimum = -128;
			this.bit8SignedTrackBar.Name = "bit8SignedTrackBar";
			this.bit8SignedTrackBar.Scroll += new System.EventHandler(this.bit8SignedTrackBar_Scroll);
			// 
			// tabStatus
			// 
			resources.ApplyResources(this.tabStatus, "tabStatus");
			this.tabStatus.Controls.Add(this.groupBox9);
			this.tabStatus.Name = "tabStatus";
			// 
			// groupBox9
			// 
			resources.ApplyResources(this.groupBox9, "groupBox9");
			this.groupBox9.Controls.Add(this.rdGrpStatusWithMode);
			this.groupBox9.Controls.Add(this.statusCheckboxC);
			this.groupBox9.Controls.Add(this.statusCheckboxD);
			this.groupBox9.Controls.Add(this.statusCheckboxE);
			this.groupBox9.Controls.Add(this.statusCheckboxB);
			this.groupBox9.Controls.Add(this.statusCheckboxA);
			this.groupBox9.Controls.Add(this.statusRadioModus2);
			this.groupBox9.Controls.Add(this.statusRadioModus1);
			this.groupBox9.Controls.Add(this.statusRadioModus0);
			this.groupBox9.Controls.Add(this.xxstatusCheckboxE);
			this.groupBox9.Controls.Add(this.xxstatusCheckboxD);
			this.groupBox9.Controls.Add(this.xxstatusCheckboxC);
			this.groupBox9.Controls.Add(this.xxstatusCheckboxB);
			this.groupBox9.Controls.Add(this.xxstatusCheckboxA);
			this.groupBox9.Name = "groupBox9";
			// 
			// rdGrpStatusWithMode
			// 
			resources.ApplyResources(this.rdGrpStatusWithMode, "rdGrpStatusWithMode");
			this.rdGrpStatusWithMode.Name = "rdGrpStatusWithMode";
			this.rdGrpStatusWithMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpStatusWithMode.Properties.Items"), resources.GetString("rdGrpStatusWithMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpStatusWithMode.Properties.Items2"), resources.GetString("rdGrpStatusWithMode.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpStatusWithMode.Properties.Items4"), resources.GetString("rdGrpStatusWithMode.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdGrpStatusWithMode.Properties.Items6"), resources.GetString("rdGrpStatusWithMode.Properties.Items7"), ((bool)(resources.GetObject("rdGrpStatusWithMode.Properties.Items8"))))});
			this.rdGrpStatusWithMode.SelectedIndexChanged += new System.EventHandler(this.rdGrpStatusWithMode_SelectedIndexChanged);
			// 
			// statusCheckboxC
			// 
			resources.ApplyResources(this.statusCheckboxC, "statusCheckboxC");
			this.statusCheckboxC.Name = "statusCheckboxC";
			this.statusCheckboxC.Properties.Caption = resources.GetString("statusCheckboxC.Properties.Caption");
			this.statusCheckboxC.Properties.DisplayValueChecked = resources.GetString("statusCheckboxC.Properties.DisplayValueChecked");
			this.statusCheckboxC.Properties.DisplayValueGrayed = resources.GetString("statusCheckboxC.Properties.DisplayValueGrayed");
			this.statusCheckboxC.Properties.DisplayValueUnchecked = resources.GetString("statusCheckboxC.Properties.DisplayValueUnchecked");
			this.statusCheckboxC.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("statusCheckboxC.Properties.GlyphVerticalAlignment")));
			this.statusCheckboxC.CheckedChanged += new System.EventHandler(this.statusCheckboxC_CheckedChanged);
			// 
			// statusCheckboxD
			// 
			resources.ApplyResources(this.statusCheckboxD, "statusCheckboxD");
			this.statusCheckboxD.Name = "statusCheckboxD";
			this.statusCheckboxD.Properties.Caption = resources.GetString("statusCheckboxD.Properties.Caption");
			this.statusCheckboxD.Properties.DisplayValueChecked = resources.GetString("statusCheckboxD.Properties.DisplayValueChecked");
			this.statusCheckboxD.Properties.DisplayValueGrayed = resources.GetString("statusCheckboxD.Properties.DisplayValueGrayed");
			this.statusCheckboxD.Properties.DisplayValueUnchecked = resources.GetString("statusCheckboxD.Properties.DisplayValueUnchecked");
			this.statusCheckboxD.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("statusCheckboxD.Properties.GlyphVerticalAlignment")));
			this.statusCheckboxD.CheckedChanged += new System.EventHandler(this.statusCheckboxD_CheckedChanged);
			// 
			// statusCheckboxE
			// 
			resources.ApplyResources(this.statusCheckboxE, "statusCheckboxE");
			this.statusCheckboxE.Name = "statusCheckboxE";
			this.statusCheckboxE.Properties.Caption = resources.GetString("statusCheckboxE.Properties.Caption");
			this.statusCheckboxE.Properties.DisplayValueChecked = resources.GetString("statusCheckboxE.Properties.DisplayValueChecked");
			this.statusCheckboxE.Properties.DisplayValueGrayed = resources.GetString("statusCheckboxE.Properties.DisplayValueGrayed");
			this.statusCheckboxE.Properties.DisplayValueUnchecked = resources.GetString("statusCheckboxE.Properties.DisplayValueUnchecked");
			this.statusCheckboxE.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("statusCheckboxE.Properties.GlyphVerticalAlignment")));
			this.statusCheckboxE.CheckedChanged += new System.EventHandler(this.statusCheckboxE_CheckedChanged);
			// 
			// statusCheckboxB
			// 
			resources.ApplyResources(this.statusCheckboxB, "statusCheckboxB");
			this.statusCheckboxB.Name = "statusCheckboxB";
			this.statusCheckboxB.Properties.Caption = resources.GetString("statusCheckboxB.Properties.Caption");
			this.statusCheckboxB.Properties.DisplayValueChecked = resources.GetString("statusCheckboxB.Properties.DisplayValueChecked");
			this.statusCheckboxB.Properties.DisplayValueGrayed = resources.GetString("statusCheckboxB.Properties.DisplayValueGrayed");
			this.statusCheckboxB.Properties.DisplayValueUnchecked = resources.GetString("statusCheckboxB.Properties.DisplayValueUnchecked");
			this.statusCheckboxB.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("statusCheckboxB.Properties.GlyphVerticalAlignment")));
			this.statusCheckboxB.CheckedChanged += new System.EventHandler(this.statusCheckboxB_CheckedChanged);
			// 
			// statusCheckboxA
			// 
			resources.ApplyResources(this.statusCheckboxA, "statusCheckboxA");
			this.statusCheckboxA.Name = "statusCheckboxA";
			this.statusCheckboxA.Properties.Caption = resources.GetString("statusCheckboxA.Properties.Caption");
			this.statusCheckboxA.Properties.DisplayValueChecked = resources.GetString("statusCheckboxA.Properties.DisplayValueChecked");
			this.statusCheckboxA.Properties.DisplayValueGrayed = resources.GetString("statusCheckboxA.Properties.DisplayValueGrayed");
			this.statusCheckboxA.Properties.DisplayValueUnchecked = resources.GetString("statusCheckboxA.Properties.DisplayValueUnchecked");
			this.statusCheckboxA.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("statusCheckboxA.Properties.GlyphVerticalAlignment")));
			this.statusCheckboxA.CheckedChanged += new System.EventHandler(this.statusCheckboxA_CheckedChanged);
			// 
			// statusRadioModus2
			// 
			resources.ApplyResources(this.statusRadioModus2, "statusRadioModus2");
			this.statusRadioModus2.Name = "statusRadioModus2";
			this.statusRadioModus2.CheckedChanged += new System.EventHandler(this.statusRadioModus2_CheckedChanged);
			// 
			// statusRadioModus1
			// 
			resources.ApplyResources(this.statusRadioModus1, "statusRadioModus1");
			this.statusRadioModus1.Name = "statusRadioModus1";
			this.statusRadioModus1.CheckedChanged += new System.EventHandler(this.statusRadioModus1_CheckedChanged);
			// 
			// statusRadioModus0
			// 
			resources.ApplyResources(this.statusRadioModus0, "statusRadioModus0");
			this.statusRadioModus0.Name = "statusRadioModus0";
			this.statusRadioModus0.CheckedChanged += new System.EventHandler(this.statusRadioModus0_CheckedChanged);
			// 
			// xxstatusCheckboxE
			// 
			resources.ApplyResources(this.xxstatusCheckboxE, "xxstatusCheckboxE");
			this.xxstatusCheckboxE.Name = "xxstatusCheckboxE";
			this.xxstatusCheckboxE.CheckedChanged += new System.EventHandler(this.statusCheckboxE_CheckedChanged);
			// 
			// xxstatusCheckboxD
			// 
			resources.ApplyResources(this.xxstatusCheckboxD, "xxstatusCheckboxD");
			this.xxstatusCheckboxD.Name = "xxstatusCheckboxD";
			this.xxstatusCheckboxD.CheckedChanged += new System.EventHandler(this.statusCheckboxD_CheckedChanged);
			// 
			// xxstatusCheckboxC
			// 
			resources.ApplyResources(this.xxstatusCheckboxC, "xxstatusCheckboxC");
			this.xxstatusCheckboxC.Name = "xxstatusCheckboxC";
			this.xxstatusCheckboxC.CheckedChanged += new System.EventHandler(this.statusCheckboxC_CheckedChanged);
			// 
			// xxstatusCheckboxB
			// 
			resources.ApplyResources(this.xxstatusCheckboxB, "xxstatusCheckboxB");
			this.xxstatusCheckboxB.Name = "xxstatusCheckboxB";
			this.xxstatusCheckboxB.CheckedChanged += new System.EventHandler(this.statusCheckboxB_CheckedChanged);
			// 
			// xxstatusCheckboxA
			// 
			resources.ApplyResources(this.xxstatusCheckboxA, "xxstatusCheckboxA");
			this.xxstatusCheckboxA.Name = "xxstatusCheckboxA";
			this.xxstatusCheckboxA.CheckedChanged += new System.EventHandler(this.statusCheckboxA_CheckedChanged);
			// 
			// tab2OctetUnsigned
			// 
			resources.ApplyResources(this.tab2OctetUnsigned, "tab2OctetUnsigned");
			this.tab2OctetUnsigned.Controls.Add(this.groupBox7);
			this.tab2OctetUnsigned.Name = "tab2OctetUnsigned";
			// 
			// groupBox7
			// 
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Controls.Add(this.octet2UnsignedSpin);
			this.groupBox7.Controls.Add(this.octet2UnsignedTrackBar);
			this.groupBox7.Name = "groupBox7";
			// 
			// octet2UnsignedSpin
			// 
			resources.ApplyResources(this.octet2UnsignedSpin, "octet2UnsignedSpin");
			this.octet2UnsignedSpin.Name = "octet2UnsignedSpin";
			this.octet2UnsignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.octet2UnsignedSpin.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.octet2UnsignedSpin.EditValueChanged += new System.EventHandler(this.octet2UnsignedSpin_EditValueChanged);
			this.octet2UnsignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.octet2UnsignedSpin_KeyDown);
			// 
			// octet2UnsignedTrackBar
			// 
			resources.ApplyResources(this.octet2UnsignedTrackBar, "octet2UnsignedTrackBar");
			this.octet2UnsignedTrackBar.Maximum = 65535;
			this.octet2UnsignedTrackBar.Name = "octet2UnsignedTrackBar";
			this.octet2UnsignedTrackBar.Scroll += new System.EventHandler(this.octet2UnsignedTrackBar_Scroll);
			// 
			// tab2OctetSigned
			// 
			resources.ApplyResources(this.tab2OctetSigned, "tab2OctetSigned");
			this.tab2OctetSigned.Controls.Add(this.groupBox8);
			this.tab2OctetSigned.Name = "tab2OctetSigned";
			// 
			// groupBox8
			// 
			resources.ApplyResources(this.groupBox8, "groupBox8");
			this.groupBox8.Controls.Add(this.octet2SignedSpin);
			this.groupBox8.Controls.Add(this.octet2SignedTrackBar);
			this.groupBox8.Name = "groupBox8";
			// 
			// octet2SignedSpin
			// 
			resources.ApplyResources(this.octet2SignedSpin, "octet2SignedSpin");
			this.octet2SignedSpin.Name = "octet2SignedSpin";
			this.octet2SignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.octet2SignedSpin.Properties.MaxValue = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.octet2SignedSpin.Properties.MinValue = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
			this.octet2SignedSpin.EditValueChanged += new System.EventHandler(this.octet2SignedSpin_EditValueChanged);
			this.octet2SignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.octet2SignedSpin_KeyDown);
			// 
			// octet2SignedTrackBar
			// 
			resources.ApplyResources(this.octet2SignedTrackBar, "octet2SignedTrackBar");
			this.octet2SignedTrackBar.Maximum = 32767;
			this.octet2SignedTrackBar.Minimum = -32768;
			this.octet2SignedTrackBar.Name = "octet2SignedTrackBar";
			this.octet2SignedTrackBar.Scroll += new System.EventHandler(this.octet2SignedTrackBar_Scroll);
			// 
			// tab2OctetFloat
			// 
			resources.ApplyResources(this.tab2OctetFloat, "tab2OctetFloat");
			this.tab2OctetFloat.Controls.Add(this.groupBox10);
			this.tab2OctetFloat.Name = "tab2OctetFloat";
			// 
			// groupBox10
			// 
			resources.ApplyResources(this.groupBox10, "groupBox10");
			this.groupBox10.Controls.Add(this.octet2FloatText);
			this.groupBox10.Name = "groupBox10";
			// 
			// octet2FloatText
			// 
			resources.ApplyResources(this.octet2FloatText, "octet2FloatText");
			this.octet2FloatText.Name = "octet2FloatText";
			this.octet2FloatText.EditValueChanged += new System.EventHandler(this.octet2FloatText_EditValueChanged);
			this.octet2FloatText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet2FloatText_KeyPress);
			this.octet2FloatText.Validating += new System.ComponentModel.CancelEventHandler(this.octet2FloatText_Validating);
			// 
			// tabTime
			// 
			resources.ApplyResources(this.tabTime, "tabTime");
			this.tabTime.Controls.Add(this.groupBox11);
			this.tabTime.Name = "tabTime";
			// 
			// groupBox11
			// 
			resources.ApplyResources(this.groupBox11, "groupBox11");
			this.groupBox11.Controls.Add(this.timeSecondsSpin);
			this.groupBox11.Controls.Add(this.timeMinutesSpin);
			this.groupBox11.Controls.Add(this.label2);
			this.groupBox11.Controls.Add(this.label1);
			this.groupBox11.Controls.Add(this.timeHoursSpin);
			this.groupBox11.Controls.Add(this.timeComboWeekday);
			this.groupBox11.Controls.Add(this.label3);
			this.groupBox11.Name = "groupBox11";
			// 
			// timeSecondsSpin
			// 
			resources.ApplyResources(this.timeSecondsSpin, "timeSecondsSpin");
			this.timeSecondsSpin.Name = "timeSecondsSpin";
			this.timeSecondsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.timeSecondsSpin.Properties.MaxValue = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.timeSecondsSpin.EditValueChanged += new System.EventHandler(this.timeSecondsSpin_EditValueChanged);
			this.timeSecondsSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeSecondsSpin_KeyDown);
			// 
			// timeMinutesSpin
			// 
			resources.ApplyResources(this.timeMinutesSpin, "timeMinutesSpin");
			this.timeMinutesSpin.Name = "timeMinutesSpin";
			this.timeMinutesSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.timeMinutesSpin.Properties.MaxValue = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.timeMinutesSpin.EditValueChanged += new System.EventHandler(this.timeMinutesSpin_EditValueChanged);
			this.timeMinutesSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeMinutesSpin_KeyDown);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// timeHoursSpin
			// 
			resources.ApplyResources(this.timeHoursSpin, "timeHoursSpin");
			this.timeHoursSpin.Name = "timeHoursSpin";
			this.timeHoursSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.timeHoursSpin.Properties.MaxValue = new decimal(new int[] {
            23,
            0,
            0,
            0});
			this.timeHoursSpin.EditValueChanged += new System.EventHandler(this.timeHoursSpin_EditValueChanged);
			this.timeHoursSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeHoursSpin_KeyDown);
			// 
			// timeComboWeekday
			// 
			resources.ApplyResources(this.timeComboWeekday, "timeComboWeekday");
			this.timeComboWeekday.Name = "timeComboWeekday";
			this.timeComboWeekday.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("timeComboWeekday.Properties.Buttons"))))});
			this.timeComboWeekday.Properties.Items.AddRange(new object[] {
            resources.GetString("timeComboWeekday.Properties.Items"),
            resources.GetString("timeComboWeekday.Properties.Items1"),
            resources.GetString("timeComboWeekday.Properties.Items2"),
            resources.GetString("timeComboWeekday.Properties.Items3"),
            resources.GetString("timeComboWeekday.Properties.Items4"),
            resources.GetString("timeComboWeekday.Properties.Items5"),
            resources.GetString("timeComboWeekday.Properties.Items6"),
            resources.GetString("timeComboWeekday.Properties.Items7")});
			this.timeComboWeekday.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.timeComboWeekday.SelectedIndexChanged += new System.EventHandler(this.timeComboWeekday_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tabDate
			// 
			resources.ApplyResources(this.tabDate, "tabDate");
			this.tabDate.Controls.Add(this.groupBox12);
			this.tabDate.Name = "tabDate";
			// 
			// groupBox12
			// 
			resources.ApplyResources(this.groupBox12, "groupBox12");
			this.groupBox12.Controls.Add(this.dateYearSpin);
			this.groupBox12.Controls.Add(this.dateMonthSpin);
			this.groupBox12.Controls.Add(this.label4);
			this.groupBox12.Controls.Add(this.label5);
			this.groupBox12.Controls.Add(this.dateDaySpin);
			this.groupBox12.Controls.Add(this.label6);
			this.groupBox12.Name = "groupBox12";
			// 
			// dateYearSpin
			// 
			resources.ApplyResources(this.dateYearSpin, "dateYearSpin");
			this.dateYearSpin.Name = "dateYearSpin";
			this.dateYearSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateYearSpin.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.dateYearSpin.EditValueChanged += new System.EventHandler(this.dateYearSpin_EditValueChanged);
			this.dateYearSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateYearSpin_KeyDown);
			// 
			// dateMonthSpin
			// 
			resources.ApplyResources(this.dateMonthSpin, "dateMonthSpin");
			this.dateMonthSpin.Name = "dateMonthSpin";
			this.dateMonthSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateMonthSpin.Properties.MaxValue = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this.dateMonthSpin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.dateMonthSpin.EditValueChanged += new System.EventHandler(this.dateMonthSpin_EditValueChanged);
			this.dateMonthSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateMonthSpin_KeyDown);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// dateDaySpin
			// 
			resources.ApplyResources(this.dateDaySpin, "dateDaySpin");
			this.dateDaySpin.Name = "dateDaySpin";
			this.dateDaySpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateDaySpin.Properties.MaxValue = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.dateDaySpin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.dateDaySpin.EditValueChanged += new System.EventHandler(this.dateDaySpin_EditValueChanged);
			this.dateDaySpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateDaySpin_KeyDown);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tab4OctetUnsigned
			// 
			resources.ApplyResources(this.tab4OctetUnsigned, "tab4OctetUnsigned");
			this.tab4OctetUnsigned.Controls.Add(this.groupBox13);
			this.tab4OctetUnsigned.Name = "tab4OctetUnsigned";
			// 
			// groupBox13
			// 
			resources.ApplyResources(this.groupBox13, "groupBox13");
			this.groupBox13.Controls.Add(this.octet4UnsignedSpin);
			this.groupBox13.Name = "groupBox13";
			// 
			// octet4UnsignedSpin
			// 
			resources.ApplyResources(this.octet4UnsignedSpin, "octet4UnsignedSpin");
			this.octet4UnsignedSpin.Name = "octet4UnsignedSpin";
			this.octet4UnsignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.octet4UnsignedSpin.Properties.MaxValue = new decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.octet4UnsignedSpin.EditValueChanged += new System.EventHandler(this.octet4UnsignedSpin_EditValueChanged);
			this.octet4UnsignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.octet4UnsignedSpin_KeyDown);
			// 
			// tab4OctetSigned
			// 
			resources.ApplyResources(this.tab4OctetSigned, "tab4OctetSigned");
			this.tab4OctetSigned.Controls.Add(this.groupBox14);
			this.tab4OctetSigned.Name = "tab4OctetSigned";
			// 
			// groupBox14
			// 
			resources.ApplyResources(this.groupBox14, "groupBox14");
			this.groupBox14.Controls.Add(this.octet4SignedSpin);
			this.groupBox14.Name = "groupBox14";
			// 
			// octet4SignedSpin
			// 
			resources.ApplyResources(this.octet4SignedSpin, "octet4SignedSpin");
			this.octet4SignedSpin.Name = "octet4SignedSpin";
			this.octet4SignedSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.octet4SignedSpin.Properties.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.octet4SignedSpin.Properties.MinValue = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
			this.octet4SignedSpin.EditValueChanged += new System.EventHandler(this.octet4SignedSpin_EditValueChanged);
			this.octet4SignedSpin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.octet4SignedSpin_KeyDown);
			// 
			// tab4OctetFloat
			// 
			resources.ApplyResources(this.tab4OctetFloat, "tab4OctetFloat");
			this.tab4OctetFloat.Controls.Add(this.groupBox15);
			this.tab4OctetFloat.Name = "tab4OctetFloat";
			// 
			// groupBox15
			// 
			resources.ApplyResources(this.groupBox15, "groupBox15");
			this.groupBox15.Controls.Add(this.octet4FloatText);
			this.groupBox15.Name = "groupBox15";
			// 
			// octet4FloatText
			// 
			resources.ApplyResources(this.octet4FloatText, "octet4FloatText");
			this.octet4FloatText.Name = "octet4FloatText";
			this.octet4FloatText.EditValueChanged += new System.EventHandler(this.octet4FloatText_EditValueChanged);
			this.octet4FloatText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet4FloatText_KeyPress);
			this.octet4FloatText.Validating += new System.ComponentModel.CancelEventHandler(this.octet4FloatText_Validating);
			// 
			// tabAccess
			// 
			resources.ApplyResources(this.tabAccess, "tabAccess");
			this.tabAccess.Controls.Add(this.groupBox16);
			this.tabAccess.Name = "tabAccess";
			// 
			// groupBox16
			// 
			resources.ApplyResources(this.groupBox16, "groupBox16");
			this.groupBox16.Controls.Add(this.accessEncryptionCheckbox);
			this.groupBox16.Controls.Add(this.accessDirectionCheckbox);
			this.groupBox16.Controls.Add(this.accessPermissionCheckbox);
			this.groupBox16.Controls.Add(this.accessErrorCheckbox);
			this.groupBox16.Controls.Add(this.accessCode6Spin);
			this.groupBox16.Controls.Add(this.accessCode5Spin);
			this.groupBox16.Controls.Add(this.accessCode4Spin);
			this.groupBox16.Controls.Add(this.accessCode3Spin);
			this.groupBox16.Controls.Add(this.accessCode2Spin);
			this.groupBox16.Controls.Add(this.accessCode1Spin);
			this.groupBox16.Name = "groupBox16";
			// 
			// accessEncryptionCheckbox
			// 
			resources.ApplyResources(this.accessEncryptionCheckbox, "accessEncryptionCheckbox");
			this.accessEncryptionCheckbox.Name = "accessEncryptionCheckbox";
			this.accessEncryptionCheckbox.Properties.Caption = resources.GetString("accessEncryptionCheckbox.Properties.Caption");
			this.accessEncryptionCheckbox.Properties.DisplayValueChecked = resources.GetString("accessEncryptionCheckbox.Properties.DisplayValueChecked");
			this.accessEncryptionCheckbox.Properties.DisplayValueGrayed = resources.GetString("accessEncryptionCheckbox.Properties.DisplayValueGrayed");
			this.accessEncryptionCheckbox.Properties.DisplayValueUnchecked = resources.GetString("accessEncryptionCheckbox.Properties.DisplayValueUnchecked");
			this.accessEncryptionCheckbox.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("accessEncryptionCheckbox.Properties.GlyphVerticalAlignment")));
			this.accessEncryptionCheckbox.CheckedChanged += new System.EventHandler(this.accessEncryptionCheckbox_CheckedChanged);
			// 
			// accessDirectionCheckbox
			// 
			resources.ApplyResources(this.accessDirectionCheckbox, "accessDirectionCheckbox");
			this.accessDirectionCheckbox.Name = "accessDirectionCheckbox";
			this.accessDirectionCheckbox.Properties.Caption = resources.GetString("accessDirectionCheckbox.Properties.Caption");
			this.accessDirectionCheckbox.Properties.DisplayValueChecked = resources.GetString("accessDirectionCheckbox.Properties.DisplayValueChecked");
			this.accessDirectionCheckbox.Properties.DisplayValueGrayed = resources.GetString("accessDirectionCheckbox.Properties.DisplayValueGrayed");
			this.accessDirectionCheckbox.Properties.DisplayValueUnchecked = resources.GetString("accessDirectionCheckbox.Properties.DisplayValueUnchecked");
			this.accessDirectionCheckbox.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("accessDirectionCheckbox.Properties.GlyphVerticalAlignment")));
			this.accessDirectionCheckbox.CheckedChanged += new System.EventHandler(this.accessDirectionCheckbox_CheckedChanged);
			// 
			// accessPermissionCheckbox
			// 
			resources.ApplyResources(this.accessPermissionCheckbox, "accessPermissionCheckbox");
			this.accessPermissionCheckbox.Name = "accessPermissionCheckbox";
			this.accessPermissionCheckbox.Properties.Caption = resources.GetString("accessPermissionCheckbox.Properties.Caption");
			this.accessPermissionCheckbox.Properties.DisplayValueChecked = resources.GetString("accessPermissionCheckbox.Properties.DisplayValueChecked");
			this.accessPermissionCheckbox.Properties.DisplayValueGrayed = resources.GetString("accessPermissionCheckbox.Properties.DisplayValueGrayed");
			this.accessPermissionCheckbox.Properties.DisplayValueUnchecked = resources.GetString("accessPermissionCheckbox.Properties.DisplayValueUnchecked");
			this.accessPermissionCheckbox.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("accessPermissionCheckbox.Properties.GlyphVerticalAlignment")));
			this.accessPermissionCheckbox.CheckedChanged += new System.EventHandler(this.accessPermissionCheckbox_CheckedChanged);
			// 
			// accessErrorCheckbox
			// 
			resources.ApplyResources(this.accessErrorCheckbox, "accessErrorCheckbox");
			this.accessErrorCheckbox.Name = "accessErrorCheckbox";
			this.accessErrorCheckbox.Properties.Caption = resources.GetString("accessErrorCheckbox.Properties.Caption");
			this.accessErrorCheckbox.Properties.DisplayValueChecked = resources.GetString("accessErrorCheckbox.Properties.DisplayValueChecked");
			this.accessErrorCheckbox.Properties.DisplayValueGrayed = resources.GetString("accessErrorCheckbox.Properties.DisplayValueGrayed");
			this.accessErrorCheckbox.Properties.DisplayValueUnchecked = resources.GetString("accessErrorCheckbox.Properties.DisplayValueUnchecked");
			this.accessErrorCheckbox.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("accessErrorCheckbox.Properties.GlyphVerticalAlignment")));
			this.accessErrorCheckbox.CheckedChanged += new System.EventHandler(this.accessErrorCheckbox_CheckedChanged);
			// 
			// accessCode6Spin
			// 
			resources.ApplyResources(this.accessCode6Spin, "accessCode6Spin");
			this.accessCode6Spin.Name = "accessCode6Spin";
			this.accessCode6Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode6Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode6Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode6Spin.EditValueChanged += new System.EventHandler(this.accessCode6Spin_EditValueChanged);
			this.accessCode6Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode6Spin_KeyDown);
			// 
			// accessCode5Spin
			// 
			resources.ApplyResources(this.accessCode5Spin, "accessCode5Spin");
			this.accessCode5Spin.Name = "accessCode5Spin";
			this.accessCode5Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode5Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode5Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode5Spin.EditValueChanged += new System.EventHandler(this.accessCode5Spin_EditValueChanged);
			this.accessCode5Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode5Spin_KeyDown);
			// 
			// accessCode4Spin
			// 
			resources.ApplyResources(this.accessCode4Spin, "accessCode4Spin");
			this.accessCode4Spin.Name = "accessCode4Spin";
			this.accessCode4Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode4Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode4Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode4Spin.EditValueChanged += new System.EventHandler(this.accessCode4Spin_EditValueChanged);
			this.accessCode4Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode4Spin_KeyDown);
			// 
			// accessCode3Spin
			// 
			resources.ApplyResources(this.accessCode3Spin, "accessCode3Spin");
			this.accessCode3Spin.Name = "accessCode3Spin";
			this.accessCode3Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode3Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode3Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode3Spin.EditValueChanged += new System.EventHandler(this.accessCode3Spin_EditValueChanged);
			this.accessCode3Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode3Spin_KeyDown);
			// 
			// accessCode2Spin
			// 
			resources.ApplyResources(this.accessCode2Spin, "accessCode2Spin");
			this.accessCode2Spin.Name = "accessCode2Spin";
			this.accessCode2Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode2Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode2Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode2Spin.EditValueChanged += new System.EventHandler(this.accessCode2Spin_EditValueChanged);
			this.accessCode2Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode2Spin_KeyDown);
			// 
			// accessCode1Spin
			// 
			resources.ApplyResources(this.accessCode1Spin, "accessCode1Spin");
			this.accessCode1Spin.Name = "accessCode1Spin";
			this.accessCode1Spin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.accessCode1Spin.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.accessCode1Spin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.accessCode1Spin.EditValueChanged += new System.EventHandler(this.accessCode1Spin_EditValueChanged);
			this.accessCode1Spin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accessCode1Spin_KeyDown);
			// 
			// tabString
			// 
			resources.ApplyResources(this.tabString, "tabString");
			this.tabString.Controls.Add(this.groupBox17);
			this.tabString.Name = "tabString";
			// 
			// groupBox17
			// 
			resources.ApplyResources(this.groupBox17, "groupBox17");
			this.groupBox17.Controls.Add(this.stringText);
			this.groupBox17.Name = "groupBox17";
			// 
			// stringText
			// 
			resources.ApplyResources(this.stringText, "stringText");
			this.stringText.Name = "stringText";
			this.stringText.Properties.MaxLength = 14;
			this.stringText.EditValueChanged += new System.EventHandler(this.stringText_EditValueChanged);
			this.stringText.Validating += new System.ComponentModel.CancelEventHandler(this.stringText_Validating);
			// 
			// tab8OctetSigned
			// 
			resources.ApplyResources(this.tab8OctetSigned, "tab8OctetSigned");
			this.tab8OctetSigned.Controls.Add(this.groupBox19);
			this.tab8OctetSigned.Name = "tab8OctetSigned";
			// 
			// groupBox19
			// 
			resources.ApplyResources(this.groupBox19, "groupBox19");
			this.groupBox19.Controls.Add(this.spinEditOctet8Signed);
			this.groupBox19.Name = "groupBox19";
			// 
			// spinEditOctet8Signed
			// 
			resources.ApplyResources(this.spinEditOctet8Signed, "spinEditOctet8Signed");
			this.spinEditOctet8Signed.Name = "spinEditOctet8Signed";
			this.spinEditOctet8Signed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditOctet8Signed.Properties.MaxValue = new decimal(new int[] {
            -1,
            2147483647,
            0,
            0});
			this.spinEditOctet8Signed.Properties.MinValue = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
			this.spinEditOctet8Signed.EditValueChanged += new System.EventHandler(this.spinEditOctet8Signed_EditValueChanged);
			this.spinEditOctet8Signed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spinEditOctet8Signed_KeyDown);
			// 
			// tab3x16BitFloat
			// 
			resources.ApplyResources(this.tab3x16BitFloat, "tab3x16BitFloat");
			this.tab3x16BitFloat.Controls.Add(this.groupControl1);
			this.tab3x16BitFloat.Name = "tab3x16BitFloat";
			// 
			// groupControl1
			// 
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.txtComfort);
			this.groupControl1.Controls.Add(this.txtEconomy);
			this.groupControl1.Controls.Add(this.lblEconomy);
			this.groupControl1.Controls.Add(this.txtStandby);
			this.groupControl1.Controls.Add(this.lblStandby);
			this.groupControl1.Controls.Add(this.lblComfort);
			this.groupControl1.Name = "groupControl1";
			// 
			// txtComfort
			// 
			resources.ApplyResources(this.txtComfort, "txtComfort");
			this.txtComfort.Name = "txtComfort";
			this.txtComfort.EditValueChanged += new System.EventHandler(this.txtComfort_EditValueChanged);
			this.txtComfort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtComfort_KeyPress);
			this.txtComfort.Validating += new System.ComponentModel.CancelEventHandler(this.txtComfort_Validating);
			// 
			// txtEconomy
			// 
			resources.ApplyResources(this.txtEconomy, "txtEconomy");
			this.txtEconomy.Name = "txtEconomy";
			this.txtEconomy.EditValueChanged += new System.EventHandler(this.txtEconomy_EditValueChanged);
			this.txtEconomy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEconomy_KeyPress);
			this.txtEconomy.Validating += new System.ComponentModel.CancelEventHandler(this.txtEconomy_Validating);
			// 
			// lblEconomy
			// 
			resources.ApplyResources(this.lblEconomy, "lblEconomy");
			this.lblEconomy.Name = "lblEconomy";
			// 
			// txtStandby
			// 
			resources.ApplyResources(this.txtStandby, "txtStandby");
			this.txtStandby.Name = "txtStandby";
			this.txtStandby.EditValueChanged += new System.EventHandler(this.txtStandby_EditValueChanged);
			this.txtStandby.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStandby_KeyPress);
			this.txtStandby.Validating += new System.ComponentModel.CancelEventHandler(this.txtStandby_Validating);
			// 
			// lblStandby
			// 
			resources.ApplyResources(this.lblStandby, "lblStandby");
			this.lblStandby.Name = "lblStandby";
			// 
			// lblComfort
			// 
			resources.ApplyResources(this.lblComfort, "lblComfort");
			this.lblComfort.Name = "lblComfort";
			// 
			// tabPrioritisedSceneControl
			// 
			resources.ApplyResources(this.tabPrioritisedSceneControl, "tabPrioritisedSceneControl");
			this.tabPrioritisedSceneControl.Controls.Add(this.groupBoxPSC);
			this.tabPrioritisedSceneControl.Name = "tabPrioritisedSceneControl";
			// 
			// groupBoxPSC
			// 
			resources.ApplyResources(this.groupBoxPSC, "groupBoxPSC");
			this.groupBoxPSC.Controls.Add(this.lPSCSceneLevel);
			this.groupBoxPSC.Controls.Add(this.lPSCPriority);
			this.groupBoxPSC.Controls.Add(this.lPSCIgnorePriority);
			this.groupBoxPSC.Controls.Add(this.checkEditPSCEnablePriority);
			this.groupBoxPSC.Controls.Add(this.spinEditPSCPriorityLevel);
			this.groupBoxPSC.Controls.Add(this.spinEditPSCSceneLevel);
			this.groupBoxPSC.Name = "groupBoxPSC";
			// 
			// lPSCSceneLevel
			// 
			resources.ApplyResources(this.lPSCSceneLevel, "lPSCSceneLevel");
			this.lPSCSceneLevel.Name = "lPSCSceneLevel";
			// 
			// lPSCPriority
			// 
			resources.ApplyResources(this.lPSCPriority, "lPSCPriority");
			this.lPSCPriority.Name = "lPSCPriority";
			// 
			// lPSCIgnorePriority
			// 
			resources.ApplyResources(this.lPSCIgnorePriority, "lPSCIgnorePriority");
			this.lPSCIgnorePriority.Name = "lPSCIgnorePriority";
			// 
			// checkEditPSCEnablePriority
			// 
			resources.ApplyResources(this.checkEditPSCEnablePriority, "checkEditPSCEnablePriority");
			this.checkEditPSCEnablePriority.Name = "checkEditPSCEnablePriority";
			this.checkEditPSCEnablePriority.Properties.Caption = resources.GetString("checkEditPSCEnablePriority.Properties.Caption");
			this.checkEditPSCEnablePriority.Properties.DisplayValueChecked = resources.GetString("checkEditPSCEnablePriority.Properties.DisplayValueChecked");
			this.checkEditPSCEnablePriority.Properties.DisplayValueGrayed = resources.GetString("checkEditPSCEnablePriority.Properties.DisplayValueGrayed");
			this.checkEditPSCEnablePriority.Properties.DisplayValueUnchecked = resources.GetString("checkEditPSCEnablePriority.Properties.DisplayValueUnchecked");
			this.checkEditPSCEnablePriority.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEditPSCEnablePriority.Properties.GlyphVerticalAlignment")));
			this.checkEditPSCEnablePriority.EditValueChanged += new System.EventHandler(this.checkEditPSCEnablePriority_EditValueChanged);
			// 
			// spinEditPSCPriorityLevel
			// 
			resources.ApplyResources(this.spinEditPSCPriorityLevel, "spinEditPSCPriorityLevel");
			this.spinEditPSCPriorityLevel.Name = "spinEditPSCPriorityLevel";
			this.spinEditPSCPriorityLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditPSCPriorityLevel.Properties.MaxLength = 1;
			this.spinEditPSCPriorityLevel.Properties.MaxValue = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.spinEditPSCPriorityLevel.Properties.NullText = resources.GetString("spinEditPSCPriorityLevel.Properties.NullText");
			this.spinEditPSCPriorityLevel.EditValueChanged += new System.EventHandler(this.spinEditPSCPriorityLevel_EditValueChanged);
			this.spinEditPSCPriorityLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spinEditPSCPriorityLevel_KeyDown);
			// 
			// spinEditPSCSceneLevel
			// 
			resources.ApplyResources(this.spinEditPSCSceneLevel, "spinEditPSCSceneLevel");
			this.spinEditPSCSceneLevel.Name = "spinEditPSCSceneLevel";
			this.spinEditPSCSceneLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditPSCSceneLevel.Properties.MaxLength = 2;
			this.spinEditPSCSceneLevel.Properties.MaxValue = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.spinEditPSCSceneLevel.Properties.NullText = resources.GetString("spinEditPSCSceneLevel.Properties.NullText");
			this.spinEditPSCSceneLevel.EditValueChanged += new System.EventHandler(this.spinEditPSCSceneLevel_EditValueChanged);
			this.spinEditPSCSceneLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spinEditPSCSceneLevel_KeyDown);
			// 
			// tabStringExtended
			// 
			resources.ApplyResources(this.tabStringExtended, "tabStringExtended");
			this.tabStringExtended.Controls.Add(this.groupBox18);
			this.tabStringExtended.Name = "tabStringExtended";
			// 
			// groupBox18
			// 
			resources.ApplyResources(this.groupBox18, "groupBox18");
			this.groupBox18.Controls.Add(this.stringExtText);
			this.groupBox18.Name = "groupBox18";
			// 
			// stringExtText
			// 
			resources.ApplyResources(this.stringExtText, "stringExtText");
			this.stringExtText.Name = "stringExtText";
			this.stringExtText.EditValueChanged += new System.EventHandler(this.stringExtText_EditValueChanged);
			// 
			// tabByteArray
			// 
			resources.ApplyResources(this.tabByteArray, "tabByteArray");
			this.tabByteArray.Controls.Add(this.gpByteArray);
			this.tabByteArray.Name = "tabByteArray";
			// 
			// gpByteArray
			// 
			resources.ApplyResources(this.gpByteArray, "gpByteArray");
			this.gpByteArray.Controls.Add(this.label7);
			this.gpByteArray.Controls.Add(this.byteArrayTextRepr);
			this.gpByteArray.Name = "gpByteArray";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// byteArrayTextRepr
			// 
			resources.ApplyResources(this.byteArrayTextRepr, "byteArrayTextRepr");
			this.byteArrayTextRepr.Name = "byteArrayTextRepr";
			this.byteArrayTextRepr.EditValueChanged += new System.EventHandler(this.byteArrayTextRepr_EditValueChanged_1);
			this.byteArrayTextRepr.Validating += new System.ComponentModel.CancelEventHandler(this.byteArrayTextRepr_Validating);
			// 
			// pCenter
			// 
			resources.ApplyResources(this.pCenter, "pCenter");
			this.pCenter.Controls.Add(this.tabControll);
			this.pCenter.Controls.Add(this.panel1);
			this.pCenter.Name = "pCenter";
			// 
			// DataPointValueEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pCenter);
			this.Name = "DataPointValueEditorForm";
			this.Load += new System.EventHandler(this.DataPointValueEditorForm_Load);
			this.VisibleChanged += new System.EventHandler(this.DataPointValueEditorForm_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkNoValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.GroupAddrEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControll)).EndInit();
			this.tabControll.ResumeLayout(false);
			this.tabBoolean.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rdGrpOnOff.Properties)).EndInit();
			this.tab1BitCtrl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rdGrpBitControlled.Properties)).EndInit();
			this.tab3BitCtrl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			this.groupControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rdGroup3BitControlled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkStop.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bit3CtrlSpin.Properties)).EndInit();
			this.tab8BitUnsigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox5)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedSpinPercent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8UnsignedTrackBar)).EndInit();
			this.tab8BitSigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).EndInit();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bit8SignedSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bit8SignedTrackBar)).EndInit();
			this.tabStatus.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox9)).EndInit();
			this.groupBox9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rdGrpStatusWithMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxC.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxD.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxE.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxB.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCheckboxA.Properties)).EndInit();
			this.tab2OctetUnsigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox7)).EndInit();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet2UnsignedSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.octet2UnsignedTrackBar)).EndInit();
			this.tab2OctetSigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox8)).EndInit();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.octet2SignedSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.octet2SignedTrackBar)).EndInit();
			this.tab2OctetFloat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox10)).EndInit();
			this.groupBox10.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.octet2FloatText.Properties)).EndInit();
			this.tabTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox11)).EndInit();
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeSecondsSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timeMinutesSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timeHoursSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timeComboWeekday.Properties)).EndInit();
			this.tabDate.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox12)).EndInit();
			this.groupBox12.ResumeLayout(false);
			this.groupBox12.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dateYearSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateMonthSpin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateDaySpin.Properties)).EndInit();
			this.tab4OctetUnsigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox13)).EndInit();
			this.groupBox13.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.octet4UnsignedSpin.Properties)).EndInit();
			this.tab4OctetSigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox14)).EndInit();
			this.groupBox14.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.octet4SignedSpin.Properties)).EndInit();
			this.tab4OctetFloat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox15)).EndInit();
			this.groupBox15.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.octet4FloatText.Properties)).EndInit();
			this.tabAccess.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox16)).EndInit();
			this.groupBox16.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.accessEncryptionCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessDirectionCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessPermissionCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessErrorCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode6Spin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode5Spin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode4Spin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode3Spin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode2Spin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accessCode1Spin.Properties)).EndInit();
			this.tabString.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox17)).EndInit();
			this.groupBox17.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.stringText.Properties)).EndInit();
			this.tab8OctetSigned.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox19)).EndInit();
			this.groupBox19.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spinEditOctet8Signed.Properties)).EndInit();
			this.tab3x16BitFloat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtComfort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEconomy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStandby.Properties)).EndInit();
			this.tabPrioritisedSceneControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxPSC)).EndInit();
			this.groupBoxPSC.ResumeLayout(false);
			this.groupBoxPSC.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditPSCEnablePriority.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPSCPriorityLevel.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPSCSceneLevel.Properties)).EndInit();
			this.tabStringExtended.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox18)).EndInit();
			this.groupBox18.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.stringExtText.Properties)).EndInit();
			this.tabByteArray.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gpByteArray)).EndInit();
			this.gpByteArray.ResumeLayout(false);
			this.gpByteArray.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.byteArrayTextRepr.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pCenter)).EndInit();
			this.pCenter.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}

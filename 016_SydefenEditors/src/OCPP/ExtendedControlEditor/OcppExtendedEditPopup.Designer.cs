namespace Sydefen.Editors.OCPP.ExtendedControlEditor
{
    partial class OcppExtendedEditPopup
    {
        /// <summary> 
        /// Das erforderliche Designer-Element ist
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit einem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcppExtendedEditPopup));
            this.btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblMin = new DevExpress.XtraEditors.LabelControl();
            this.lblMax = new DevExpress.XtraEditors.LabelControl();
            this.textBoxUser = new DevExpress.XtraEditors.TextEdit();
            this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
            this.checkBox_RequestBootAndStatus = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_CombineConnectorValues = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_CombinePhasePower = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_ProfileStackLevel = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_ProfileRecurrant = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ProfileAddStartSchedule = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_RestrictByCalendar = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_WaitForBootMessage = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_StartDelay = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_IntegratedMeter = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_SendMaxCurrentOnPreperation = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_SetPower = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ConvertDC2AC = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_DisableSmartCharging = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ClearProfilesBeforeSet = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboBox_ProfileType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Efficency = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_AcVoltage = new DevExpress.XtraEditors.SpinEdit();
            this.colorEdit = new DevExpress.XtraEditors.ColorEdit();
            this.checkEdit_SetDc = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_RequestStatusPerConnector = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_SkipClearProfilesGlobal = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ClearProfilesConnectors = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ClearProfilesIds = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_CalcPower = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_123 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_312 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_231 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_321 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_213 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Phase_132 = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_SyncListToStation = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_UseOverallCurrentAsPhaseCurrent = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton_Export = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Import = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit_Ramping = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_RampIncrement = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_DcVoltage = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_ProfileDuration = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_DefaultFallbackLimit = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_ProfileStackLevelConnectorBased = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_RequestBootAndStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CombineConnectorValues.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CombinePhasePower.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProfileStackLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileRecurrant.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileAddStartSchedule.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RestrictByCalendar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WaitForBootMessage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StartDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IntegratedMeter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SendMaxCurrentOnPreperation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SetPower.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ConvertDC2AC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DisableSmartCharging.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesBeforeSet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_ProfileType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Efficency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AcVoltage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SetDc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RequestStatusPerConnector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SkipClearProfilesGlobal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesConnectors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesIds.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CalcPower.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_123.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_312.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_231.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_321.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_213.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_132.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncListToStation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Ramping.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_RampIncrement.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DcVoltage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProfileDuration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DefaultFallbackLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileStackLevelConnectorBased.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Ok
            // 
            resources.ApplyResources(this.btn_Ok, "btn_Ok");
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // lblMax
            // 
            resources.ApplyResources(this.lblMax, "lblMax");
            this.lblMax.Name = "lblMax";
            // 
            // textBoxUser
            // 
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.Name = "textBoxUser";
            // 
            // textEditPassword
            // 
            resources.ApplyResources(this.textEditPassword, "textEditPassword");
            this.textEditPassword.Name = "textEditPassword";
            // 
            // checkBox_RequestBootAndStatus
            // 
            resources.ApplyResources(this.checkBox_RequestBootAndStatus, "checkBox_RequestBootAndStatus");
            this.checkBox_RequestBootAndStatus.Name = "checkBox_RequestBootAndStatus";
            this.checkBox_RequestBootAndStatus.Properties.Caption = resources.GetString("checkBox_RequestBootAndStatus.Properties.Caption");
            this.checkBox_RequestBootAndStatus.Properties.DisplayValueChecked = resources.GetString("checkBox_RequestBootAndStatus.Properties.DisplayValueChecked");
            this.checkBox_RequestBootAndStatus.Properties.DisplayValueGrayed = resources.GetString("checkBox_RequestBootAndStatus.Properties.DisplayValueGrayed");
            this.checkBox_RequestBootAndStatus.Properties.DisplayValueUnchecked = resources.GetString("checkBox_RequestBootAndStatus.Properties.DisplayValueUnchecked");
            this.checkBox_RequestBootAndStatus.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkBox_RequestBootAndStatus.Properties.GlyphVerticalAlignment")));
            this.checkBox_RequestBootAndStatus.CheckedChanged += new System.EventHandler(this.checkBox_RequestBootAndStatus_CheckedChanged);
            // 
            // checkEdit_CombineConnectorValues
            // 
            resources.ApplyResources(this.checkEdit_CombineConnectorValues, "checkEdit_CombineConnectorValues");
            this.checkEdit_CombineConnectorValues.Name = "checkEdit_CombineConnectorValues";
            this.checkEdit_CombineConnectorValues.Properties.Caption = resources.GetString("checkEdit_CombineConnectorValues.Properties.Caption");
            this.checkEdit_CombineConnectorValues.Properties.DisplayValueChecked = resources.GetString("checkEdit_CombineConnectorValues.Properties.DisplayValueChecked");
            this.checkEdit_CombineConnectorValues.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CombineConnectorValues.Properties.DisplayValueGrayed");
            this.checkEdit_CombineConnectorValues.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CombineConnectorValues.Properties.DisplayValueUnchecked");
            this.checkEdit_CombineConnectorValues.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CombineConnectorValues.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_CombinePhasePower
            // 
            resources.ApplyResources(this.checkEdit_CombinePhasePower, "checkEdit_CombinePhasePower");
            this.checkEdit_CombinePhasePower.Name = "checkEdit_CombinePhasePower";
            this.checkEdit_CombinePhasePower.Properties.Caption = resources.GetString("checkEdit_CombinePhasePower.Properties.Caption");
            this.checkEdit_CombinePhasePower.Properties.DisplayValueChecked = resources.GetString("checkEdit_CombinePhasePower.Properties.DisplayValueChecked");
            this.checkEdit_CombinePhasePower.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CombinePhasePower.Properties.DisplayValueGrayed");
            this.checkEdit_CombinePhasePower.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CombinePhasePower.Properties.DisplayValueUnchecked");
            this.checkEdit_CombinePhasePower.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CombinePhasePower.Properties.GlyphVerticalAlignment")));
            // 
            // spinEdit_ProfileStackLevel
            // 
            resources.ApplyResources(this.spinEdit_ProfileStackLevel, "spinEdit_ProfileStackLevel");
            this.spinEdit_ProfileStackLevel.Name = "spinEdit_ProfileStackLevel";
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
            // checkEdit_ProfileRecurrant
            // 
            resources.ApplyResources(this.checkEdit_ProfileRecurrant, "checkEdit_ProfileRecurrant");
            this.checkEdit_ProfileRecurrant.Name = "checkEdit_ProfileRecurrant";
            this.checkEdit_ProfileRecurrant.Properties.Caption = resources.GetString("checkEdit_ProfileRecurrant.Properties.Caption");
            this.checkEdit_ProfileRecurrant.Properties.DisplayValueChecked = resources.GetString("checkEdit_ProfileRecurrant.Properties.DisplayValueChecked");
            this.checkEdit_ProfileRecurrant.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ProfileRecurrant.Properties.DisplayValueGrayed");
            this.checkEdit_ProfileRecurrant.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ProfileRecurrant.Properties.DisplayValueUnchecked");
            this.checkEdit_ProfileRecurrant.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ProfileRecurrant.Properties.GlyphVerticalAlignment")));
            this.checkEdit_ProfileRecurrant.Tag = "Check if the profile has to be of type Recurrant instead of absolute";
            // 
            // checkEdit_ProfileAddStartSchedule
            // 
            resources.ApplyResources(this.checkEdit_ProfileAddStartSchedule, "checkEdit_ProfileAddStartSchedule");
            this.checkEdit_ProfileAddStartSchedule.Name = "checkEdit_ProfileAddStartSchedule";
            this.checkEdit_ProfileAddStartSchedule.Properties.Caption = resources.GetString("checkEdit_ProfileAddStartSchedule.Properties.Caption");
            this.checkEdit_ProfileAddStartSchedule.Properties.DisplayValueChecked = resources.GetString("checkEdit_ProfileAddStartSchedule.Properties.DisplayValueChecked");
            this.checkEdit_ProfileAddStartSchedule.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ProfileAddStartSchedule.Properties.DisplayValueGrayed");
            this.checkEdit_ProfileAddStartSchedule.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ProfileAddStartSchedule.Properties.DisplayValueUnchecked");
            this.checkEdit_ProfileAddStartSchedule.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ProfileAddStartSchedule.Properties.GlyphVerticalAlignment")));
            this.checkEdit_ProfileAddStartSchedule.Tag = "Check if the station requires an explicit start schedule field";
            // 
            // checkEdit_RestrictByCalendar
            // 
            resources.ApplyResources(this.checkEdit_RestrictByCalendar, "checkEdit_RestrictByCalendar");
            this.checkEdit_RestrictByCalendar.Name = "checkEdit_RestrictByCalendar";
            this.checkEdit_RestrictByCalendar.Properties.Caption = resources.GetString("checkEdit_RestrictByCalendar.Properties.Caption");
            this.checkEdit_RestrictByCalendar.Properties.DisplayValueChecked = resources.GetString("checkEdit_RestrictByCalendar.Properties.DisplayValueChecked");
            this.checkEdit_RestrictByCalendar.Properties.DisplayValueGrayed = resources.GetString("checkEdit_RestrictByCalendar.Properties.DisplayValueGrayed");
            this.checkEdit_RestrictByCalendar.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_RestrictByCalendar.Properties.DisplayValueUnchecked");
            this.checkEdit_RestrictByCalendar.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_RestrictByCalendar.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_WaitForBootMessage
            // 
            resources.ApplyResources(this.checkEdit_WaitForBootMessage, "checkEdit_WaitForBootMessage");
            this.checkEdit_WaitForBootMessage.Name = "checkEdit_WaitForBootMessage";
            this.checkEdit_WaitForBootMessage.Properties.Caption = resources.GetString("checkEdit_WaitForBootMessage.Properties.Caption");
            this.checkEdit_WaitForBootMessage.Properties.DisplayValueChecked = resources.GetString("checkEdit_WaitForBootMessage.Properties.DisplayValueChecked");
            this.checkEdit_WaitForBootMessage.Properties.DisplayValueGrayed = resources.GetString("checkEdit_WaitForBootMessage.Properties.DisplayValueGrayed");
            this.checkEdit_WaitForBootMessage.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_WaitForBootMessage.Properties.DisplayValueUnchecked");
            this.checkEdit_WaitForBootMessage.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_WaitForBootMessage.Properties.GlyphVerticalAlignment")));
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEdit_StartDelay
            // 
            resources.ApplyResources(this.spinEdit_StartDelay, "spinEdit_StartDelay");
            this.spinEdit_StartDelay.Name = "spinEdit_StartDelay";
            this.spinEdit_StartDelay.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // checkEdit_IntegratedMeter
            // 
            resources.ApplyResources(this.checkEdit_IntegratedMeter, "checkEdit_IntegratedMeter");
            this.checkEdit_IntegratedMeter.Name = "checkEdit_IntegratedMeter";
            this.checkEdit_IntegratedMeter.Properties.Caption = resources.GetString("checkEdit_IntegratedMeter.Properties.Caption");
            this.checkEdit_IntegratedMeter.Properties.DisplayValueChecked = resources.GetString("checkEdit_IntegratedMeter.Properties.DisplayValueChecked");
            this.checkEdit_IntegratedMeter.Properties.DisplayValueGrayed = resources.GetString("checkEdit_IntegratedMeter.Properties.DisplayValueGrayed");
            this.checkEdit_IntegratedMeter.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_IntegratedMeter.Properties.DisplayValueUnchecked");
            this.checkEdit_IntegratedMeter.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_IntegratedMeter.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_SendMaxCurrentOnPreperation
            // 
            resources.ApplyResources(this.checkEdit_SendMaxCurrentOnPreperation, "checkEdit_SendMaxCurrentOnPreperation");
            this.checkEdit_SendMaxCurrentOnPreperation.Name = "checkEdit_SendMaxCurrentOnPreperation";
            this.checkEdit_SendMaxCurrentOnPreperation.Properties.Caption = resources.GetString("checkEdit_SendMaxCurrentOnPreperation.Properties.Caption");
            this.checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueChecked = resources.GetString("checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueChecked");
            this.checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueGrayed");
            this.checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SendMaxCurrentOnPreperation.Properties.DisplayValueUnchecked");
            this.checkEdit_SendMaxCurrentOnPreperation.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SendMaxCurrentOnPreperation.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_SetPower
            // 
            resources.ApplyResources(this.checkEdit_SetPower, "checkEdit_SetPower");
            this.checkEdit_SetPower.Name = "checkEdit_SetPower";
            this.checkEdit_SetPower.Properties.Caption = resources.GetString("checkEdit_SetPower.Properties.Caption");
            this.checkEdit_SetPower.Properties.DisplayValueChecked = resources.GetString("checkEdit_SetPower.Properties.DisplayValueChecked");
            this.checkEdit_SetPower.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SetPower.Properties.DisplayValueGrayed");
            this.checkEdit_SetPower.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SetPower.Properties.DisplayValueUnchecked");
            this.checkEdit_SetPower.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SetPower.Properties.GlyphVerticalAlignment")));
            this.checkEdit_SetPower.CheckedChanged += new System.EventHandler(this.checkEdit_SetPower_CheckedChanged);
            // 
            // checkEdit_ConvertDC2AC
            // 
            resources.ApplyResources(this.checkEdit_ConvertDC2AC, "checkEdit_ConvertDC2AC");
            this.checkEdit_ConvertDC2AC.Name = "checkEdit_ConvertDC2AC";
            this.checkEdit_ConvertDC2AC.Properties.Caption = resources.GetString("checkEdit_ConvertDC2AC.Properties.Caption");
            this.checkEdit_ConvertDC2AC.Properties.DisplayValueChecked = resources.GetString("checkEdit_ConvertDC2AC.Properties.DisplayValueChecked");
            this.checkEdit_ConvertDC2AC.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ConvertDC2AC.Properties.DisplayValueGrayed");
            this.checkEdit_ConvertDC2AC.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ConvertDC2AC.Properties.DisplayValueUnchecked");
            this.checkEdit_ConvertDC2AC.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ConvertDC2AC.Properties.GlyphVerticalAlignment")));
            this.checkEdit_ConvertDC2AC.CheckedChanged += new System.EventHandler(this.checkEdit_ConvertDC2AC_CheckedChanged);
            // 
            // checkEdit_DisableSmartCharging
            // 
            resources.ApplyResources(this.checkEdit_DisableSmartCharging, "checkEdit_DisableSmartCharging");
            this.checkEdit_DisableSmartCharging.Name = "checkEdit_DisableSmartCharging";
            this.checkEdit_DisableSmartCharging.Properties.Caption = resources.GetString("checkEdit_DisableSmartCharging.Properties.Caption");
            this.checkEdit_DisableSmartCharging.Properties.DisplayValueChecked = resources.GetString("checkEdit_DisableSmartCharging.Properties.DisplayValueChecked");
            this.checkEdit_DisableSmartCharging.Properties.DisplayValueGrayed = resources.GetString("checkEdit_DisableSmartCharging.Properties.DisplayValueGrayed");
            this.checkEdit_DisableSmartCharging.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_DisableSmartCharging.Properties.DisplayValueUnchecked");
            this.checkEdit_DisableSmartCharging.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_DisableSmartCharging.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ClearProfilesBeforeSet
            // 
            resources.ApplyResources(this.checkEdit_ClearProfilesBeforeSet, "checkEdit_ClearProfilesBeforeSet");
            this.checkEdit_ClearProfilesBeforeSet.Name = "checkEdit_ClearProfilesBeforeSet";
            this.checkEdit_ClearProfilesBeforeSet.Properties.Caption = resources.GetString("checkEdit_ClearProfilesBeforeSet.Properties.Caption");
            this.checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueChecked = resources.GetString("checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueChecked");
            this.checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueGrayed");
            this.checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ClearProfilesBeforeSet.Properties.DisplayValueUnchecked");
            this.checkEdit_ClearProfilesBeforeSet.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ClearProfilesBeforeSet.Properties.GlyphVerticalAlignment")));
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // comboBox_ProfileType
            // 
            resources.ApplyResources(this.comboBox_ProfileType, "comboBox_ProfileType");
            this.comboBox_ProfileType.Name = "comboBox_ProfileType";
            this.comboBox_ProfileType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBox_ProfileType.SelectedIndexChanged += new System.EventHandler(this.comboBox_ProfileType_SelectedIndexChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // spinEdit_Efficency
            // 
            resources.ApplyResources(this.spinEdit_Efficency, "spinEdit_Efficency");
            this.spinEdit_Efficency.Name = "spinEdit_Efficency";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // spinEdit_AcVoltage
            // 
            resources.ApplyResources(this.spinEdit_AcVoltage, "spinEdit_AcVoltage");
            this.spinEdit_AcVoltage.Name = "spinEdit_AcVoltage";
            // 
            // colorEdit
            // 
            resources.ApplyResources(this.colorEdit, "colorEdit");
            this.colorEdit.Name = "colorEdit";
            this.colorEdit.Properties.NullColor = System.Drawing.Color.Empty;
            // 
            // checkEdit_SetDc
            // 
            resources.ApplyResources(this.checkEdit_SetDc, "checkEdit_SetDc");
            this.checkEdit_SetDc.Name = "checkEdit_SetDc";
            this.checkEdit_SetDc.Properties.Caption = resources.GetString("checkEdit_SetDc.Properties.Caption");
            this.checkEdit_SetDc.Properties.DisplayValueChecked = resources.GetString("checkEdit_SetDc.Properties.DisplayValueChecked");
            this.checkEdit_SetDc.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SetDc.Properties.DisplayValueGrayed");
            this.checkEdit_SetDc.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SetDc.Properties.DisplayValueUnchecked");
            this.checkEdit_SetDc.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SetDc.Properties.GlyphVerticalAlignment")));
            this.checkEdit_SetDc.CheckedChanged += new System.EventHandler(this.checkEdit_SetDcPower_CheckedChanged);
            // 
            // checkEdit_RequestStatusPerConnector
            // 
            resources.ApplyResources(this.checkEdit_RequestStatusPerConnector, "checkEdit_RequestStatusPerConnector");
            this.checkEdit_RequestStatusPerConnector.Name = "checkEdit_RequestStatusPerConnector";
            this.checkEdit_RequestStatusPerConnector.Properties.Caption = resources.GetString("checkEdit_RequestStatusPerConnector.Properties.Caption");
            this.checkEdit_RequestStatusPerConnector.Properties.DisplayValueChecked = resources.GetString("checkEdit_RequestStatusPerConnector.Properties.DisplayValueChecked");
            this.checkEdit_RequestStatusPerConnector.Properties.DisplayValueGrayed = resources.GetString("checkEdit_RequestStatusPerConnector.Properties.DisplayValueGrayed");
            this.checkEdit_RequestStatusPerConnector.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_RequestStatusPerConnector.Properties.DisplayValueUnchecked");
            this.checkEdit_RequestStatusPerConnector.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_RequestStatusPerConnector.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_SkipClearProfilesGlobal
            // 
            resources.ApplyResources(this.checkEdit_SkipClearProfilesGlobal, "checkEdit_SkipClearProfilesGlobal");
            this.checkEdit_SkipClearProfilesGlobal.Name = "checkEdit_SkipClearProfilesGlobal";
            this.checkEdit_SkipClearProfilesGlobal.Properties.Caption = resources.GetString("checkEdit_SkipClearProfilesGlobal.Properties.Caption");
            this.checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueChecked = resources.GetString("checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueChecked");
            this.checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueGrayed");
            this.checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SkipClearProfilesGlobal.Properties.DisplayValueUnchecked");
            this.checkEdit_SkipClearProfilesGlobal.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SkipClearProfilesGlobal.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ClearProfilesConnectors
            // 
            resources.ApplyResources(this.checkEdit_ClearProfilesConnectors, "checkEdit_ClearProfilesConnectors");
            this.checkEdit_ClearProfilesConnectors.Name = "checkEdit_ClearProfilesConnectors";
            this.checkEdit_ClearProfilesConnectors.Properties.Caption = resources.GetString("checkEdit_ClearProfilesConnectors.Properties.Caption");
            this.checkEdit_ClearProfilesConnectors.Properties.DisplayValueChecked = resources.GetString("checkEdit_ClearProfilesConnectors.Properties.DisplayValueChecked");
            this.checkEdit_ClearProfilesConnectors.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ClearProfilesConnectors.Properties.DisplayValueGrayed");
            this.checkEdit_ClearProfilesConnectors.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ClearProfilesConnectors.Properties.DisplayValueUnchecked");
            this.checkEdit_ClearProfilesConnectors.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ClearProfilesConnectors.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ClearProfilesIds
            // 
            resources.ApplyResources(this.checkEdit_ClearProfilesIds, "checkEdit_ClearProfilesIds");
            this.checkEdit_ClearProfilesIds.Name = "checkEdit_ClearProfilesIds";
            this.checkEdit_ClearProfilesIds.Properties.Caption = resources.GetString("checkEdit_ClearProfilesIds.Properties.Caption");
            this.checkEdit_ClearProfilesIds.Properties.DisplayValueChecked = resources.GetString("checkEdit_ClearProfilesIds.Properties.DisplayValueChecked");
            this.checkEdit_ClearProfilesIds.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ClearProfilesIds.Properties.DisplayValueGrayed");
            this.checkEdit_ClearProfilesIds.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ClearProfilesIds.Properties.DisplayValueUnchecked");
            this.checkEdit_ClearProfilesIds.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ClearProfilesIds.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_CalcPower
            // 
            resources.ApplyResources(this.checkEdit_CalcPower, "checkEdit_CalcPower");
            this.checkEdit_CalcPower.Name = "checkEdit_CalcPower";
            this.checkEdit_CalcPower.Properties.Caption = resources.GetString("checkEdit_CalcPower.Properties.Caption");
            this.checkEdit_CalcPower.Properties.DisplayValueChecked = resources.GetString("checkEdit_CalcPower.Properties.DisplayValueChecked");
            this.checkEdit_CalcPower.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CalcPower.Properties.DisplayValueGrayed");
            this.checkEdit_CalcPower.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CalcPower.Properties.DisplayValueUnchecked");
            this.checkEdit_CalcPower.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CalcPower.Properties.GlyphVerticalAlignment")));
            this.checkEdit_CalcPower.CheckedChanged += new System.EventHandler(this.checkEdit_CalcCurrentFromPower_CheckedChanged);
            // 
            // checkEdit_Phase_123
            // 
            resources.ApplyResources(this.checkEdit_Phase_123, "checkEdit_Phase_123");
            this.checkEdit_Phase_123.Name = "checkEdit_Phase_123";
            this.checkEdit_Phase_123.Properties.Caption = resources.GetString("checkEdit_Phase_123.Properties.Caption");
            this.checkEdit_Phase_123.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_123.Properties.DisplayValueChecked");
            this.checkEdit_Phase_123.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_123.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_123.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_123.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_123.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_123.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_123.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_123.TabStop = false;
            // 
            // checkEdit_Phase_312
            // 
            resources.ApplyResources(this.checkEdit_Phase_312, "checkEdit_Phase_312");
            this.checkEdit_Phase_312.Name = "checkEdit_Phase_312";
            this.checkEdit_Phase_312.Properties.Caption = resources.GetString("checkEdit_Phase_312.Properties.Caption");
            this.checkEdit_Phase_312.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_312.Properties.DisplayValueChecked");
            this.checkEdit_Phase_312.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_312.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_312.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_312.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_312.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_312.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_312.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_312.TabStop = false;
            // 
            // checkEdit_Phase_231
            // 
            resources.ApplyResources(this.checkEdit_Phase_231, "checkEdit_Phase_231");
            this.checkEdit_Phase_231.Name = "checkEdit_Phase_231";
            this.checkEdit_Phase_231.Properties.Caption = resources.GetString("checkEdit_Phase_231.Properties.Caption");
            this.checkEdit_Phase_231.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_231.Properties.DisplayValueChecked");
            this.checkEdit_Phase_231.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_231.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_231.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_231.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_231.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_231.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_231.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_231.TabStop = false;
            // 
            // checkEdit_Phase_321
            // 
            resources.ApplyResources(this.checkEdit_Phase_321, "checkEdit_Phase_321");
            this.checkEdit_Phase_321.Name = "checkEdit_Phase_321";
            this.checkEdit_Phase_321.Properties.Caption = resources.GetString("checkEdit_Phase_321.Properties.Caption");
            this.checkEdit_Phase_321.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_321.Properties.DisplayValueChecked");
            this.checkEdit_Phase_321.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_321.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_321.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_321.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_321.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_321.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_321.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_321.TabStop = false;
            // 
            // checkEdit_Phase_213
            // 
            resources.ApplyResources(this.checkEdit_Phase_213, "checkEdit_Phase_213");
            this.checkEdit_Phase_213.Name = "checkEdit_Phase_213";
            this.checkEdit_Phase_213.Properties.Caption = resources.GetString("checkEdit_Phase_213.Properties.Caption");
            this.checkEdit_Phase_213.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_213.Properties.DisplayValueChecked");
            this.checkEdit_Phase_213.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_213.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_213.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_213.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_213.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_213.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_213.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_213.TabStop = false;
            // 
            // checkEdit_Phase_132
            // 
            resources.ApplyResources(this.checkEdit_Phase_132, "checkEdit_Phase_132");
            this.checkEdit_Phase_132.Name = "checkEdit_Phase_132";
            this.checkEdit_Phase_132.Properties.Caption = resources.GetString("checkEdit_Phase_132.Properties.Caption");
            this.checkEdit_Phase_132.Properties.DisplayValueChecked = resources.GetString("checkEdit_Phase_132.Properties.DisplayValueChecked");
            this.checkEdit_Phase_132.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Phase_132.Properties.DisplayValueGrayed");
            this.checkEdit_Phase_132.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Phase_132.Properties.DisplayValueUnchecked");
            this.checkEdit_Phase_132.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Phase_132.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Phase_132.Properties.RadioGroupIndex = 1;
            this.checkEdit_Phase_132.TabStop = false;
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // checkEdit_SyncListToStation
            // 
            resources.ApplyResources(this.checkEdit_SyncListToStation, "checkEdit_SyncListToStation");
            this.checkEdit_SyncListToStation.Name = "checkEdit_SyncListToStation";
            this.checkEdit_SyncListToStation.Properties.Caption = resources.GetString("checkEdit_SyncListToStation.Properties.Caption");
            this.checkEdit_SyncListToStation.Properties.DisplayValueChecked = resources.GetString("checkEdit_SyncListToStation.Properties.DisplayValueChecked");
            this.checkEdit_SyncListToStation.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SyncListToStation.Properties.DisplayValueGrayed");
            this.checkEdit_SyncListToStation.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SyncListToStation.Properties.DisplayValueUnchecked");
            this.checkEdit_SyncListToStation.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SyncListToStation.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_UseOverallCurrentAsPhaseCurrent
            // 
            resources.ApplyResources(this.checkEdit_UseOverallCurrentAsPhaseCurrent, "checkEdit_UseOverallCurrentAsPhaseCurrent");
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Name = "checkEdit_UseOverallCurrentAsPhaseCurrent";
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.Caption = resources.GetString("checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.Caption");
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueChecked = resources.GetString("checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueChecked");
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueGrayed = resources.GetString("checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueGrayed");
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.DisplayValueUnchecked");
            this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_UseOverallCurrentAsPhaseCurrent.Properties.GlyphVerticalAlignment")));
            // 
            // simpleButton_Export
            // 
            resources.ApplyResources(this.simpleButton_Export, "simpleButton_Export");
            this.simpleButton_Export.Name = "simpleButton_Export";
            this.simpleButton_Export.Click += new System.EventHandler(this.simpleButton_Export_Click);
            // 
            // simpleButton_Import
            // 
            resources.ApplyResources(this.simpleButton_Import, "simpleButton_Import");
            this.simpleButton_Import.Name = "simpleButton_Import";
            this.simpleButton_Import.Click += new System.EventHandler(this.simpleButton_Import_Click);
            // 
            // checkEdit_Ramping
            // 
            resources.ApplyResources(this.checkEdit_Ramping, "checkEdit_Ramping");
            this.checkEdit_Ramping.Name = "checkEdit_Ramping";
            this.checkEdit_Ramping.Properties.Caption = resources.GetString("checkEdit_Ramping.Properties.Caption");
            this.checkEdit_Ramping.Properties.DisplayValueChecked = resources.GetString("checkEdit_Ramping.Properties.DisplayValueChecked");
            this.checkEdit_Ramping.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Ramping.Properties.DisplayValueGrayed");
            this.checkEdit_Ramping.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Ramping.Properties.DisplayValueUnchecked");
            this.checkEdit_Ramping.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Ramping.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Ramping.Tag = "check to enable incremental current ramp up";
            this.checkEdit_Ramping.CheckedChanged += new System.EventHandler(this.checkEdit_Ramping_CheckedChanged);
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // spinEdit_RampIncrement
            // 
            resources.ApplyResources(this.spinEdit_RampIncrement, "spinEdit_RampIncrement");
            this.spinEdit_RampIncrement.Name = "spinEdit_RampIncrement";
            // 
            // spinEdit_DcVoltage
            // 
            resources.ApplyResources(this.spinEdit_DcVoltage, "spinEdit_DcVoltage");
            this.spinEdit_DcVoltage.Name = "spinEdit_DcVoltage";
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
            // spinEdit_ProfileDuration
            // 
            resources.ApplyResources(this.spinEdit_ProfileDuration, "spinEdit_ProfileDuration");
            this.spinEdit_ProfileDuration.Name = "spinEdit_ProfileDuration";
            this.spinEdit_ProfileDuration.Properties.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEdit_ProfileDuration.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // spinEdit_DefaultFallbackLimit
            // 
            resources.ApplyResources(this.spinEdit_DefaultFallbackLimit, "spinEdit_DefaultFallbackLimit");
            this.spinEdit_DefaultFallbackLimit.Name = "spinEdit_DefaultFallbackLimit";
            this.spinEdit_DefaultFallbackLimit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEdit_DefaultFallbackLimit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // checkEdit_ProfileStackLevelConnectorBased
            // 
            resources.ApplyResources(this.checkEdit_ProfileStackLevelConnectorBased, "checkEdit_ProfileStackLevelConnectorBased");
            this.checkEdit_ProfileStackLevelConnectorBased.Name = "checkEdit_ProfileStackLevelConnectorBased";
            this.checkEdit_ProfileStackLevelConnectorBased.Properties.Caption = resources.GetString("checkEdit_ProfileStackLevelConnectorBased.Properties.Caption");
            this.checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueChecked = resources.GetString("checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueChecked");
            this.checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueGrayed");
            this.checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ProfileStackLevelConnectorBased.Properties.DisplayValueUnchecked");
            this.checkEdit_ProfileStackLevelConnectorBased.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ProfileStackLevelConnectorBased.Properties.GlyphVerticalAlignment")));
            this.checkEdit_ProfileStackLevelConnectorBased.CheckedChanged += new System.EventHandler(this.checkEdit_ProfileStackLevelConnectorBased_CheckedChanged);
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // OcppExtendedEditPopup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl13);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.spinEdit_DefaultFallbackLimit);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.spinEdit_ProfileDuration);
            this.Controls.Add(this.spinEdit_DcVoltage);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.spinEdit_RampIncrement);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.checkEdit_Ramping);
            this.Controls.Add(this.simpleButton_Import);
            this.Controls.Add(this.simpleButton_Export);
            this.Controls.Add(this.checkEdit_UseOverallCurrentAsPhaseCurrent);
            this.Controls.Add(this.checkEdit_SyncListToStation);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.checkEdit_Phase_132);
            this.Controls.Add(this.checkEdit_Phase_213);
            this.Controls.Add(this.checkEdit_Phase_321);
            this.Controls.Add(this.checkEdit_Phase_231);
            this.Controls.Add(this.checkEdit_Phase_312);
            this.Controls.Add(this.checkEdit_Phase_123);
            this.Controls.Add(this.checkEdit_CalcPower);
            this.Controls.Add(this.checkEdit_ClearProfilesIds);
            this.Controls.Add(this.checkEdit_ClearProfilesConnectors);
            this.Controls.Add(this.checkEdit_SkipClearProfilesGlobal);
            this.Controls.Add(this.checkEdit_RequestStatusPerConnector);
            this.Controls.Add(this.checkEdit_SetDc);
            this.Controls.Add(this.spinEdit_AcVoltage);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.spinEdit_Efficency);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.comboBox_ProfileType);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.checkEdit_ClearProfilesBeforeSet);
            this.Controls.Add(this.checkEdit_DisableSmartCharging);
            this.Controls.Add(this.checkEdit_ConvertDC2AC);
            this.Controls.Add(this.checkEdit_SetPower);
            this.Controls.Add(this.checkEdit_SendMaxCurrentOnPreperation);
            this.Controls.Add(this.checkEdit_IntegratedMeter);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.colorEdit);
            this.Controls.Add(this.spinEdit_StartDelay);
            this.Controls.Add(this.checkEdit_WaitForBootMessage);
            this.Controls.Add(this.checkEdit_RestrictByCalendar);
            this.Controls.Add(this.checkEdit_ProfileAddStartSchedule);
            this.Controls.Add(this.checkEdit_ProfileRecurrant);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.spinEdit_ProfileStackLevel);
            this.Controls.Add(this.checkEdit_CombinePhasePower);
            this.Controls.Add(this.checkEdit_ProfileStackLevelConnectorBased);
            this.Controls.Add(this.checkEdit_CombineConnectorValues);
            this.Controls.Add(this.checkBox_RequestBootAndStatus);
            this.Controls.Add(this.textEditPassword);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btn_Ok);
            this.Name = "OcppExtendedEditPopup";
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_RequestBootAndStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CombineConnectorValues.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CombinePhasePower.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProfileStackLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileRecurrant.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileAddStartSchedule.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RestrictByCalendar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WaitForBootMessage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StartDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IntegratedMeter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SendMaxCurrentOnPreperation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SetPower.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ConvertDC2AC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DisableSmartCharging.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesBeforeSet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_ProfileType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Efficency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AcVoltage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SetDc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RequestStatusPerConnector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SkipClearProfilesGlobal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesConnectors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ClearProfilesIds.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CalcPower.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_123.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_312.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_231.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_321.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_213.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Phase_132.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncListToStation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseOverallCurrentAsPhaseCurrent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Ramping.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_RampIncrement.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DcVoltage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProfileDuration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DefaultFallbackLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProfileStackLevelConnectorBased.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btn_Ok;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblMin;
        private DevExpress.XtraEditors.LabelControl lblMax;
        private DevExpress.XtraEditors.TextEdit textBoxUser;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.CheckEdit checkBox_RequestBootAndStatus;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CombineConnectorValues;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CombinePhasePower;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ProfileStackLevel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ProfileRecurrant;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ProfileAddStartSchedule;
        private DevExpress.XtraEditors.CheckEdit checkEdit_RestrictByCalendar;
        private DevExpress.XtraEditors.CheckEdit checkEdit_WaitForBootMessage;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinEdit_StartDelay;
        private DevExpress.XtraEditors.CheckEdit checkEdit_IntegratedMeter;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SendMaxCurrentOnPreperation;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SetPower;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ConvertDC2AC;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DisableSmartCharging;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ClearProfilesBeforeSet;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit comboBox_ProfileType;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Efficency;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SpinEdit spinEdit_AcVoltage;
        private DevExpress.XtraEditors.ColorEdit colorEdit;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SetDc;
        private DevExpress.XtraEditors.CheckEdit checkEdit_RequestStatusPerConnector;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SkipClearProfilesGlobal;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ClearProfilesConnectors;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ClearProfilesIds;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CalcPower;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_123;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_312;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_231;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_321;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_213;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Phase_132;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SyncListToStation;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseOverallCurrentAsPhaseCurrent;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Export;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Import;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Ramping;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SpinEdit spinEdit_RampIncrement;
        private DevExpress.XtraEditors.SpinEdit spinEdit_DcVoltage;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ProfileDuration;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.SpinEdit spinEdit_DefaultFallbackLimit;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ProfileStackLevelConnectorBased;
        private DevExpress.XtraEditors.LabelControl labelControl13;
    }
}

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    partial class RangeEditPopup
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RangeEditPopup));
            this.cbeBooleanEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lbFrom = new DevExpress.XtraEditors.LabelControl();
            this.lbTo = new DevExpress.XtraEditors.LabelControl();
            this.seFrom = new DevExpress.XtraEditors.SpinEdit();
            this.seTo = new DevExpress.XtraEditors.SpinEdit();
            this.lbCyclicMonitoring = new DevExpress.XtraEditors.LabelControl();
            this.seCyclicMonitoring = new DevExpress.XtraEditors.SpinEdit();
            this.rgEditStyle = new DevExpress.XtraEditors.RadioGroup();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.seMinimumTriggerDuration = new DevExpress.XtraEditors.SpinEdit();
            this.lbMinimumTriggerDuration = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cbeBooleanEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seCyclicMonitoring.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgEditStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinimumTriggerDuration.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cbeBooleanEdit
            // 
            resources.ApplyResources(this.cbeBooleanEdit, "cbeBooleanEdit");
            this.cbeBooleanEdit.Name = "cbeBooleanEdit";
            this.cbeBooleanEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeBooleanEdit.Properties.Buttons"))))});
            this.cbeBooleanEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbeBooleanEdit.SelectedValueChanged += new System.EventHandler(this.cbeBooleanEdit_SelectedValueChanged);
            // 
            // lbFrom
            // 
            this.lbFrom.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lbFrom.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.lbFrom, "lbFrom");
            this.lbFrom.Name = "lbFrom";
            // 
            // lbTo
            // 
            resources.ApplyResources(this.lbTo, "lbTo");
            this.lbTo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lbTo.Appearance.Options.UseBackColor = true;
            this.lbTo.Name = "lbTo";
            // 
            // seFrom
            // 
            resources.ApplyResources(this.seFrom, "seFrom");
            this.seFrom.Name = "seFrom";
            this.seFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seFrom.EditValueChanged += new System.EventHandler(this.seFrom_EditValueChanged);
            // 
            // seTo
            // 
            resources.ApplyResources(this.seTo, "seTo");
            this.seTo.Name = "seTo";
            this.seTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seTo.EditValueChanged += new System.EventHandler(this.seTo_EditValueChanged);
            this.seTo.Validating += new System.ComponentModel.CancelEventHandler(this.seTo_Validating);
            // 
            // lbCyclicMonitoring
            // 
            resources.ApplyResources(this.lbCyclicMonitoring, "lbCyclicMonitoring");
            this.lbCyclicMonitoring.Name = "lbCyclicMonitoring";
            // 
            // seCyclicMonitoring
            // 
            resources.ApplyResources(this.seCyclicMonitoring, "seCyclicMonitoring");
            this.seCyclicMonitoring.Name = "seCyclicMonitoring";
            this.seCyclicMonitoring.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seCyclicMonitoring.EditValueChanged += new System.EventHandler(this.seCyclicMonitoring_EditValueChanged);
            // 
            // rgEditStyle
            // 
            resources.ApplyResources(this.rgEditStyle, "rgEditStyle");
            this.rgEditStyle.Name = "rgEditStyle";
            this.rgEditStyle.Properties.AllowFocused = false;
            this.rgEditStyle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgEditStyle.Properties.Appearance.Options.UseBackColor = true;
            this.rgEditStyle.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgEditStyle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("rgEditStyle.Properties.Items"))), resources.GetString("rgEditStyle.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("rgEditStyle.Properties.Items2"))), resources.GetString("rgEditStyle.Properties.Items3"))});
            this.rgEditStyle.EditValueChanged += new System.EventHandler(this.rgEditStyle_EditValueChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // seMinimumTriggerDuration
            // 
            resources.ApplyResources(this.seMinimumTriggerDuration, "seMinimumTriggerDuration");
            this.seMinimumTriggerDuration.Name = "seMinimumTriggerDuration";
            this.seMinimumTriggerDuration.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seMinimumTriggerDuration.EditValueChanged += new System.EventHandler(this.seMinimumTriggerDuration_EditValueChanged);
            // 
            // lbMinimumTriggerDuration
            // 
            resources.ApplyResources(this.lbMinimumTriggerDuration, "lbMinimumTriggerDuration");
            this.lbMinimumTriggerDuration.Name = "lbMinimumTriggerDuration";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // RangeEditPopup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.seMinimumTriggerDuration);
            this.Controls.Add(this.lbMinimumTriggerDuration);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rgEditStyle);
            this.Controls.Add(this.seCyclicMonitoring);
            this.Controls.Add(this.lbCyclicMonitoring);
            this.Controls.Add(this.seTo);
            this.Controls.Add(this.seFrom);
            this.Controls.Add(this.lbTo);
            this.Controls.Add(this.lbFrom);
            this.Controls.Add(this.cbeBooleanEdit);
            this.Name = "RangeEditPopup";
            ((System.ComponentModel.ISupportInitialize)(this.cbeBooleanEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seCyclicMonitoring.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgEditStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinimumTriggerDuration.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.ComboBoxEdit cbeBooleanEdit;
        private DevExpress.XtraEditors.LabelControl lbFrom;
        private DevExpress.XtraEditors.LabelControl lbTo;
        private DevExpress.XtraEditors.SpinEdit seFrom;
        private DevExpress.XtraEditors.SpinEdit seTo;
        private DevExpress.XtraEditors.LabelControl lbCyclicMonitoring;
        private DevExpress.XtraEditors.SpinEdit seCyclicMonitoring;
        private DevExpress.XtraEditors.RadioGroup rgEditStyle;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SpinEdit seMinimumTriggerDuration;
        private DevExpress.XtraEditors.LabelControl lbMinimumTriggerDuration;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}

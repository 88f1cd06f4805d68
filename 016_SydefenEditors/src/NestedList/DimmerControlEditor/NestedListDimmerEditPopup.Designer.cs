namespace Sydefen.Editors.NestedList.DimmerControlEditor
{
    partial class NestedListDimmerEditPopup
    {
        /// <summary> 
        /// Erforderliche Designervariable.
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
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestedListDimmerEditPopup));
            this.btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.calcEditMin = new DevExpress.XtraEditors.CalcEdit();
            this.calcEditFactor = new DevExpress.XtraEditors.CalcEdit();
            this.calcEditMax = new DevExpress.XtraEditors.CalcEdit();
            this.lblMin = new DevExpress.XtraEditors.LabelControl();
            this.lblMax = new DevExpress.XtraEditors.LabelControl();
            this.lblFactor = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.calcEditMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEditFactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEditMax.Properties)).BeginInit();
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
            // calcEditMin
            // 
            resources.ApplyResources(this.calcEditMin, "calcEditMin");
            this.calcEditMin.Name = "calcEditMin";
            this.calcEditMin.Properties.AccessibleDescription = ((string)(resources.GetObject("calcEditMin.Properties.AccessibleDescription")));
            this.calcEditMin.Properties.AccessibleName = ((string)(resources.GetObject("calcEditMin.Properties.AccessibleName")));
            this.calcEditMin.Properties.AutoHeight = ((bool)(resources.GetObject("calcEditMin.Properties.AutoHeight")));
            this.calcEditMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("calcEditMin.Properties.Buttons"))))});
            this.calcEditMin.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("calcEditMin.Properties.Mask.AutoComplete")));
            this.calcEditMin.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("calcEditMin.Properties.Mask.BeepOnError")));
            this.calcEditMin.Properties.Mask.EditMask = resources.GetString("calcEditMin.Properties.Mask.EditMask");
            this.calcEditMin.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("calcEditMin.Properties.Mask.IgnoreMaskBlank")));
            this.calcEditMin.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("calcEditMin.Properties.Mask.MaskType")));
            this.calcEditMin.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("calcEditMin.Properties.Mask.PlaceHolder")));
            this.calcEditMin.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("calcEditMin.Properties.Mask.SaveLiteral")));
            this.calcEditMin.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("calcEditMin.Properties.Mask.ShowPlaceHolders")));
            this.calcEditMin.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("calcEditMin.Properties.Mask.UseMaskAsDisplayFormat")));
            this.calcEditMin.Properties.NullValuePrompt = resources.GetString("calcEditMin.Properties.NullValuePrompt");
            this.calcEditMin.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("calcEditMin.Properties.NullValuePromptShowForEmptyValue")));
            this.calcEditMin.EditValueChanged += new System.EventHandler(this.calcEditMin_EditValueChanged);
            // 
            // calcEditFactor
            // 
            resources.ApplyResources(this.calcEditFactor, "calcEditFactor");
            this.calcEditFactor.Name = "calcEditFactor";
            this.calcEditFactor.Properties.AccessibleDescription = ((string)(resources.GetObject("calcEditFactor.Properties.AccessibleDescription")));
            this.calcEditFactor.Properties.AccessibleName = ((string)(resources.GetObject("calcEditFactor.Properties.AccessibleName")));
            this.calcEditFactor.Properties.AutoHeight = ((bool)(resources.GetObject("calcEditFactor.Properties.AutoHeight")));
            this.calcEditFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("calcEditFactor.Properties.Buttons"))))});
            this.calcEditFactor.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("calcEditFactor.Properties.Mask.AutoComplete")));
            this.calcEditFactor.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("calcEditFactor.Properties.Mask.BeepOnError")));
            this.calcEditFactor.Properties.Mask.EditMask = resources.GetString("calcEditFactor.Properties.Mask.EditMask");
            this.calcEditFactor.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("calcEditFactor.Properties.Mask.IgnoreMaskBlank")));
            this.calcEditFactor.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("calcEditFactor.Properties.Mask.MaskType")));
            this.calcEditFactor.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("calcEditFactor.Properties.Mask.PlaceHolder")));
            this.calcEditFactor.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("calcEditFactor.Properties.Mask.SaveLiteral")));
            this.calcEditFactor.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("calcEditFactor.Properties.Mask.ShowPlaceHolders")));
            this.calcEditFactor.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("calcEditFactor.Properties.Mask.UseMaskAsDisplayFormat")));
            this.calcEditFactor.Properties.NullValuePrompt = resources.GetString("calcEditFactor.Properties.NullValuePrompt");
            this.calcEditFactor.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("calcEditFactor.Properties.NullValuePromptShowForEmptyValue")));
            this.calcEditFactor.EditValueChanged += new System.EventHandler(this.calcEditFactor_EditValueChanged);
            // 
            // calcEditMax
            // 
            resources.ApplyResources(this.calcEditMax, "calcEditMax");
            this.calcEditMax.Name = "calcEditMax";
            this.calcEditMax.Properties.AccessibleDescription = ((string)(resources.GetObject("calcEditMax.Properties.AccessibleDescription")));
            this.calcEditMax.Properties.AccessibleName = ((string)(resources.GetObject("calcEditMax.Properties.AccessibleName")));
            this.calcEditMax.Properties.AutoHeight = ((bool)(resources.GetObject("calcEditMax.Properties.AutoHeight")));
            this.calcEditMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("calcEditMax.Properties.Buttons"))))});
            this.calcEditMax.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("calcEditMax.Properties.Mask.AutoComplete")));
            this.calcEditMax.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("calcEditMax.Properties.Mask.BeepOnError")));
            this.calcEditMax.Properties.Mask.EditMask = resources.GetString("calcEditMax.Properties.Mask.EditMask");
            this.calcEditMax.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("calcEditMax.Properties.Mask.IgnoreMaskBlank")));
            this.calcEditMax.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("calcEditMax.Properties.Mask.MaskType")));
            this.calcEditMax.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("calcEditMax.Properties.Mask.PlaceHolder")));
            this.calcEditMax.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("calcEditMax.Properties.Mask.SaveLiteral")));
            this.calcEditMax.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("calcEditMax.Properties.Mask.ShowPlaceHolders")));
            this.calcEditMax.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("calcEditMax.Properties.Mask.UseMaskAsDisplayFormat")));
            this.calcEditMax.Properties.NullValuePrompt = resources.GetString("calcEditMax.Properties.NullValuePrompt");
            this.calcEditMax.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("calcEditMax.Properties.NullValuePromptShowForEmptyValue")));
            this.calcEditMax.EditValueChanged += new System.EventHandler(this.calcEditMax_EditValueChanged);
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
            // lblFactor
            // 
            resources.ApplyResources(this.lblFactor, "lblFactor");
            this.lblFactor.Name = "lblFactor";
            // 
            // NestedListDimmerEditPopup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblFactor);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.calcEditMax);
            this.Controls.Add(this.calcEditFactor);
            this.Controls.Add(this.calcEditMin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btn_Ok);
            this.Name = "NestedListDimmerEditPopup";
            ((System.ComponentModel.ISupportInitialize)(this.calcEditMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEditFactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEditMax.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btn_Ok;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.CalcEdit calcEditMin;
        private DevExpress.XtraEditors.CalcEdit calcEditFactor;
        private DevExpress.XtraEditors.CalcEdit calcEditMax;
        private DevExpress.XtraEditors.LabelControl lblMin;
        private DevExpress.XtraEditors.LabelControl lblMax;
        private DevExpress.XtraEditors.LabelControl lblFactor;
    }
}

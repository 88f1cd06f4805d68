namespace Sydefen.Editors.Weather
{
    partial class WeatherLocationEditorUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeatherLocationEditorUserControl));
            this.txtLocation = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.cmbSearchResult = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtUrlCode = new DevExpress.XtraEditors.TextEdit();
            this.lblQueryLink = new DevExpress.XtraEditors.LabelControl();
            this.textEditLong = new DevExpress.XtraEditors.TextEdit();
            this.textEditLat = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearchResult.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrlCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLong.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLat.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtLocation
            // 
            resources.ApplyResources(this.txtLocation, "txtLocation");
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.EditValueChanged += new System.EventHandler(this.txtLocation_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cmbSearchResult
            // 
            resources.ApplyResources(this.cmbSearchResult, "cmbSearchResult");
            this.cmbSearchResult.Name = "cmbSearchResult";
            this.cmbSearchResult.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbSearchResult.Properties.Buttons"))))});
            this.cmbSearchResult.SelectedIndexChanged += new System.EventHandler(this.cmbSearchResult_SelectedIndexChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // txtUrlCode
            // 
            resources.ApplyResources(this.txtUrlCode, "txtUrlCode");
            this.txtUrlCode.Name = "txtUrlCode";
            // 
            // lblQueryLink
            // 
            resources.ApplyResources(this.lblQueryLink, "lblQueryLink");
            this.lblQueryLink.Name = "lblQueryLink";
            // 
            // textEditLong
            // 
            resources.ApplyResources(this.textEditLong, "textEditLong");
            this.textEditLong.Name = "textEditLong";
            // 
            // textEditLat
            // 
            resources.ApplyResources(this.textEditLat, "textEditLat");
            this.textEditLat.Name = "textEditLat";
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
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // WeatherLocationEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.textEditLat);
            this.Controls.Add(this.textEditLong);
            this.Controls.Add(this.lblQueryLink);
            this.Controls.Add(this.txtUrlCode);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cmbSearchResult);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtLocation);
            this.Name = "WeatherLocationEditorUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.txtLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSearchResult.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrlCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLong.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLat.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtLocation;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSearchResult;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtUrlCode;
        private DevExpress.XtraEditors.LabelControl lblQueryLink;
        private DevExpress.XtraEditors.TextEdit textEditLong;
        private DevExpress.XtraEditors.TextEdit textEditLat;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl lblMessage;
    }
}

namespace Sydefen.Editors.DataPoint
{
    partial class DataPointTypeEditor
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.comboBoxEditTypen = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTypen.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEditTypen
            // 
            this.comboBoxEditTypen.Location = new System.Drawing.Point(42, 44);
            this.comboBoxEditTypen.Name = "comboBoxEditTypen";
            this.comboBoxEditTypen.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditTypen.Size = new System.Drawing.Size(258, 20);
            this.comboBoxEditTypen.TabIndex = 0;
            this.comboBoxEditTypen.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditTypen_SelectedIndexChanged);
            // 
            // DataPointTypeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxEditTypen);
            this.Name = "DataPointTypeEditor";
            this.Size = new System.Drawing.Size(362, 361);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTypen.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTypen;
    }
}

namespace Sydefen.Editors.ScriptInterpreter
{
    partial class ScriptInterpreterUserControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptInterpreterUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkPython = new DevExpress.XtraEditors.CheckEdit();
            this.chkLua = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlInterpreter = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_LUA = new DevExpress.XtraTab.XtraTabPage();
            this.tabPage_Python = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Python_AdditionalScriptsPath = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Python_Dll = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Python_Home = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Python_BasePath = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkPython.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLua.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlInterpreter)).BeginInit();
            this.tabCrtlInterpreter.SuspendLayout();
            this.tabPage_Python.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_AdditionalScriptsPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_Dll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_Home.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_BasePath.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.chkPython);
            this.groupBox1.Controls.Add(this.chkLua);
            this.groupBox1.Name = "groupBox1";
            // 
            // chkPython
            // 
            resources.ApplyResources(this.chkPython, "chkPython");
            this.chkPython.Name = "chkPython";
            this.chkPython.Properties.Caption = resources.GetString("chkPython.Properties.Caption");
            this.chkPython.Properties.DisplayValueChecked = resources.GetString("chkPython.Properties.DisplayValueChecked");
            this.chkPython.Properties.DisplayValueGrayed = resources.GetString("chkPython.Properties.DisplayValueGrayed");
            this.chkPython.Properties.DisplayValueUnchecked = resources.GetString("chkPython.Properties.DisplayValueUnchecked");
            this.chkPython.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkPython.Properties.GlyphVerticalAlignment")));
            this.chkPython.Properties.RadioGroupIndex = 1;
            this.chkPython.TabStop = false;
            this.chkPython.CheckedChanged += new System.EventHandler(this.chkGlobalCache_CheckedChanged);
            // 
            // chkLua
            // 
            resources.ApplyResources(this.chkLua, "chkLua");
            this.chkLua.Name = "chkLua";
            this.chkLua.Properties.Caption = resources.GetString("chkLua.Properties.Caption");
            this.chkLua.Properties.DisplayValueChecked = resources.GetString("chkLua.Properties.DisplayValueChecked");
            this.chkLua.Properties.DisplayValueGrayed = resources.GetString("chkLua.Properties.DisplayValueGrayed");
            this.chkLua.Properties.DisplayValueUnchecked = resources.GetString("chkLua.Properties.DisplayValueUnchecked");
            this.chkLua.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkLua.Properties.GlyphVerticalAlignment")));
            this.chkLua.Properties.RadioGroupIndex = 1;
            this.chkLua.TabStop = false;
            this.chkLua.CheckedChanged += new System.EventHandler(this.chkComPort_CheckedChanged);
            // 
            // tabCrtlInterpreter
            // 
            resources.ApplyResources(this.tabCrtlInterpreter, "tabCrtlInterpreter");
            this.tabCrtlInterpreter.Name = "tabCrtlInterpreter";
            this.tabCrtlInterpreter.SelectedTabPage = this.tabPage_LUA;
            this.tabCrtlInterpreter.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_LUA,
            this.tabPage_Python});
            // 
            // tabPage_LUA
            // 
            resources.ApplyResources(this.tabPage_LUA, "tabPage_LUA");
            this.tabPage_LUA.Name = "tabPage_LUA";
            // 
            // tabPage_Python
            // 
            resources.ApplyResources(this.tabPage_Python, "tabPage_Python");
            this.tabPage_Python.Controls.Add(this.simpleButton5);
            this.tabPage_Python.Controls.Add(this.textEdit_Python_AdditionalScriptsPath);
            this.tabPage_Python.Controls.Add(this.labelControl3);
            this.tabPage_Python.Controls.Add(this.simpleButton4);
            this.tabPage_Python.Controls.Add(this.simpleButton3);
            this.tabPage_Python.Controls.Add(this.simpleButton2);
            this.tabPage_Python.Controls.Add(this.simpleButton1);
            this.tabPage_Python.Controls.Add(this.textEdit_Python_Dll);
            this.tabPage_Python.Controls.Add(this.labelControl2);
            this.tabPage_Python.Controls.Add(this.textEdit_Python_Home);
            this.tabPage_Python.Controls.Add(this.labelControl1);
            this.tabPage_Python.Controls.Add(this.textEdit_Python_BasePath);
            this.tabPage_Python.Controls.Add(this.labelControl4);
            this.tabPage_Python.Name = "tabPage_Python";
            // 
            // simpleButton5
            // 
            resources.ApplyResources(this.simpleButton5, "simpleButton5");
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Click += new System.EventHandler(this.simpleButton5_Click);
            // 
            // textEdit_Python_AdditionalScriptsPath
            // 
            resources.ApplyResources(this.textEdit_Python_AdditionalScriptsPath, "textEdit_Python_AdditionalScriptsPath");
            this.textEdit_Python_AdditionalScriptsPath.Name = "textEdit_Python_AdditionalScriptsPath";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // simpleButton4
            // 
            resources.ApplyResources(this.simpleButton4, "simpleButton4");
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // simpleButton3
            // 
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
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
            // textEdit_Python_Dll
            // 
            resources.ApplyResources(this.textEdit_Python_Dll, "textEdit_Python_Dll");
            this.textEdit_Python_Dll.Name = "textEdit_Python_Dll";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // textEdit_Python_Home
            // 
            resources.ApplyResources(this.textEdit_Python_Home, "textEdit_Python_Home");
            this.textEdit_Python_Home.Name = "textEdit_Python_Home";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // textEdit_Python_BasePath
            // 
            resources.ApplyResources(this.textEdit_Python_BasePath, "textEdit_Python_BasePath");
            this.textEdit_Python_BasePath.Name = "textEdit_Python_BasePath";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // ScriptInterpreterUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.tabCrtlInterpreter);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.groupBox1);
            this.Name = "ScriptInterpreterUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkPython.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLua.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlInterpreter)).EndInit();
            this.tabCrtlInterpreter.ResumeLayout(false);
            this.tabPage_Python.ResumeLayout(false);
            this.tabPage_Python.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_AdditionalScriptsPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_Dll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_Home.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Python_BasePath.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chkPython;
        private DevExpress.XtraEditors.CheckEdit chkLua;
        private DevExpress.XtraTab.XtraTabControl tabCrtlInterpreter;
        private DevExpress.XtraTab.XtraTabPage tabPage_LUA;
        private DevExpress.XtraTab.XtraTabPage tabPage_Python;
        private DevExpress.XtraEditors.TextEdit textEdit_Python_BasePath;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit_Python_Dll;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEdit_Python_Home;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.TextEdit textEdit_Python_AdditionalScriptsPath;
        private DevExpress.XtraEditors.LabelControl labelControl3;
    }
}

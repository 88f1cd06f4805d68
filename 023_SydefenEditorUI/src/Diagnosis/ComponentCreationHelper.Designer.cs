namespace Sydefen.Editor.UI.Diagnosis
{
  partial class ComponentCreationHelper
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.gbGeneralData = new DevExpress.XtraEditors.GroupControl();
      this.lbControlNamespace = new DevExpress.XtraEditors.LabelControl();
      this.lbControlDLL = new DevExpress.XtraEditors.LabelControl();
      this.lbViewModelNamespace = new DevExpress.XtraEditors.LabelControl();
      this.lbViewModelDLL = new DevExpress.XtraEditors.LabelControl();
      this.lbComponentNamespace = new DevExpress.XtraEditors.LabelControl();
      this.lbComponentDLL = new DevExpress.XtraEditors.LabelControl();
      this.sbGenerateCode = new DevExpress.XtraEditors.SimpleButton();
      this.cbNamespaceOfControl = new DevExpress.XtraEditors.ComboBoxEdit();
      this.beDLLContainingControl = new DevExpress.XtraEditors.ButtonEdit();
      this.cbNamespaceOfViewModel = new DevExpress.XtraEditors.ComboBoxEdit();
      this.beDLLContainingViewModel = new DevExpress.XtraEditors.ButtonEdit();
      this.cbNamespaceOfComponent = new DevExpress.XtraEditors.ComboBoxEdit();
      this.beDLLContainingComponent = new DevExpress.XtraEditors.ButtonEdit();
      this.sbClose = new DevExpress.XtraEditors.SimpleButton();
      this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider( this.components );
      this.gbOutput = new DevExpress.XtraEditors.GroupControl();
      this.sbClear = new DevExpress.XtraEditors.SimpleButton();
      this.sbCopy = new DevExpress.XtraEditors.SimpleButton();
      this.meOutput = new DevExpress.XtraEditors.MemoEdit();
      this.tbControl = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.gbResult = new DevExpress.XtraEditors.GroupControl();
      this.meOutputNewComp = new DevExpress.XtraEditors.MemoEdit();
      this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
      this.tbComponentName = new System.Windows.Forms.TextBox();
      this.cbIsVisible = new System.Windows.Forms.CheckBox();
      this.lbCompName = new DevExpress.XtraEditors.LabelControl();
      this.btnGenerateNewCompSnippets = new DevExpress.XtraEditors.SimpleButton();
      this.gbGeneralData.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfControl.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingControl.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfViewModel.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingViewModel.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfComponent.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingComponent.Properties ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.dxErrorProvider1 ) ).BeginInit();
      this.gbOutput.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.meOutput.Properties ) ).BeginInit();
      this.tbControl.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.gbResult.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.meOutputNewComp.Properties ) ).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbGeneralData
      // 
      this.gbGeneralData.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.gbGeneralData.Controls.Add( this.lbControlNamespace );
      this.gbGeneralData.Controls.Add( this.lbControlDLL );
      this.gbGeneralData.Controls.Add( this.lbViewModelNamespace );
      this.gbGeneralData.Controls.Add( this.lbViewModelDLL );
      this.gbGeneralData.Controls.Add( this.lbComponentNamespace );
      this.gbGeneralData.Controls.Add( this.lbComponentDLL );
      this.gbGeneralData.Controls.Add( this.sbGenerateCode );
      this.gbGeneralData.Controls.Add( this.cbNamespaceOfControl );
      this.gbGeneralData.Controls.Add( this.beDLLContainingControl );
      this.gbGeneralData.Controls.Add( this.cbNamespaceOfViewModel );
      this.gbGeneralData.Controls.Add( this.beDLLContainingViewModel );
      this.gbGeneralData.Controls.Add( this.cbNamespaceOfComponent );
      this.gbGeneralData.Controls.Add( this.beDLLContainingComponent );
      this.gbGeneralData.Location = new System.Drawing.Point( 6, 6 );
      this.gbGeneralData.Name = "gbGeneralData";
      this.gbGeneralData.Size = new System.Drawing.Size( 749, 261 );
      this.gbGeneralData.TabIndex = 1;
      this.gbGeneralData.TabStop = false;
      this.gbGeneralData.Text = "Component Details";
      // 
      // lbControlNamespace
      // 
      this.lbControlNamespace.Location = new System.Drawing.Point( 14, 203 );
      this.lbControlNamespace.Name = "lbControlNamespace";
      this.lbControlNamespace.Size = new System.Drawing.Size( 46, 13 );
      this.lbControlNamespace.TabIndex = 15;
      this.lbControlNamespace.Text = "Fullname:";
      // 
      // lbControlDLL
      // 
      this.lbControlDLL.Location = new System.Drawing.Point( 14, 177 );
      this.lbControlDLL.Name = "lbControlDLL";
      this.lbControlDLL.Size = new System.Drawing.Size( 59, 13 );
      this.lbControlDLL.TabIndex = 13;
      this.lbControlDLL.Text = "Control DLL:";
      // 
      // lbViewModelNamespace
      // 
      this.lbViewModelNamespace.Location = new System.Drawing.Point( 14, 124 );
      this.lbViewModelNamespace.Name = "lbViewModelNamespace";
      this.lbViewModelNamespace.Size = new System.Drawing.Size( 46, 13 );
      this.lbViewModelNamespace.TabIndex = 11;
      this.lbViewModelNamespace.Text = "Fullname:";
      // 
      // lbViewModelDLL
      // 
      this.lbViewModelDLL.Location = new System.Drawing.Point( 14, 98 );
      this.lbViewModelDLL.Name = "lbViewModelDLL";
      this.lbViewModelDLL.Size = new System.Drawing.Size( 74, 13 );
      this.lbViewModelDLL.TabIndex = 9;
      this.lbViewModelDLL.Text = "ViewModel DLL:";
      // 
      // lbComponentNamespace
      // 
      this.lbComponentNamespace.Location = new System.Drawing.Point( 14, 49 );
      this.lbComponentNamespace.Name = "lbComponentNamespace";
      this.lbComponentNamespace.Size = new System.Drawing.Size( 46, 13 );
      this.lbComponentNamespace.TabIndex = 7;
      this.lbComponentNamespace.Text = "Fullname:";
      // 
      // lbComponentDLL
      // 
      this.lbComponentDLL.Location = new System.Drawing.Point( 14, 23 );
      this.lbComponentDLL.Name = "lbComponentDLL";
      this.lbComponentDLL.Size = new System.Drawing.Size( 79, 13 );
      this.lbComponentDLL.TabIndex = 5;
      this.lbComponentDLL.Text = "Component DLL:";
      // 
      // sbGenerateCode
      // 
      this.sbGenerateCode.Location = new System.Drawing.Point( 14, 226 );
      this.sbGenerateCode.Name = "sbGenerateCode";
      this.sbGenerateCode.Size = new System.Drawing.Size( 148, 23 );
      this.sbGenerateCode.TabIndex = 17;
      this.sbGenerateCode.Text = "&Generate Code Snippet";
      this.sbGenerateCode.Click += new System.EventHandler( this.sbGenerateCode_Click );
      // 
      // cbNamespaceOfControl
      // 
      this.cbNamespaceOfControl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cbNamespaceOfControl.Location = new System.Drawing.Point( 155, 200 );
      this.cbNamespaceOfControl.Name = "cbNamespaceOfControl";
      this.cbNamespaceOfControl.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)} );
      this.cbNamespaceOfControl.Size = new System.Drawing.Size( 582, 20 );
      this.cbNamespaceOfControl.TabIndex = 16;
      // 
      // beDLLContainingControl
      // 
      this.beDLLContainingControl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.beDLLContainingControl.Location = new System.Drawing.Point( 155, 174 );
      this.beDLLContainingControl.Name = "beDLLContainingControl";
      this.beDLLContainingControl.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()} );
      this.beDLLContainingControl.Size = new System.Drawing.Size( 582, 20 );
      this.beDLLContainingControl.TabIndex = 14;
      this.beDLLContainingControl.EditValueChanged += new System.EventHandler( this.beDLLContainingControl_EditValueChanged );
      this.beDLLContainingControl.Click += new System.EventHandler( this.beDLLSelector_Clicked );
      // 
      // cbNamespaceOfViewModel
      // 
      this.cbNamespaceOfViewModel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cbNamespaceOfViewModel.Location = new System.Drawing.Point( 155, 121 );
      this.cbNamespaceOfViewModel.Name = "cbNamespaceOfViewModel";
      this.cbNamespaceOfViewModel.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)} );
      this.cbNamespaceOfViewModel.Size = new System.Drawing.Size( 582, 20 );
      this.cbNamespaceOfViewModel.TabIndex = 12;
      // 
      // beDLLContainingViewModel
      // 
      this.beDLLContainingViewModel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.beDLLContainingViewModel.Location = new System.Drawing.Point( 155, 95 );
      this.beDLLContainingViewModel.Name = "beDLLContainingViewModel";
      this.beDLLContainingViewModel.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()} );
      this.beDLLContainingViewModel.Size = new System.Drawing.Size( 582, 20 );
      this.beDLLContainingViewModel.TabIndex = 10;
      this.beDLLContainingViewModel.EditValueChanged += new System.EventHandler( this.beDLLContainingViewModel_EditValueChanged );
      this.beDLLContainingViewModel.Click += new System.EventHandler( this.beDLLSelector_Clicked );
      // 
      // cbNamespaceOfComponent
      // 
      this.cbNamespaceOfComponent.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cbNamespaceOfComponent.Location = new System.Drawing.Point( 155, 46 );
      this.cbNamespaceOfComponent.Name = "cbNamespaceOfComponent";
      this.cbNamespaceOfComponent.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)} );
      this.cbNamespaceOfComponent.Size = new System.Drawing.Size( 582, 20 );
      this.cbNamespaceOfComponent.TabIndex = 8;
      // 
      // beDLLContainingComponent
      // 
      this.beDLLContainingComponent.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.beDLLContainingComponent.Location = new System.Drawing.Point( 155, 20 );
      this.beDLLContainingComponent.Name = "beDLLContainingComponent";
      this.beDLLContainingComponent.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()} );
      this.beDLLContainingComponent.Size = new System.Drawing.Size( 583, 20 );
      this.beDLLContainingComponent.TabIndex = 6;
      this.beDLLContainingComponent.EditValueChanged += new System.EventHandler( this.beDLLContainingComponent_EditValueChanged );
      this.beDLLContainingComponent.Click += new System.EventHandler( this.beDLLSelector_Clicked );
      // 
      // sbClose
      // 
      this.sbClose.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.sbClose.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.sbClose.Location = new System.Drawing.Point( 627, 282 );
      this.sbClose.Name = "sbClose";
      this.sbClose.Size = new System.Drawing.Size( 110, 23 );
      this.sbClose.TabIndex = 18;
      this.sbClose.Text = "C&lose";
      this.sbClose.Click += new System.EventHandler( this.sbClose_Click );
      // 
      // dxErrorProvider1
      // 
      this.dxErrorProvider1.ContainerControl = this;
      // 
      // gbOutput
      // 
      this.gbOutput.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.gbOutput.Controls.Add( this.sbClear );
      this.gbOutput.Controls.Add( this.sbClose );
      this.gbOutput.Controls.Add( this.sbCopy );
      this.gbOutput.Controls.Add( this.meOutput );
      this.gbOutput.Location = new System.Drawing.Point( 6, 275 );
      this.gbOutput.Name = "gbOutput";
      this.gbOutput.Size = new System.Drawing.Size( 749, 314 );
      this.gbOutput.TabIndex = 19;
      this.gbOutput.TabStop = false;
      this.gbOutput.Text = "Generated Code Snippet";
      // 
      // sbClear
      // 
      this.sbClear.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
      this.sbClear.Location = new System.Drawing.Point( 160, 282 );
      this.sbClear.Name = "sbClear";
      this.sbClear.Size = new System.Drawing.Size( 110, 23 );
      this.sbClear.TabIndex = 22;
      this.sbClear.Text = "Cl&ear";
      this.sbClear.Click += new System.EventHandler( this.sbClear_Click );
      // 
      // sbCopy
      // 
      this.sbCopy.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
      this.sbCopy.Location = new System.Drawing.Point( 6, 282 );
      this.sbCopy.Name = "sbCopy";
      this.sbCopy.Size = new System.Drawing.Size( 110, 23 );
      this.sbCopy.TabIndex = 21;
      this.sbCopy.Text = "&Copy";
      this.sbCopy.Click += new System.EventHandler( this.sbCopy_Click );
      // 
      // meOutput
      // 
      this.meOutput.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.meOutput.EditValue = "";
      this.meOutput.Location = new System.Drawing.Point( 6, 20 );
      this.meOutput.Name = "meOutput";
      this.meOutput.Properties.Appearance.Font = new System.Drawing.Font( "Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
      this.meOutput.Properties.Appearance.Options.UseFont = true;
      this.meOutput.Size = new System.Drawing.Size( 732, 252 );
      this.meOutput.TabIndex = 20;
      // 
      // tbControl
      // 
      this.tbControl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.tbControl.Controls.Add( this.tabPage1 );
      this.tbControl.Controls.Add( this.tabPage2 );
      this.tbControl.Location = new System.Drawing.Point( 3, 3 );
      this.tbControl.Name = "tbControl";
      this.tbControl.SelectedIndex = 0;
      this.tbControl.Size = new System.Drawing.Size( 818, 611 );
      this.tbControl.TabIndex = 20;
      // 
      // tabPage1
      // 
      this.tabPage1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tabPage1.Controls.Add( this.gbGeneralData );
      this.tabPage1.Controls.Add( this.gbOutput );
      this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
      this.tabPage1.Size = new System.Drawing.Size( 810, 585 );
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "Generate Code for existing Component";
      // 
      // tabPage2
      // 
      this.tabPage2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.tabPage2.Controls.Add( this.gbResult );
      this.tabPage2.Controls.Add( this.groupBox1 );
      this.tabPage2.Location = new System.Drawing.Point( 4, 22 );
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new System.Windows.Forms.Padding( 3 );
      this.tabPage2.Size = new System.Drawing.Size( 810, 585 );
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "Generate Code for new Component";
      // 
      // gbResult
      // 
      this.gbResult.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.gbResult.Controls.Add( this.meOutputNewComp );
      this.gbResult.Location = new System.Drawing.Point( 7, 111 );
      this.gbResult.Name = "gbResult";
      this.gbResult.Size = new System.Drawing.Size( 797, 468 );
      this.gbResult.TabIndex = 3;
      this.gbResult.TabStop = false;
      this.gbResult.Text = "Result";
      // 
      // meOutputNewComp
      // 
      this.meOutputNewComp.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.meOutputNewComp.EditValue = "";
      this.meOutputNewComp.Location = new System.Drawing.Point( 8, 20 );
      this.meOutputNewComp.Name = "meOutputNewComp";
      this.meOutputNewComp.Properties.Appearance.Font = new System.Drawing.Font( "Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
      this.meOutputNewComp.Properties.Appearance.Options.UseFont = true;
      this.meOutputNewComp.Size = new System.Drawing.Size( 781, 442 );
      this.meOutputNewComp.TabIndex = 21;
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.groupBox1.Controls.Add( this.tbComponentName );
      this.groupBox1.Controls.Add( this.cbIsVisible );
      this.groupBox1.Controls.Add( this.lbCompName );
      this.groupBox1.Controls.Add( this.btnGenerateNewCompSnippets );
      this.groupBox1.Location = new System.Drawing.Point( 6, 6 );
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size( 798, 98 );
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Component Details";
      // 
      // tbComponentName
      // 
      this.tbComponentName.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.tbComponentName.Location = new System.Drawing.Point( 155, 20 );
      this.tbComponentName.Name = "tbComponentName";
      this.tbComponentName.Size = new System.Drawing.Size( 632, 21 );
      this.tbComponentName.TabIndex = 21;
      // 
      // cbIsVisible
      // 
      this.cbIsVisible.AutoSize = true;
      this.cbIsVisible.Checked = true;
      this.cbIsVisible.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbIsVisible.Location = new System.Drawing.Point( 155, 44 );
      this.cbIsVisible.Name = "cbIsVisible";
      this.cbIsVisible.Size = new System.Drawing.Size( 113, 17 );
      this.cbIsVisible.TabIndex = 18;
      this.cbIsVisible.Text = "Visible Component";
      this.cbIsVisible.UseVisualStyleBackColor = true;
      // 
      // lbCompName
      // 
      this.lbCompName.Location = new System.Drawing.Point( 14, 23 );
      this.lbCompName.Name = "lbCompName";
      this.lbCompName.Size = new System.Drawing.Size( 88, 13 );
      this.lbCompName.TabIndex = 7;
      this.lbCompName.Text = "Component name:";
      // 
      // btnGenerateNewCompSnippets
      // 
      this.btnGenerateNewCompSnippets.Location = new System.Drawing.Point( 14, 67 );
      this.btnGenerateNewCompSnippets.Name = "btnGenerateNewCompSnippets";
      this.btnGenerateNewCompSnippets.Size = new System.Drawing.Size( 148, 23 );
      this.btnGenerateNewCompSnippets.TabIndex = 17;
      this.btnGenerateNewCompSnippets.Text = "&Generate Code Snippets";
      this.btnGenerateNewCompSnippets.Click += new System.EventHandler( this.btnGenerateNewCompSnippets_Click );
      // 
      // ComponentCreationHelper
      // 
      this.Appearance.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.Appearance.Options.UseBackColor = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 833, 626 );
      this.Controls.Add( this.tbControl );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.MinimumSize = new System.Drawing.Size( 800, 660 );
      this.Name = "ComponentCreationHelper";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "ComponentCreationHelper";
      this.gbGeneralData.ResumeLayout( false );
      this.gbGeneralData.PerformLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfControl.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingControl.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfViewModel.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingViewModel.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.cbNamespaceOfComponent.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.beDLLContainingComponent.Properties ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.dxErrorProvider1 ) ).EndInit();
      this.gbOutput.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this.meOutput.Properties ) ).EndInit();
      this.tbControl.ResumeLayout( false );
      this.tabPage1.ResumeLayout( false );
      this.tabPage2.ResumeLayout( false );
      this.gbResult.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this.meOutputNewComp.Properties ) ).EndInit();
      this.groupBox1.ResumeLayout( false );
      this.groupBox1.PerformLayout();
      this.ResumeLayout( false );
    }

    private DevExpress.XtraEditors.GroupControl gbGeneralData;
    private DevExpress.XtraEditors.ComboBoxEdit cbNamespaceOfControl;
    private DevExpress.XtraEditors.ButtonEdit beDLLContainingControl;
    private DevExpress.XtraEditors.LabelControl lbControlNamespace;
    private DevExpress.XtraEditors.LabelControl lbControlDLL;
    private DevExpress.XtraEditors.ComboBoxEdit cbNamespaceOfViewModel;
    private DevExpress.XtraEditors.ButtonEdit beDLLContainingViewModel;
    private DevExpress.XtraEditors.LabelControl lbViewModelNamespace;
    private DevExpress.XtraEditors.LabelControl lbViewModelDLL;
    private DevExpress.XtraEditors.ComboBoxEdit cbNamespaceOfComponent;
    private DevExpress.XtraEditors.ButtonEdit beDLLContainingComponent;
    private DevExpress.XtraEditors.LabelControl lbComponentNamespace;
    private DevExpress.XtraEditors.LabelControl lbComponentDLL;
    private DevExpress.XtraEditors.SimpleButton sbGenerateCode;
    private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
    private DevExpress.XtraEditors.SimpleButton sbClose;
    private DevExpress.XtraEditors.GroupControl gbOutput;
    private DevExpress.XtraEditors.MemoEdit meOutput;
    private DevExpress.XtraEditors.SimpleButton sbCopy;
    private DevExpress.XtraEditors.SimpleButton sbClear;
    private System.Windows.Forms.TabControl tbControl;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private DevExpress.XtraEditors.GroupControl groupBox1;
    private System.Windows.Forms.CheckBox cbIsVisible;
    private DevExpress.XtraEditors.LabelControl lbCompName;
    private DevExpress.XtraEditors.SimpleButton btnGenerateNewCompSnippets;
    private System.Windows.Forms.TextBox tbComponentName;
    private DevExpress.XtraEditors.GroupControl gbResult;
    private DevExpress.XtraEditors.MemoEdit meOutputNewComp;
  }
}

/*
 * Provides a popup panel for editing a Modbus Options object, plus editor descriptors that set
 * integer ranges or supply a list of device types. Assigning EditValue stores the result of
 * value.Clone(), or a new Options when null, and copies each field into a check or spin control.
 * The OK button writes every control back into that stored object and closes the owning popup.
 * Cancel cancels the popup without writing anything. The descriptor classes set the inherited
 * limits or data before delegating to base.Initialize. The device-type list is read from disk into
 * a static array shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Sydefen.Definitions.Modbus;

namespace Sydefen.Editors.ModbusGeneric
{
    public class OptionsUserControl : UserControl
    {
        /// <summary>
        /// The object being edited. It is null until EditValue is assigned, so EditValue must be
        /// set before FillControl runs or OK is clicked.
        /// </summary>
        private Options Options;

        /// <summary>
        /// The popup edit that hosts this panel. The host must assign it before either button is
        /// clicked, because both handlers call it without a null check.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.CheckEdit checkEdit_OnlyConnected;
        private DevExpress.XtraEditors.SpinEdit spinEditBlockSize;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ErrorCount;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ReadPause;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckEdit checkEdit_BlockRead;
        private DevExpress.XtraEditors.CheckEdit checkEdit_BlockWrite;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Autodisconnect;
        private DevExpress.XtraEditors.CheckEdit checkEdit_WriteOnChange;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CyclicRead;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CyclicWrite;
        private DevExpress.XtraEditors.SpinEdit spinEdit_WritePause;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit checkEdit_RetryRead;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseLegacyLib;

        public OptionsUserControl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The getter returns the stored object, which reflects control values only after OK has
        /// been clicked.
        /// </summary>
        public Options EditValue
        {
            get
            {
                return Options;
            }
            set
            {
                // A null value is replaced by a new Options with its own defaults, so the controls
                // always have something to display.
                if (value != null)
                {
                    Options = (Options)value.Clone();
                }
                else
                {
                    Options = new Options();
                }
                FillControl();
            }



        }


        /// <summary>
        /// Copies each Options field into its control. The spin editors' limits come from
        /// InitializeComponent: block size 1–250, error count 1–10, and pauses and timeout 1–5000.
        /// </summary>
        private void FillControl()
        {

            checkEdit_Autodisconnect.Checked = Options.AutoDisconnect;
            checkEdit_BlockRead.Checked = Options.UseBlockRead;
            checkEdit_BlockWrite.Checked = Options.UseBlockWrite;
            checkEdit_CyclicRead.Checked = Options.CyclicUpdate;
            checkEdit_CyclicWrite.Checked = Options.CyclicWrite;
            checkEdit_OnlyConnected.Checked = Options.OnlyConnected;
            checkEdit_WriteOnChange.Checked = Options.ImmediateSendOnChange;
            spinEditBlockSize.Value = Options.MaxBlockSize;
            spinEdit_ErrorCount.Value = Options.NumberOfErrorsBeforeFailure;
            spinEdit_ReadPause.Value = Options.CyclicUpdatePause;
            spinEdit_WritePause.Value = Options.CyclicWritePause;
            spinEdit_Timeout.Value = Options.Timeout;
            checkEdit_RetryRead.Checked = Options.RetryRead;
            checkEdit_UseLegacyLib.Checked = Options.UseLegacy;
           


        }



        /// <summary>
        /// Pushes all control values into Options in a single pass, then closes the popup so the
        /// host can read EditValue.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            bool CloseRequested = true;

            Options.AutoDisconnect = checkEdit_Autodisconnect.Checked;
            Options.UseBlockRead = checkEdit_BlockRead.Checked;
            Options.UseBlockWrite = checkEdit_BlockWrite.Checked;
            Options.CyclicUpdate = checkEdit_CyclicRead.Checked;
            Options.CyclicWrite = checkEdit_CyclicWrite.Checked;
            Options.OnlyConnected = checkEdit_OnlyConnected.Checked;
            Options.ImmediateSendOnChange = checkEdit_WriteOnChange.Checked;
            // IsFloatValue is false on these spin editors, so Value holds a whole number and
            // Convert.ToInt32 does not need to round it.
            Options.MaxBlockSize = Convert.ToInt32(spinEditBlockSize.Value);
            Options.NumberOfErrorsBeforeFailure = Convert.ToInt32(spinEdit_ErrorCount.Value);
            Options.CyclicUpdatePause = Convert.ToInt32(spinEdit_ReadPause.Value);
            Options.CyclicWritePause = Convert.ToInt32(spinEdit_WritePause.Value);
            Options.Timeout = Convert.ToInt32(spinEdit_Timeout.Value);
            Options.UseLegacy = checkEdit_UseLegacyLib.Checked;
            Options.RetryRead = checkEdit_RetryRead.Checked;

            if (CloseRequested)
            {
                OwnerEdit.ClosePopup();
            }


        }

        /// <summary>
        /// Leaves Options untouched. Values typed into the controls stay visible until EditValue is
        /// assigned again and FillControl refills them.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }


        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_WritePause = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_OnlyConnected = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditBlockSize = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_ErrorCount = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_ReadPause = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_BlockRead = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_BlockWrite = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Autodisconnect = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_WriteOnChange = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_CyclicRead = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_CyclicWrite = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_RetryRead = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_UseLegacyLib = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_WritePause.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OnlyConnected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBlockSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ErrorCount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ReadPause.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BlockRead.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BlockWrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Autodisconnect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WriteOnChange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CyclicRead.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CyclicWrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RetryRead.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseLegacyLib.Properties)).BeginInit();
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
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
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
            // spinEdit_WritePause
            // 
            resources.ApplyResources(this.spinEdit_WritePause, "spinEdit_WritePause");
            this.spinEdit_WritePause.Name = "spinEdit_WritePause";
            this.spinEdit_WritePause.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_WritePause.Properties.Buttons"))))});
            this.spinEdit_WritePause.Properties.IsFloatValue = false;
            this.spinEdit_WritePause.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinEdit_WritePause.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Timeout.Properties.Buttons"))))});
            this.spinEdit_Timeout.Properties.IsFloatValue = false;
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkEdit_OnlyConnected
            // 
            resources.ApplyResources(this.checkEdit_OnlyConnected, "checkEdit_OnlyConnected");
            this.checkEdit_OnlyConnected.Name = "checkEdit_OnlyConnected";
            this.checkEdit_OnlyConnected.Properties.Caption = resources.GetString("checkEdit_OnlyConnected.Properties.Caption");
            this.checkEdit_OnlyConnected.Properties.DisplayValueChecked = resources.GetString("checkEdit_OnlyConnected.Properties.DisplayValueChecked");
            this.checkEdit_OnlyConnected.Properties.DisplayValueGrayed = resources.GetString("checkEdit_OnlyConnected.Properties.DisplayValueGrayed");
            this.checkEdit_OnlyConnected.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_OnlyConnected.Properties.DisplayValueUnchecked");
            this.checkEdit_OnlyConnected.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_OnlyConnected.Properties.GlyphVerticalAlignment")));
            // 
            // spinEditBlockSize
            // 
            resources.ApplyResources(this.spinEditBlockSize, "spinEditBlockSize");
            this.spinEditBlockSize.Name = "spinEditBlockSize";
            this.spinEditBlockSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditBlockSize.Properties.Buttons"))))});
            this.spinEditBlockSize.Properties.IsFloatValue = false;
            this.spinEditBlockSize.Properties.MaxValue = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.spinEditBlockSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinEdit_ErrorCount
            // 
            resources.ApplyResources(this.spinEdit_ErrorCount, "spinEdit_ErrorCount");
            this.spinEdit_ErrorCount.Name = "spinEdit_ErrorCount";
            this.spinEdit_ErrorCount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ErrorCount.Properties.Buttons"))))});
            this.spinEdit_ErrorCount.Properties.IsFloatValue = false;
            this.spinEdit_ErrorCount.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEdit_ErrorCount.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinEdit_ReadPause
            // 
            resources.ApplyResources(this.spinEdit_ReadPause, "spinEdit_ReadPause");
            this.spinEdit_ReadPause.Name = "spinEdit_ReadPause";
            this.spinEdit_ReadPause.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ReadPause.Properties.Buttons"))))});
            this.spinEdit_ReadPause.Properties.IsFloatValue = false;
            this.spinEdit_ReadPause.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinEdit_ReadPause.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkEdit_BlockRead
            // 
            resources.ApplyResources(this.checkEdit_BlockRead, "checkEdit_BlockRead");
            this.checkEdit_BlockRead.Name = "checkEdit_BlockRead";
            this.checkEdit_BlockRead.Properties.Caption = resources.GetString("checkEdit_BlockRead.Properties.Caption");
            this.checkEdit_BlockRead.Properties.DisplayValueChecked = resources.GetString("checkEdit_BlockRead.Properties.DisplayValueChecked");
            this.checkEdit_BlockRead.Properties.DisplayValueGrayed = resources.GetString("checkEdit_BlockRead.Properties.DisplayValueGrayed");
            this.checkEdit_BlockRead.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_BlockRead.Properties.DisplayValueUnchecked");
            this.checkEdit_BlockRead.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_BlockRead.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_BlockWrite
            // 
            resources.ApplyResources(this.checkEdit_BlockWrite, "checkEdit_BlockWrite");
            this.checkEdit_BlockWrite.Name = "checkEdit_BlockWrite";
            this.checkEdit_BlockWrite.Properties.Caption = resources.GetString("checkEdit_BlockWrite.Properties.Caption");
            this.checkEdit_BlockWrite.Properties.DisplayValueChecked = resources.GetString("checkEdit_BlockWrite.Properties.DisplayValueChecked");
            this.checkEdit_BlockWrite.Properties.DisplayValueGrayed = resources.GetString("checkEdit_BlockWrite.Properties.DisplayValueGrayed");
            this.checkEdit_BlockWrite.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_BlockWrite.Properties.DisplayValueUnchecked");
            this.checkEdit_BlockWrite.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_BlockWrite.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_Autodisconnect
            // 
            resources.ApplyResources(this.checkEdit_Autodisconnect, "checkEdit_Autodisconnect");
            this.checkEdit_Autodisconnect.Name = "checkEdit_Autodisconnect";
            this.checkEdit_Autodisconnect.Properties.Caption = resources.GetString("checkEdit_Autodisconnect.Properties.Caption");
            this.checkEdit_Autodisconnect.Properties.DisplayValueChecked = resources.GetString("checkEdit_Autodisconnect.Properties.DisplayValueChecked");
            this.checkEdit_Autodisconnect.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Autodisconnect.Properties.DisplayValueGrayed");
            this.checkEdit_Autodisconnect.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Autodisconnect.Properties.DisplayValueUnchecked");
            this.checkEdit_Autodisconnect.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Autodisconnect.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_WriteOnChange
            // 
            resources.ApplyResources(this.checkEdit_WriteOnChange, "checkEdit_WriteOnChange");
            this.checkEdit_WriteOnChange.Name = "checkEdit_WriteOnChange";
            this.checkEdit_WriteOnChange.Properties.Caption = resources.GetString("checkEdit_WriteOnChange.Properties.Caption");
            this.checkEdit_WriteOnChange.Properties.DisplayValueChecked = resources.GetString("checkEdit_WriteOnChange.Properties.DisplayValueChecked");
            this.checkEdit_WriteOnChange.Properties.DisplayValueGrayed = resources.GetString("checkEdit_WriteOnChange.Properties.DisplayValueGrayed");
            this.checkEdit_WriteOnChange.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_WriteOnChange.Properties.DisplayValueUnchecked");
            this.checkEdit_WriteOnChange.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_WriteOnChange.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_CyclicRead
            // 
            resources.ApplyResources(this.checkEdit_CyclicRead, "checkEdit_CyclicRead");
            this.checkEdit_CyclicRead.Name = "checkEdit_CyclicRead";
            this.checkEdit_CyclicRead.Properties.Caption = resources.GetString("checkEdit_CyclicRead.Properties.Caption");
            this.checkEdit_CyclicRead.Properties.DisplayValueChecked = resources.GetString("checkEdit_CyclicRead.Properties.DisplayValueChecked");
            this.checkEdit_CyclicRead.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CyclicRead.Properties.DisplayValueGrayed");
            this.checkEdit_CyclicRead.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CyclicRead.Properties.DisplayValueUnchecked");
            this.checkEdit_CyclicRead.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CyclicRead.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_CyclicWrite
            // 
            resources.ApplyResources(this.checkEdit_CyclicWrite, "checkEdit_CyclicWrite");
            this.checkEdit_CyclicWrite.Name = "checkEdit_CyclicWrite";
            this.checkEdit_CyclicWrite.Properties.Caption = resources.GetString("checkEdit_CyclicWrite.Properties.Caption");
            this.checkEdit_CyclicWrite.Properties.DisplayValueChecked = resources.GetString("checkEdit_CyclicWrite.Properties.DisplayValueChecked");
            this.checkEdit_CyclicWrite.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CyclicWrite.Properties.DisplayValueGrayed");
            this.checkEdit_CyclicWrite.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CyclicWrite.Properties.DisplayValueUnchecked");
            this.checkEdit_CyclicWrite.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CyclicWrite.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_RetryRead
            // 
            resources.ApplyResources(this.checkEdit_RetryRead, "checkEdit_RetryRead");
            this.checkEdit_RetryRead.Name = "checkEdit_RetryRead";
            this.checkEdit_RetryRead.Properties.Caption = resources.GetString("checkEdit_RetryRead.Properties.Caption");
            this.checkEdit_RetryRead.Properties.DisplayValueChecked = resources.GetString("checkEdit_RetryRead.Properties.DisplayValueChecked");
            this.checkEdit_RetryRead.Properties.DisplayValueGrayed = resources.GetString("checkEdit_RetryRead.Properties.DisplayValueGrayed");
            this.checkEdit_RetryRead.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_RetryRead.Properties.DisplayValueUnchecked");
            this.checkEdit_RetryRead.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_RetryRead.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_UseLegacyLib
            // 
            resources.ApplyResources(this.checkEdit_UseLegacyLib, "checkEdit_UseNModbus");
            this.checkEdit_UseLegacyLib.Name = "checkEdit_UseNModbus";
            this.checkEdit_UseLegacyLib.Properties.Caption = resources.GetString("checkEdit_UseNModbus.Properties.Caption");
            this.checkEdit_UseLegacyLib.Properties.DisplayValueChecked = resources.GetString("checkEdit_UseNModbus.Properties.DisplayValueChecked");
            this.checkEdit_UseLegacyLib.Properties.DisplayValueGrayed = resources.GetString("checkEdit_UseNModbus.Properties.DisplayValueGrayed");
            this.checkEdit_UseLegacyLib.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_UseNModbus.Properties.DisplayValueUnchecked");
            this.checkEdit_UseLegacyLib.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_UseNModbus.Properties.GlyphVerticalAlignment")));
            // 
            // OptionsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkEdit_UseLegacyLib);
            this.Controls.Add(this.checkEdit_RetryRead);
            this.Controls.Add(this.spinEdit_WritePause);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.checkEdit_CyclicWrite);
            this.Controls.Add(this.checkEdit_CyclicRead);
            this.Controls.Add(this.checkEdit_WriteOnChange);
            this.Controls.Add(this.checkEdit_Autodisconnect);
            this.Controls.Add(this.checkEdit_BlockWrite);
            this.Controls.Add(this.checkEdit_BlockRead);
            this.Controls.Add(this.spinEdit_ReadPause);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.spinEdit_ErrorCount);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.spinEditBlockSize);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.checkEdit_OnlyConnected);
            this.Controls.Add(this.spinEdit_Timeout);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "OptionsUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_WritePause.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OnlyConnected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBlockSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ErrorCount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ReadPause.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BlockRead.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BlockWrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Autodisconnect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WriteOnChange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CyclicRead.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CyclicWrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RetryRead.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseLegacyLib.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Sets the inherited m_MinValue and m_MaxValue to 1 and 120 before base.Initialize runs.
    /// </summary>
    public class EditorDescriptorUIntRangeMaxBlockSize : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 120;

            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorDeviceType : EditorDecriptorStringArray
    {
        /// <summary>
        /// A cache shared by every instance. It stays null while the devices folder is missing, so
        /// each later Initialize call checks the folder again.
        /// </summary>
        public static string[] DeviceTypes = null;

        protected override void Initialize(Type AType, object value, object data)
        {
            // The scan happens only when nothing is cached yet and the folder under the
            // installation path exists.
            if (DeviceTypes == null && System.IO.Directory.Exists(Sydefen.Definitions.Paths.PathDef.InstallalationPath + "\\devices"))
            {
                string[] sDevices = System.IO.Directory.GetFiles(Sydefen.Definitions.Paths.PathDef.InstallalationPath + "\\devices", "*.modbus");
                System.Collections.Generic.List<string> lst = new System.Collections.Generic.List<string>();

                foreach (string sDevice in sDevices)
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(sDevice);

                    // Strips the extension from the file name, so "Pump.modbus" becomes "Pump".
                    lst.Add(info.Name.Replace(info.Extension, ""));
                }

                DeviceTypes = lst.ToArray();
            }

            if (DeviceTypes != null)
            {
                // Sorts the shared array in place on every call, using current-culture comparison
                // that ignores case.
                Array.Sort(DeviceTypes, 0, DeviceTypes.Length, StringComparer.CurrentCultureIgnoreCase);

                // When a list is available it replaces the caller's data argument; otherwise the
                // argument passes through unchanged.
                data = DeviceTypes;
            }

            base.Initialize(AType, value, data);
        }
    }
    /// <summary>
    /// Limits the value to the range 0 to 247.
    /// </summary>
    public class EditorDescriptorUIntRangeDeviceId : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 247;

            base.Initialize(AType, value, data);
        }
    }
    /// <summary>
    /// Limits the value to the range 0 to 3600.
    /// </summary>
    public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 3600;

            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Limits the value to the range 1000 to 5000, which is narrower than the panel's timeout spin
    /// editor range of 1 to 5000.
    /// </summary>
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1000;
            m_MaxValue = 5000;

            base.Initialize(AType, value, data);
        }
    }
}

/*
 * Shows a modal dialog that edits one timer element: its name, its switch-on delay, its switch-off
 * delay and its pulse duration (each as hours, minutes and seconds), a send filter, input and
 * output negation, and retrigger mode. ShowFor builds a TimerParameterEditorController for the
 * element, copies the controller's values into the controls, and then shows the dialog. The
 * filter, negation and retrigger handlers pass each change to the controller at once. The three
 * durations and the name are written only when OK is clicked, and Commit runs only after the name
 * passes the uniqueness check. Every handler dereferences _controller, so ShowFor has to run
 * before any control event fires.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Definitions;
using SELDATRO.Editor;
using NorneRel;
using LorviTor;

namespace RenlaNor
{
    /// <summary>
    /// Implements IParameterEditor through ShowFor and Description; the rest of the members are
    /// private.
    /// </summary>
    public class TimerParameterEditor : System.Windows.Forms.Form, SELDATRO.Editor.IParameterEditor
    {
        private System.Windows.Forms.GroupBox groupBoxParameter;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.Label labelDelaySwitchOn;
        private System.Windows.Forms.Label labelDelaySwitchOff;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.NumericUpDown numericUpDownHoursOn;
        private System.Windows.Forms.Label labelHour;
        private System.Windows.Forms.NumericUpDown numericUpDownMinutesOn;
        private System.Windows.Forms.NumericUpDown numericUpDownSecondsOn;
        private System.Windows.Forms.Label labelMinutes;
        private System.Windows.Forms.Label labelSeconds;
        private System.Windows.Forms.NumericUpDown numericUpDownSecondsOff;
        private System.Windows.Forms.NumericUpDown numericUpDownMinutesOff;
        private System.Windows.Forms.NumericUpDown numericUpDownHoursOff;
        
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox checkBoxOutputNegated;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.TextBox textBoxNumber;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Label labelPulseDuration;
        private System.Windows.Forms.NumericUpDown numericUpDownHourPulse;
        private System.Windows.Forms.NumericUpDown numericUpDownMinutePulse;
        private System.Windows.Forms.NumericUpDown numericUpDownSecondPulse;
        private System.Windows.Forms.CheckBox checkBoxRetrigger;
        private System.Windows.Forms.CheckBox checkBoxNegateInput;
        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// Stays null until ShowFor creates it, and ShowFor replaces it on each call. Any handler
        /// that runs before that throws a NullReferenceException.
        /// </summary>
        private TimerParameterEditorController _controller = null;

        /// <summary>
        /// Pairs the localized text shown in the combo box with the filter enum value it stands
        /// for.
        /// </summary>
        private class FilterTypeComboBoxItem
        {
            private string _name;
            private ParameterDefinitions.Output.AdditionalBooleanSendTypes _type;

            public FilterTypeComboBoxItem(string visibleName, ParameterDefinitions.Output.AdditionalBooleanSendTypes type)
            {
                _type = type;
                _name = visibleName;
            }

            /// <summary>
            /// The ComboBox shows each item's ToString, so this supplies the localized label.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }

            public string VisibleName
            {
                get
                {
                    return _name;
                }
            }

            public ParameterDefinitions.Output.AdditionalBooleanSendTypes FilterType
            {
                get
                {
                    return _type;
                }
            }
        }

        public TimerParameterEditor()
        {
            InitializeComponent();

            // The items are added in the order TrueFalse, OnlyTrue, OnlyFalse. Selection is made by
            // comparing FilterType, not by index, so this order only affects the display.
            comboBoxFilter.Items.Add(new FilterTypeComboBoxItem(ParameterDefinitions.Output.GetLocalizedAdditionalBooleanSendType(ParameterDefinitions.Output.AdditionalBooleanSendTypes.TrueFalse), ParameterDefinitions.Output.AdditionalBooleanSendTypes.TrueFalse));
            comboBoxFilter.Items.Add(new FilterTypeComboBoxItem(ParameterDefinitions.Output.GetLocalizedAdditionalBooleanSendType(ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyTrue), ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyTrue));
            comboBoxFilter.Items.Add(new FilterTypeComboBoxItem(ParameterDefinitions.Output.GetLocalizedAdditionalBooleanSendType(ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyFalse), ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyFalse));
        }

        /// <summary>
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only an explicit Dispose passes true; a finalizer call skips the managed controls
            // and goes straight to the base class.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Clearing Controls detaches the children, so disposing the group box no longer
                // disposes them; the controls listed after this are disposed one by one.
                groupBoxParameter.Controls.Clear();
                groupBoxParameter.Dispose();
                numericUpDownMinutesOn.Dispose();
                numericUpDownSecondsOn.Dispose();
                numericUpDownSecondsOff.Dispose();
                numericUpDownMinutesOff.Dispose();
                numericUpDownHoursOff.Dispose();
                numericUpDownHoursOn.Dispose();
 
                // The items are removed before the combo box is disposed.
                comboBoxFilter.Items.Clear();
                comboBoxFilter.Dispose();

                checkBoxOutputNegated.Dispose();
                textBoxName.Dispose();
                checkBoxRetrigger.Dispose();
            }
			
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode fï¿½r die Designerunterstï¿½tzung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geï¿½ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimerParameterEditor));
            this.groupBoxParameter = new System.Windows.Forms.GroupBox();
            this.checkBoxNegateInput = new System.Windows.Forms.CheckBox();
            this.checkBoxRetrigger = new System.Windows.Forms.CheckBox();
            this.numericUpDownSecondPulse = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMinutePulse = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownHourPulse = new System.Windows.Forms.NumericUpDown();
            this.labelPulseDuration = new System.Windows.Forms.Label();
            this.textBoxNumber = new System.Windows.Forms.TextBox();
            this.labelNumber = new System.Windows.Forms.Label();
            this.checkBoxOutputNegated = new System.Windows.Forms.CheckBox();
            this.numericUpDownSecondsOff = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMinutesOff = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownHoursOff = new System.Windows.Forms.NumericUpDown();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.numericUpDownSecondsOn = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMinutesOn = new System.Windows.Forms.NumericUpDown();
            this.labelHour = new System.Windows.Forms.Label();
            this.numericUpDownHoursOn = new System.Windows.Forms.NumericUpDown();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDelaySwitchOff = new System.Windows.Forms.Label();
            this.labelDelaySwitchOn = new System.Windows.Forms.Label();
            this.labelFilter = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.groupBoxParameter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondPulse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutePulse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourPulse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondsOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutesOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondsOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutesOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursOn)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxParameter
            // 
            this.groupBoxParameter.AccessibleDescription = resources.GetString("groupBoxParameter.AccessibleDescription");
            this.groupBoxParameter.AccessibleName = resources.GetString("groupBoxParameter.AccessibleName");
            this.groupBoxParameter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxParameter.Anchor")));
            this.groupBoxParameter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxParameter.BackgroundImage")));
            this.groupBoxParameter.Controls.Add(this.checkBoxNegateInput);
            this.groupBoxParameter.Controls.Add(this.checkBoxRetrigger);
            this.groupBoxParameter.Controls.Add(this.numericUpDownSecondPulse);
            this.groupBoxParameter.Controls.Add(this.numericUpDownMinutePulse);
            this.groupBoxParameter.Controls.Add(this.numericUpDownHourPulse);
            this.groupBoxParameter.Controls.Add(this.labelPulseDuration);
            this.groupBoxParameter.Controls.Add(this.textBoxNumber);
            this.groupBoxParameter.Controls.Add(this.labelNumber);
            this.groupBoxParameter.Controls.Add(this.checkBoxOutputNegated);
            this.groupBoxParameter.Controls.Add(this.numericUpDownSecondsOff);
            this.groupBoxParameter.Controls.Add(this.numericUpDownMinutesOff);
            this.groupBoxParameter.Controls.Add(this.numericUpDownHoursOff);
            this.groupBoxParameter.Controls.Add(this.labelSeconds);
            this.groupBoxParameter.Controls.Add(this.labelMinutes);
            this.groupBoxParameter.Controls.Add(this.numericUpDownSecondsOn);
            this.groupBoxParameter.Controls.Add(this.numericUpDownMinutesOn);
            this.groupBoxParameter.Controls.Add(this.labelHour);
            this.groupBoxParameter.Controls.Add(this.numericUpDownHoursOn);
            this.groupBoxParameter.Controls.Add(this.comboBoxFilter);
            this.groupBoxParameter.Controls.Add(this.textBoxName);
            this.groupBoxParameter.Controls.Add(this.labelDelaySwitchOff);
            this.groupBoxParameter.Controls.Add(this.labelDelaySwitchOn);
            this.groupBoxParameter.Controls.Add(this.labelFilter);
            this.groupBoxParameter.Controls.Add(this.labelName);
            this.groupBoxParameter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxParameter.Dock")));
            this.groupBoxParameter.Enabled = ((bool)(resources.GetObject("groupBoxParameter.Enabled")));
            this.groupBoxParameter.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxParameter.Font")));
            this.helpProvider1.SetHelpKeyword(this.groupBoxParameter, resources.GetString("groupBoxParameter.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.groupBoxParameter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxParameter.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.groupBoxParameter, resources.GetString("groupBoxParameter.HelpString"));
            this.groupBoxParameter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxParameter.ImeMode")));
            this.groupBoxParameter.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxParameter.Location")));
            this.groupBoxParameter.Name = "groupBoxParameter";
            this.groupBoxParameter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxParameter.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.groupBoxParameter, ((bool)(resources.GetObject("groupBoxParameter.ShowHelp"))));
            this.groupBoxParameter.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxParameter.Size")));
            this.groupBoxParameter.TabIndex = ((int)(resources.GetObject("groupBoxParameter.TabIndex")));
            this.groupBoxParameter.TabStop = false;
            this.groupBoxParameter.Text = resources.GetString("groupBoxParameter.Text");
            this.groupBoxParameter.Visible = ((bool)(resources.GetObject("groupBoxParameter.Visible")));
            this.groupBoxParameter.Enter += new System.EventHandler(this.groupBoxParameter_Enter);
            // 
            // checkBoxNegateInput
            // 
            this.checkBoxNegateInput.AccessibleDescription = resources.GetString("checkBoxNegateInput.AccessibleDescription");
            this.checkBoxNegateInput.AccessibleName = resources.GetString("checkBoxNegateInput.AccessibleName");
            this.checkBoxNegateInput.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxNegateInput.Anchor")));
            this.checkBoxNegateInput.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxNegateInput.Appearance")));
            this.checkBoxNegateInput.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxNegateInput.BackgroundImage")));
            this.checkBoxNegateInput.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxNegateInput.CheckAlign")));
            this.checkBoxNegateInput.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxNegateInput.Dock")));
            this.checkBoxNegateInput.Enabled = ((bool)(resources.GetObject("checkBoxNegateInput.Enabled")));
            this.checkBoxNegateInput.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxNegateInput.FlatStyle")));
            this.checkBoxNegateInput.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxNegateInput.Font")));
            this.helpProvider1.SetHelpKeyword(this.checkBoxNegateInput, resources.GetString("checkBoxNegateInput.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.checkBoxNegateInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNegateInput.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.checkBoxNegateInput, resources.GetString("checkBoxNegateInput.HelpString"));
            this.checkBoxNegateInput.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxNegateInput.Image")));
            this.checkBoxNegateInput.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxNegateInput.ImageAlign")));
            this.checkBoxNegateInput.ImageIndex = ((int)(resources.GetObject("checkBoxNegateInput.ImageIndex")));
            this.checkBoxNegateInput.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxNegateInput.ImeMode")));
            this.checkBoxNegateInput.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxNegateInput.Location")));
            this.checkBoxNegateInput.Name = "checkBoxNegateInput";
            this.checkBoxNegateInput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxNegateInput.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.checkBoxNegateInput, ((bool)(resources.GetObject("checkBoxNegateInput.ShowHelp"))));
            this.checkBoxNegateInput.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxNegateInput.Size")));
            this.checkBoxNegateInput.TabIndex = ((int)(resources.GetObject("checkBoxNegateInput.TabIndex")));
            this.checkBoxNegateInput.Text = resources.GetString("checkBoxNegateInput.Text");
            this.checkBoxNegateInput.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxNegateInput.TextAlign")));
            this.checkBoxNegateInput.Visible = ((bool)(resources.GetObject("checkBoxNegateInput.Visible")));
            this.checkBoxNegateInput.CheckedChanged += new System.EventHandler(this.checkBoxNegateInput_CheckedChanged);
            // 
            // checkBoxRetrigger
            // 
            this.checkBoxRetrigger.AccessibleDescription = resources.GetString("checkBoxRetrigger.AccessibleDescription");
            this.checkBoxRetrigger.AccessibleName = resources.GetString("checkBoxRetrigger.AccessibleName");
            this.checkBoxRetrigger.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxRetrigger.Anchor")));
            this.checkBoxRetrigger.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxRetrigger.Appearance")));
            this.checkBoxRetrigger.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxRetrigger.BackgroundImage")));
            this.checkBoxRetrigger.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxRetrigger.CheckAlign")));
            this.checkBoxRetrigger.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxRetrigger.Dock")));
            this.checkBoxRetrigger.Enabled = ((bool)(resources.GetObject("checkBoxRetrigger.Enabled")));
            this.checkBoxRetrigger.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxRetrigger.FlatStyle")));
            this.checkBoxRetrigger.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxRetrigger.Font")));
            this.helpProvider1.SetHelpKeyword(this.checkBoxRetrigger, resources.GetString("checkBoxRetrigger.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.checkBoxRetrigger, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxRetrigger.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.checkBoxRetrigger, resources.GetString("checkBoxRetrigger.HelpString"));
            this.checkBoxRetrigger.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxRetrigger.Image")));
            this.checkBoxRetrigger.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxRetrigger.ImageAlign")));
            this.checkBoxRetrigger.ImageIndex = ((int)(resources.GetObject("checkBoxRetrigger.ImageIndex")));
            this.checkBoxRetrigger.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxRetrigger.ImeMode")));
            this.checkBoxRetrigger.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxRetrigger.Location")));
            this.checkBoxRetrigger.Name = "checkBoxRetrigger";
            this.checkBoxRetrigger.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxRetrigger.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.checkBoxRetrigger, ((bool)(resources.GetObject("checkBoxRetrigger.ShowHelp"))));
            this.checkBoxRetrigger.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxRetrigger.Size")));
            this.checkBoxRetrigger.TabIndex = ((int)(resources.GetObject("checkBoxRetrigger.TabIndex")));
            this.checkBoxRetrigger.Text = resources.GetString("checkBoxRetrigger.Text");
            this.checkBoxRetrigger.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxRetrigger.TextAlign")));
            this.checkBoxRetrigger.Visible = ((bool)(resources.GetObject("checkBoxRetrigger.Visible")));
            this.checkBoxRetrigger.CheckedChanged += new System.EventHandler(this.checkBoxRetrigger_CheckedChanged);
            // 
            // numericUpDownSecondPulse
            // 
            this.numericUpDownSecondPulse.AccessibleDescription = resources.GetString("numericUpDownSecondPulse.AccessibleDescription");
            this.numericUpDownSecondPulse.AccessibleName = resources.GetString("numericUpDownSecondPulse.AccessibleName");
            this.numericUpDownSecondPulse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownSecondPulse.Anchor")));
            this.numericUpDownSecondPulse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownSecondPulse.Dock")));
            this.numericUpDownSecondPulse.Enabled = ((bool)(resources.GetObject("numericUpDownSecondPulse.Enabled")));
            this.numericUpDownSecondPulse.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownSecondPulse.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownSecondPulse, resources.GetString("numericUpDownSecondPulse.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownSecondPulse, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownSecondPulse.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownSecondPulse, resources.GetString("numericUpDownSecondPulse.HelpString"));
            this.numericUpDownSecondPulse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownSecondPulse.ImeMode")));
            this.numericUpDownSecondPulse.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownSecondPulse.Location")));
            this.numericUpDownSecondPulse.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownSecondPulse.Name = "numericUpDownSecondPulse";
            this.numericUpDownSecondPulse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownSecondPulse.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownSecondPulse, ((bool)(resources.GetObject("numericUpDownSecondPulse.ShowHelp"))));
            this.numericUpDownSecondPulse.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownSecondPulse.Size")));
            this.numericUpDownSecondPulse.TabIndex = ((int)(resources.GetObject("numericUpDownSecondPulse.TabIndex")));
            this.numericUpDownSecondPulse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownSecondPulse.TextAlign")));
            this.numericUpDownSecondPulse.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownSecondPulse.ThousandsSeparator")));
            this.numericUpDownSecondPulse.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownSecondPulse.UpDownAlign")));
            this.numericUpDownSecondPulse.Visible = ((bool)(resources.GetObject("numericUpDownSecondPulse.Visible")));
            // 
            // numericUpDownMinutePulse
            // 
            this.numericUpDownMinutePulse.AccessibleDescription = resources.GetString("numericUpDownMinutePulse.AccessibleDescription");
            this.numericUpDownMinutePulse.AccessibleName = resources.GetString("numericUpDownMinutePulse.AccessibleName");
            this.numericUpDownMinutePulse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownMinutePulse.Anchor")));
            this.numericUpDownMinutePulse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownMinutePulse.Dock")));
            this.numericUpDownMinutePulse.Enabled = ((bool)(resources.GetObject("numericUpDownMinutePulse.Enabled")));
            this.numericUpDownMinutePulse.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownMinutePulse.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownMinutePulse, resources.GetString("numericUpDownMinutePulse.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownMinutePulse, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownMinutePulse.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownMinutePulse, resources.GetString("numericUpDownMinutePulse.HelpString"));
            this.numericUpDownMinutePulse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownMinutePulse.ImeMode")));
            this.numericUpDownMinutePulse.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownMinutePulse.Location")));
            this.numericUpDownMinutePulse.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownMinutePulse.Name = "numericUpDownMinutePulse";
            this.numericUpDownMinutePulse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownMinutePulse.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownMinutePulse, ((bool)(resources.GetObject("numericUpDownMinutePulse.ShowHelp"))));
            this.numericUpDownMinutePulse.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownMinutePulse.Size")));
            this.numericUpDownMinutePulse.TabIndex = ((int)(resources.GetObject("numericUpDownMinutePulse.TabIndex")));
            this.numericUpDownMinutePulse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownMinutePulse.TextAlign")));
            this.numericUpDownMinutePulse.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownMinutePulse.ThousandsSeparator")));
            this.numericUpDownMinutePulse.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownMinutePulse.UpDownAlign")));
            this.numericUpDownMinutePulse.Visible = ((bool)(resources.GetObject("numericUpDownMinutePulse.Visible")));
            // 
            // numericUpDownHourPulse
            // 
            this.numericUpDownHourPulse.AccessibleDescription = resources.GetString("numericUpDownHourPulse.AccessibleDescription");
            this.numericUpDownHourPulse.AccessibleName = resources.GetString("numericUpDownHourPulse.AccessibleName");
            this.numericUpDownHourPulse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownHourPulse.Anchor")));
            this.numericUpDownHourPulse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownHourPulse.Dock")));
            this.numericUpDownHourPulse.Enabled = ((bool)(resources.GetObject("numericUpDownHourPulse.Enabled")));
            this.numericUpDownHourPulse.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownHourPulse.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownHourPulse, resources.GetString("numericUpDownHourPulse.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownHourPulse, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownHourPulse.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownHourPulse, resources.GetString("numericUpDownHourPulse.HelpString"));
            this.numericUpDownHourPulse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownHourPulse.ImeMode")));
            this.numericUpDownHourPulse.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownHourPulse.Location")));
            this.numericUpDownHourPulse.Maximum = new System.Decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDownHourPulse.Name = "numericUpDownHourPulse";
            this.numericUpDownHourPulse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownHourPulse.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownHourPulse, ((bool)(resources.GetObject("numericUpDownHourPulse.ShowHelp"))));
            this.numericUpDownHourPulse.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownHourPulse.Size")));
            this.numericUpDownHourPulse.TabIndex = ((int)(resources.GetObject("numericUpDownHourPulse.TabIndex")));
            this.numericUpDownHourPulse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownHourPulse.TextAlign")));
            this.numericUpDownHourPulse.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownHourPulse.ThousandsSeparator")));
            this.numericUpDownHourPulse.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownHourPulse.UpDownAlign")));
            this.numericUpDownHourPulse.Visible = ((bool)(resources.GetObject("numericUpDownHourPulse.Visible")));
            // 
            // labelPulseDuration
            // 
            this.labelPulseDuration.AccessibleDescription = resources.GetString("labelPulseDuration.AccessibleDescription");
            this.labelPulseDuration.AccessibleName = resources.GetString("labelPulseDuration.AccessibleName");
            this.labelPulseDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPulseDuration.Anchor")));
            this.labelPulseDuration.AutoSize = ((bool)(resources.GetObject("labelPulseDuration.AutoSize")));
            this.labelPulseDuration.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPulseDuration.Dock")));
            this.labelPulseDuration.Enabled = ((bool)(resources.GetObject("labelPulseDuration.Enabled")));
            this.labelPulseDuration.Font = ((System.Drawing.Font)(resources.GetObject("labelPulseDuration.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelPulseDuration, resources.GetString("labelPulseDuration.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelPulseDuration, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPulseDuration.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelPulseDuration, resources.GetString("labelPulseDuration.HelpString"));
            this.labelPulseDuration.Image = ((System.Drawing.Image)(resources.GetObject("labelPulseDuration.Image")));
            this.labelPulseDuration.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPulseDuration.ImageAlign")));
            this.labelPulseDuration.ImageIndex = ((int)(resources.GetObject("labelPulseDuration.ImageIndex")));
            this.labelPulseDuration.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPulseDuration.ImeMode")));
            this.labelPulseDuration.Location = ((System.Drawing.Point)(resources.GetObject("labelPulseDuration.Location")));
            this.labelPulseDuration.Name = "labelPulseDuration";
            this.labelPulseDuration.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPulseDuration.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelPulseDuration, ((bool)(resources.GetObject("labelPulseDuration.ShowHelp"))));
            this.labelPulseDuration.Size = ((System.Drawing.Size)(resources.GetObject("labelPulseDuration.Size")));
            this.labelPulseDuration.TabIndex = ((int)(resources.GetObject("labelPulseDuration.TabIndex")));
            this.labelPulseDuration.Text = resources.GetString("labelPulseDuration.Text");
            this.labelPulseDuration.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPulseDuration.TextAlign")));
            this.labelPulseDuration.Visible = ((bool)(resources.GetObject("labelPulseDuration.Visible")));
            // 
            // textBoxNumber
            // 
            this.textBoxNumber.AccessibleDescription = resources.GetString("textBoxNumber.AccessibleDescription");
            this.textBoxNumber.AccessibleName = resources.GetString("textBoxNumber.AccessibleName");
            this.textBoxNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxNumber.Anchor")));
            this.textBoxNumber.AutoSize = ((bool)(resources.GetObject("textBoxNumber.AutoSize")));
            this.textBoxNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxNumber.BackgroundImage")));
            this.textBoxNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxNumber.Dock")));
            this.textBoxNumber.Enabled = ((bool)(resources.GetObject("textBoxNumber.Enabled")));
            this.textBoxNumber.Font = ((System.Drawing.Font)(resources.GetObject("textBoxNumber.Font")));
            this.helpProvider1.SetHelpKeyword(this.textBoxNumber, resources.GetString("textBoxNumber.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.textBoxNumber, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNumber.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.textBoxNumber, resources.GetString("textBoxNumber.HelpString"));
            this.textBoxNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxNumber.ImeMode")));
            this.textBoxNumber.Location = ((System.Drawing.Point)(resources.GetObject("textBoxNumber.Location")));
            this.textBoxNumber.MaxLength = ((int)(resources.GetObject("textBoxNumber.MaxLength")));
            this.textBoxNumber.Multiline = ((bool)(resources.GetObject("textBoxNumber.Multiline")));
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.PasswordChar = ((char)(resources.GetObject("textBoxNumber.PasswordChar")));
            this.textBoxNumber.ReadOnly = true;
            this.textBoxNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxNumber.RightToLeft")));
            this.textBoxNumber.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxNumber.ScrollBars")));
            this.helpProvider1.SetShowHelp(this.textBoxNumber, ((bool)(resources.GetObject("textBoxNumber.ShowHelp"))));
            this.textBoxNumber.Size = ((System.Drawing.Size)(resources.GetObject("textBoxNumber.Size")));
            this.textBoxNumber.TabIndex = ((int)(resources.GetObject("textBoxNumber.TabIndex")));
            this.textBoxNumber.Text = resources.GetString("textBoxNumber.Text");
            this.textBoxNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxNumber.TextAlign")));
            this.textBoxNumber.Visible = ((bool)(resources.GetObject("textBoxNumber.Visible")));
            this.textBoxNumber.WordWrap = ((bool)(resources.GetObject("textBoxNumber.WordWrap")));
            // 
            // labelNumber
            // 
            this.labelNumber.AccessibleDescription = resources.GetString("labelNumber.AccessibleDescription");
            this.labelNumber.AccessibleName = resources.GetString("labelNumber.AccessibleName");
            this.labelNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelNumber.Anchor")));
            this.labelNumber.AutoSize = ((bool)(resources.GetObject("labelNumber.AutoSize")));
            this.labelNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelNumber.Dock")));
            this.labelNumber.Enabled = ((bool)(resources.GetObject("labelNumber.Enabled")));
            this.labelNumber.Font = ((System.Drawing.Font)(resources.GetObject("labelNumber.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelNumber, resources.GetString("labelNumber.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelNumber, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNumber.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelNumber, resources.GetString("labelNumber.HelpString"));
            this.labelNumber.Image = ((System.Drawing.Image)(resources.GetObject("labelNumber.Image")));
            this.labelNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.ImageAlign")));
            this.labelNumber.ImageIndex = ((int)(resources.GetObject("labelNumber.ImageIndex")));
            this.labelNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelNumber.ImeMode")));
            this.labelNumber.Location = ((System.Drawing.Point)(resources.GetObject("labelNumber.Location")));
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelNumber.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelNumber, ((bool)(resources.GetObject("labelNumber.ShowHelp"))));
            this.labelNumber.Size = ((System.Drawing.Size)(resources.GetObject("labelNumber.Size")));
            this.labelNumber.TabIndex = ((int)(resources.GetObject("labelNumber.TabIndex")));
            this.labelNumber.Text = resources.GetString("labelNumber.Text");
            this.labelNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.TextAlign")));
            this.labelNumber.Visible = ((bool)(resources.GetObject("labelNumber.Visible")));
            // 
            // checkBoxOutputNegated
            // 
            this.checkBoxOutputNegated.AccessibleDescription = resources.GetString("checkBoxOutputNegated.AccessibleDescription");
            this.checkBoxOutputNegated.AccessibleName = resources.GetString("checkBoxOutputNegated.AccessibleName");
            this.checkBoxOutputNegated.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxOutputNegated.Anchor")));
            this.checkBoxOutputNegated.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxOutputNegated.Appearance")));
            this.checkBoxOutputNegated.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxOutputNegated.BackgroundImage")));
            this.checkBoxOutputNegated.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOutputNegated.CheckAlign")));
            this.checkBoxOutputNegated.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxOutputNegated.Dock")));
            this.checkBoxOutputNegated.Enabled = ((bool)(resources.GetObject("checkBoxOutputNegated.Enabled")));
            this.checkBoxOutputNegated.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxOutputNegated.FlatStyle")));
            this.checkBoxOutputNegated.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxOutputNegated.Font")));
            this.helpProvider1.SetHelpKeyword(this.checkBoxOutputNegated, resources.GetString("checkBoxOutputNegated.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.checkBoxOutputNegated, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxOutputNegated.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.checkBoxOutputNegated, resources.GetString("checkBoxOutputNegated.HelpString"));
            this.checkBoxOutputNegated.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxOutputNegated.Image")));
            this.checkBoxOutputNegated.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOutputNegated.ImageAlign")));
            this.checkBoxOutputNegated.ImageIndex = ((int)(resources.GetObject("checkBoxOutputNegated.ImageIndex")));
            this.checkBoxOutputNegated.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxOutputNegated.ImeMode")));
            this.checkBoxOutputNegated.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxOutputNegated.Location")));
            this.checkBoxOutputNegated.Name = "checkBoxOutputNegated";
            this.checkBoxOutputNegated.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxOutputNegated.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.checkBoxOutputNegated, ((bool)(resources.GetObject("checkBoxOutputNegated.ShowHelp"))));
            this.checkBoxOutputNegated.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxOutputNegated.Size")));
            this.checkBoxOutputNegated.TabIndex = ((int)(resources.GetObject("checkBoxOutputNegated.TabIndex")));
            this.checkBoxOutputNegated.Text = resources.GetString("checkBoxOutputNegated.Text");
            this.checkBoxOutputNegated.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOutputNegated.TextAlign")));
            this.checkBoxOutputNegated.Visible = ((bool)(resources.GetObject("checkBoxOutputNegated.Visible")));
            this.checkBoxOutputNegated.CheckedChanged += new System.EventHandler(this.OnChangedOutputNegated);
            // 
            // numericUpDownSecondsOff
            // 
            this.numericUpDownSecondsOff.AccessibleDescription = resources.GetString("numericUpDownSecondsOff.AccessibleDescription");
            this.numericUpDownSecondsOff.AccessibleName = resources.GetString("numericUpDownSecondsOff.AccessibleName");
            this.numericUpDownSecondsOff.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownSecondsOff.Anchor")));
            this.numericUpDownSecondsOff.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownSecondsOff.Dock")));
            this.numericUpDownSecondsOff.Enabled = ((bool)(resources.GetObject("numericUpDownSecondsOff.Enabled")));
            this.numericUpDownSecondsOff.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownSecondsOff.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownSecondsOff, resources.GetString("numericUpDownSecondsOff.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownSecondsOff, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownSecondsOff.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownSecondsOff, resources.GetString("numericUpDownSecondsOff.HelpString"));
            this.numericUpDownSecondsOff.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownSecondsOff.ImeMode")));
            this.numericUpDownSecondsOff.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownSecondsOff.Location")));
            this.numericUpDownSecondsOff.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownSecondsOff.Name = "numericUpDownSecondsOff";
            this.numericUpDownSecondsOff.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownSecondsOff.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownSecondsOff, ((bool)(resources.GetObject("numericUpDownSecondsOff.ShowHelp"))));
            this.numericUpDownSecondsOff.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownSecondsOff.Size")));
            this.numericUpDownSecondsOff.TabIndex = ((int)(resources.GetObject("numericUpDownSecondsOff.TabIndex")));
            this.numericUpDownSecondsOff.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownSecondsOff.TextAlign")));
            this.numericUpDownSecondsOff.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownSecondsOff.ThousandsSeparator")));
            this.numericUpDownSecondsOff.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownSecondsOff.UpDownAlign")));
            this.numericUpDownSecondsOff.Visible = ((bool)(resources.GetObject("numericUpDownSecondsOff.Visible")));
            // 
            // numericUpDownMinutesOff
            // 
            this.numericUpDownMinutesOff.AccessibleDescription = resources.GetString("numericUpDownMinutesOff.AccessibleDescription");
            this.numericUpDownMinutesOff.AccessibleName = resources.GetString("numericUpDownMinutesOff.AccessibleName");
            this.numericUpDownMinutesOff.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownMinutesOff.Anchor")));
            this.numericUpDownMinutesOff.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownMinutesOff.Dock")));
            this.numericUpDownMinutesOff.Enabled = ((bool)(resources.GetObject("numericUpDownMinutesOff.Enabled")));
            this.numericUpDownMinutesOff.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownMinutesOff.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownMinutesOff, resources.GetString("numericUpDownMinutesOff.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownMinutesOff, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownMinutesOff.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownMinutesOff, resources.GetString("numericUpDownMinutesOff.HelpString"));
            this.numericUpDownMinutesOff.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownMinutesOff.ImeMode")));
            this.numericUpDownMinutesOff.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownMinutesOff.Location")));
            this.numericUpDownMinutesOff.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownMinutesOff.Name = "numericUpDownMinutesOff";
            this.numericUpDownMinutesOff.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownMinutesOff.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownMinutesOff, ((bool)(resources.GetObject("numericUpDownMinutesOff.ShowHelp"))));
            this.numericUpDownMinutesOff.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownMinutesOff.Size")));
            this.numericUpDownMinutesOff.TabIndex = ((int)(resources.GetObject("numericUpDownMinutesOff.TabIndex")));
            this.numericUpDownMinutesOff.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownMinutesOff.TextAlign")));
            this.numericUpDownMinutesOff.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownMinutesOff.ThousandsSeparator")));
            this.numericUpDownMinutesOff.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownMinutesOff.UpDownAlign")));
            this.numericUpDownMinutesOff.Visible = ((bool)(resources.GetObject("numericUpDownMinutesOff.Visible")));
            // 
            // numericUpDownHoursOff
            // 
            this.numericUpDownHoursOff.AccessibleDescription = resources.GetString("numericUpDownHoursOff.AccessibleDescription");
            this.numericUpDownHoursOff.AccessibleName = resources.GetString("numericUpDownHoursOff.AccessibleName");
            this.numericUpDownHoursOff.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownHoursOff.Anchor")));
            this.numericUpDownHoursOff.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownHoursOff.Dock")));
            this.numericUpDownHoursOff.Enabled = ((bool)(resources.GetObject("numericUpDownHoursOff.Enabled")));
            this.numericUpDownHoursOff.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownHoursOff.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownHoursOff, resources.GetString("numericUpDownHoursOff.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownHoursOff, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownHoursOff.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownHoursOff, resources.GetString("numericUpDownHoursOff.HelpString"));
            this.numericUpDownHoursOff.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownHoursOff.ImeMode")));
            this.numericUpDownHoursOff.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownHoursOff.Location")));
            this.numericUpDownHoursOff.Maximum = new System.Decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDownHoursOff.Name = "numericUpDownHoursOff";
            this.numericUpDownHoursOff.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownHoursOff.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownHoursOff, ((bool)(resources.GetObject("numericUpDownHoursOff.ShowHelp"))));
            this.numericUpDownHoursOff.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownHoursOff.Size")));
            this.numericUpDownHoursOff.TabIndex = ((int)(resources.GetObject("numericUpDownHoursOff.TabIndex")));
            this.numericUpDownHoursOff.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownHoursOff.TextAlign")));
            this.numericUpDownHoursOff.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownHoursOff.ThousandsSeparator")));
            this.numericUpDownHoursOff.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownHoursOff.UpDownAlign")));
            this.numericUpDownHoursOff.Visible = ((bool)(resources.GetObject("numericUpDownHoursOff.Visible")));
            // 
            // labelSeconds
            // 
            this.labelSeconds.AccessibleDescription = resources.GetString("labelSeconds.AccessibleDescription");
            this.labelSeconds.AccessibleName = resources.GetString("labelSeconds.AccessibleName");
            this.labelSeconds.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSeconds.Anchor")));
            this.labelSeconds.AutoSize = ((bool)(resources.GetObject("labelSeconds.AutoSize")));
            this.labelSeconds.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSeconds.Dock")));
            this.labelSeconds.Enabled = ((bool)(resources.GetObject("labelSeconds.Enabled")));
            this.labelSeconds.Font = ((System.Drawing.Font)(resources.GetObject("labelSeconds.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelSeconds, resources.GetString("labelSeconds.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelSeconds, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSeconds.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelSeconds, resources.GetString("labelSeconds.HelpString"));
            this.labelSeconds.Image = ((System.Drawing.Image)(resources.GetObject("labelSeconds.Image")));
            this.labelSeconds.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSeconds.ImageAlign")));
            this.labelSeconds.ImageIndex = ((int)(resources.GetObject("labelSeconds.ImageIndex")));
            this.labelSeconds.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSeconds.ImeMode")));
            this.labelSeconds.Location = ((System.Drawing.Point)(resources.GetObject("labelSeconds.Location")));
            this.labelSeconds.Name = "labelSeconds";
            this.labelSeconds.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSeconds.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelSeconds, ((bool)(resources.GetObject("labelSeconds.ShowHelp"))));
            this.labelSeconds.Size = ((System.Drawing.Size)(resources.GetObject("labelSeconds.Size")));
            this.labelSeconds.TabIndex = ((int)(resources.GetObject("labelSeconds.TabIndex")));
            this.labelSeconds.Text = resources.GetString("labelSeconds.Text");
            this.labelSeconds.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSeconds.TextAlign")));
            this.labelSeconds.Visible = ((bool)(resources.GetObject("labelSeconds.Visible")));
            // 
            // labelMinutes
            // 
            this.labelMinutes.AccessibleDescription = resources.GetString("labelMinutes.AccessibleDescription");
            this.labelMinutes.AccessibleName = resources.GetString("labelMinutes.AccessibleName");
            this.labelMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMinutes.Anchor")));
            this.labelMinutes.AutoSize = ((bool)(resources.GetObject("labelMinutes.AutoSize")));
            this.labelMinutes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMinutes.Dock")));
            this.labelMinutes.Enabled = ((bool)(resources.GetObject("labelMinutes.Enabled")));
            this.labelMinutes.Font = ((System.Drawing.Font)(resources.GetObject("labelMinutes.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelMinutes, resources.GetString("labelMinutes.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelMinutes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMinutes.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelMinutes, resources.GetString("labelMinutes.HelpString"));
            this.labelMinutes.Image = ((System.Drawing.Image)(resources.GetObject("labelMinutes.Image")));
            this.labelMinutes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinutes.ImageAlign")));
            this.labelMinutes.ImageIndex = ((int)(resources.GetObject("labelMinutes.ImageIndex")));
            this.labelMinutes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMinutes.ImeMode")));
            this.labelMinutes.Location = ((System.Drawing.Point)(resources.GetObject("labelMinutes.Location")));
            this.labelMinutes.Name = "labelMinutes";
            this.labelMinutes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMinutes.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelMinutes, ((bool)(resources.GetObject("labelMinutes.ShowHelp"))));
            this.labelMinutes.Size = ((System.Drawing.Size)(resources.GetObject("labelMinutes.Size")));
            this.labelMinutes.TabIndex = ((int)(resources.GetObject("labelMinutes.TabIndex")));
            this.labelMinutes.Text = resources.GetString("labelMinutes.Text");
            this.labelMinutes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMinutes.TextAlign")));
            this.labelMinutes.Visible = ((bool)(resources.GetObject("labelMinutes.Visible")));
            // 
            // numericUpDownSecondsOn
            // 
            this.numericUpDownSecondsOn.AccessibleDescription = resources.GetString("numericUpDownSecondsOn.AccessibleDescription");
            this.numericUpDownSecondsOn.AccessibleName = resources.GetString("numericUpDownSecondsOn.AccessibleName");
            this.numericUpDownSecondsOn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownSecondsOn.Anchor")));
            this.numericUpDownSecondsOn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownSecondsOn.Dock")));
            this.numericUpDownSecondsOn.Enabled = ((bool)(resources.GetObject("numericUpDownSecondsOn.Enabled")));
            this.numericUpDownSecondsOn.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownSecondsOn.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownSecondsOn, resources.GetString("numericUpDownSecondsOn.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownSecondsOn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownSecondsOn.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownSecondsOn, resources.GetString("numericUpDownSecondsOn.HelpString"));
            this.numericUpDownSecondsOn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownSecondsOn.ImeMode")));
            this.numericUpDownSecondsOn.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownSecondsOn.Location")));
            this.numericUpDownSecondsOn.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownSecondsOn.Name = "numericUpDownSecondsOn";
            this.numericUpDownSecondsOn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownSecondsOn.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownSecondsOn, ((bool)(resources.GetObject("numericUpDownSecondsOn.ShowHelp"))));
            this.numericUpDownSecondsOn.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownSecondsOn.Size")));
            this.numericUpDownSecondsOn.TabIndex = ((int)(resources.GetObject("numericUpDownSecondsOn.TabIndex")));
            this.numericUpDownSecondsOn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownSecondsOn.TextAlign")));
            this.numericUpDownSecondsOn.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownSecondsOn.ThousandsSeparator")));
            this.numericUpDownSecondsOn.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownSecondsOn.UpDownAlign")));
            this.numericUpDownSecondsOn.Visible = ((bool)(resources.GetObject("numericUpDownSecondsOn.Visible")));
            // 
            // numericUpDownMinutesOn
            // 
            this.numericUpDownMinutesOn.AccessibleDescription = resources.GetString("numericUpDownMinutesOn.AccessibleDescription");
            this.numericUpDownMinutesOn.AccessibleName = resources.GetString("numericUpDownMinutesOn.AccessibleName");
            this.numericUpDownMinutesOn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownMinutesOn.Anchor")));
            this.numericUpDownMinutesOn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownMinutesOn.Dock")));
            this.numericUpDownMinutesOn.Enabled = ((bool)(resources.GetObject("numericUpDownMinutesOn.Enabled")));
            this.numericUpDownMinutesOn.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownMinutesOn.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownMinutesOn, resources.GetString("numericUpDownMinutesOn.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownMinutesOn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownMinutesOn.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownMinutesOn, resources.GetString("numericUpDownMinutesOn.HelpString"));
            this.numericUpDownMinutesOn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownMinutesOn.ImeMode")));
            this.numericUpDownMinutesOn.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownMinutesOn.Location")));
            this.numericUpDownMinutesOn.Maximum = new System.Decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownMinutesOn.Name = "numericUpDownMinutesOn";
            this.numericUpDownMinutesOn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownMinutesOn.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownMinutesOn, ((bool)(resources.GetObject("numericUpDownMinutesOn.ShowHelp"))));
            this.numericUpDownMinutesOn.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownMinutesOn.Size")));
            this.numericUpDownMinutesOn.TabIndex = ((int)(resources.GetObject("numericUpDownMinutesOn.TabIndex")));
            this.numericUpDownMinutesOn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownMinutesOn.TextAlign")));
            this.numericUpDownMinutesOn.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownMinutesOn.ThousandsSeparator")));
            this.numericUpDownMinutesOn.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownMinutesOn.UpDownAlign")));
            this.numericUpDownMinutesOn.Visible = ((bool)(resources.GetObject("numericUpDownMinutesOn.Visible")));
            // 
            // labelHour
            // 
            this.labelHour.AccessibleDescription = resources.GetString("labelHour.AccessibleDescription");
            this.labelHour.AccessibleName = resources.GetString("labelHour.AccessibleName");
            this.labelHour.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelHour.Anchor")));
            this.labelHour.AutoSize = ((bool)(resources.GetObject("labelHour.AutoSize")));
            this.labelHour.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelHour.Dock")));
            this.labelHour.Enabled = ((bool)(resources.GetObject("labelHour.Enabled")));
            this.labelHour.Font = ((System.Drawing.Font)(resources.GetObject("labelHour.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelHour, resources.GetString("labelHour.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelHour, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelHour.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelHour, resources.GetString("labelHour.HelpString"));
            this.labelHour.Image = ((System.Drawing.Image)(resources.GetObject("labelHour.Image")));
            this.labelHour.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHour.ImageAlign")));
            this.labelHour.ImageIndex = ((int)(resources.GetObject("labelHour.ImageIndex")));
            this.labelHour.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelHour.ImeMode")));
            this.labelHour.Location = ((System.Drawing.Point)(resources.GetObject("labelHour.Location")));
            this.labelHour.Name = "labelHour";
            this.labelHour.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelHour.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelHour, ((bool)(resources.GetObject("labelHour.ShowHelp"))));
            this.labelHour.Size = ((System.Drawing.Size)(resources.GetObject("labelHour.Size")));
            this.labelHour.TabIndex = ((int)(resources.GetObject("labelHour.TabIndex")));
            this.labelHour.Text = resources.GetString("labelHour.Text");
            this.labelHour.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHour.TextAlign")));
            this.labelHour.Visible = ((bool)(resources.GetObject("labelHour.Visible")));
            // 
            // numericUpDownHoursOn
            // 
            this.numericUpDownHoursOn.AccessibleDescription = resources.GetString("numericUpDownHoursOn.AccessibleDescription");
            this.numericUpDownHoursOn.AccessibleName = resources.GetString("numericUpDownHoursOn.AccessibleName");
            this.numericUpDownHoursOn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownHoursOn.Anchor")));
            this.numericUpDownHoursOn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownHoursOn.Dock")));
            this.numericUpDownHoursOn.Enabled = ((bool)(resources.GetObject("numericUpDownHoursOn.Enabled")));
            this.numericUpDownHoursOn.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownHoursOn.Font")));
            this.helpProvider1.SetHelpKeyword(this.numericUpDownHoursOn, resources.GetString("numericUpDownHoursOn.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.numericUpDownHoursOn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownHoursOn.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.numericUpDownHoursOn, resources.GetString("numericUpDownHoursOn.HelpString"));
            this.numericUpDownHoursOn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownHoursOn.ImeMode")));
            this.numericUpDownHoursOn.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownHoursOn.Location")));
            this.numericUpDownHoursOn.Maximum = new System.Decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDownHoursOn.Name = "numericUpDownHoursOn";
            this.numericUpDownHoursOn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownHoursOn.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.numericUpDownHoursOn, ((bool)(resources.GetObject("numericUpDownHoursOn.ShowHelp"))));
            this.numericUpDownHoursOn.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownHoursOn.Size")));
            this.numericUpDownHoursOn.TabIndex = ((int)(resources.GetObject("numericUpDownHoursOn.TabIndex")));
            this.numericUpDownHoursOn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownHoursOn.TextAlign")));
            this.numericUpDownHoursOn.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownHoursOn.ThousandsSeparator")));
            this.numericUpDownHoursOn.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownHoursOn.UpDownAlign")));
            this.numericUpDownHoursOn.Visible = ((bool)(resources.GetObject("numericUpDownHoursOn.Visible")));
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.AccessibleDescription = resources.GetString("comboBoxFilter.AccessibleDescription");
            this.comboBoxFilter.AccessibleName = resources.GetString("comboBoxFilter.AccessibleName");
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxFilter.Anchor")));
            this.comboBoxFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxFilter.BackgroundImage")));
            this.comboBoxFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxFilter.Dock")));
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.Enabled = ((bool)(resources.GetObject("comboBoxFilter.Enabled")));
            this.comboBoxFilter.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxFilter.Font")));
            this.helpProvider1.SetHelpKeyword(this.comboBoxFilter, resources.GetString("comboBoxFilter.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.comboBoxFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxFilter.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.comboBoxFilter, resources.GetString("comboBoxFilter.HelpString"));
            this.comboBoxFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxFilter.ImeMode")));
            this.comboBoxFilter.IntegralHeight = ((bool)(resources.GetObject("comboBoxFilter.IntegralHeight")));
            this.comboBoxFilter.ItemHeight = ((int)(resources.GetObject("comboBoxFilter.ItemHeight")));
            this.comboBoxFilter.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxFilter.Location")));
            this.comboBoxFilter.MaxDropDownItems = ((int)(resources.GetObject("comboBoxFilter.MaxDropDownItems")));
            this.comboBoxFilter.MaxLength = ((int)(resources.GetObject("comboBoxFilter.MaxLength")));
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxFilter.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.comboBoxFilter, ((bool)(resources.GetObject("comboBoxFilter.ShowHelp"))));
            this.comboBoxFilter.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxFilter.Size")));
            this.comboBoxFilter.TabIndex = ((int)(resources.GetObject("comboBoxFilter.TabIndex")));
            this.comboBoxFilter.Text = resources.GetString("comboBoxFilter.Text");
            this.comboBoxFilter.Visible = ((bool)(resources.GetObject("comboBoxFilter.Visible")));
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.OnFilterChanged);
            // 
            // textBoxName
            // 
            this.textBoxName.AccessibleDescription = resources.GetString("textBoxName.AccessibleDescription");
            this.textBoxName.AccessibleName = resources.GetString("textBoxName.AccessibleName");
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxName.Anchor")));
            this.textBoxName.AutoSize = ((bool)(resources.GetObject("textBoxName.AutoSize")));
            this.textBoxName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxName.BackgroundImage")));
            this.textBoxName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxName.Dock")));
            this.textBoxName.Enabled = ((bool)(resources.GetObject("textBoxName.Enabled")));
            this.textBoxName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxName.Font")));
            this.helpProvider1.SetHelpKeyword(this.textBoxName, resources.GetString("textBoxName.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.textBoxName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxName.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.textBoxName, resources.GetString("textBoxName.HelpString"));
            this.textBoxName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxName.ImeMode")));
            this.textBoxName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxName.Location")));
            this.textBoxName.MaxLength = ((int)(resources.GetObject("textBoxName.MaxLength")));
            this.textBoxName.Multiline = ((bool)(resources.GetObject("textBoxName.Multiline")));
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.PasswordChar = ((char)(resources.GetObject("textBoxName.PasswordChar")));
            this.textBoxName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxName.RightToLeft")));
            this.textBoxName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxName.ScrollBars")));
            this.helpProvider1.SetShowHelp(this.textBoxName, ((bool)(resources.GetObject("textBoxName.ShowHelp"))));
            this.textBoxName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxName.Size")));
            this.textBoxName.TabIndex = ((int)(resources.GetObject("textBoxName.TabIndex")));
            this.textBoxName.Text = resources.GetString("textBoxName.Text");
            this.textBoxName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxName.TextAlign")));
            this.textBoxName.Visible = ((bool)(resources.GetObject("textBoxName.Visible")));
            this.textBoxName.WordWrap = ((bool)(resources.GetObject("textBoxName.WordWrap")));
            // 
            // labelDelaySwitchOff
            // 
            this.labelDelaySwitchOff.AccessibleDescription = resources.GetString("labelDelaySwitchOff.AccessibleDescription");
            this.labelDelaySwitchOff.AccessibleName = resources.GetString("labelDelaySwitchOff.AccessibleName");
            this.labelDelaySwitchOff.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDelaySwitchOff.Anchor")));
            this.labelDelaySwitchOff.AutoSize = ((bool)(resources.GetObject("labelDelaySwitchOff.AutoSize")));
            this.labelDelaySwitchOff.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDelaySwitchOff.Dock")));
            this.labelDelaySwitchOff.Enabled = ((bool)(resources.GetObject("labelDelaySwitchOff.Enabled")));
            this.labelDelaySwitchOff.Font = ((System.Drawing.Font)(resources.GetObject("labelDelaySwitchOff.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelDelaySwitchOff, resources.GetString("labelDelaySwitchOff.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelDelaySwitchOff, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDelaySwitchOff.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelDelaySwitchOff, resources.GetString("labelDelaySwitchOff.HelpString"));
            this.labelDelaySwitchOff.Image = ((System.Drawing.Image)(resources.GetObject("labelDelaySwitchOff.Image")));
            this.labelDelaySwitchOff.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDelaySwitchOff.ImageAlign")));
            this.labelDelaySwitchOff.ImageIndex = ((int)(resources.GetObject("labelDelaySwitchOff.ImageIndex")));
            this.labelDelaySwitchOff.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDelaySwitchOff.ImeMode")));
            this.labelDelaySwitchOff.Location = ((System.Drawing.Point)(resources.GetObject("labelDelaySwitchOff.Location")));
            this.labelDelaySwitchOff.Name = "labelDelaySwitchOff";
            this.labelDelaySwitchOff.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDelaySwitchOff.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelDelaySwitchOff, ((bool)(resources.GetObject("labelDelaySwitchOff.ShowHelp"))));
            this.labelDelaySwitchOff.Size = ((System.Drawing.Size)(resources.GetObject("labelDelaySwitchOff.Size")));
            this.labelDelaySwitchOff.TabIndex = ((int)(resources.GetObject("labelDelaySwitchOff.TabIndex")));
            this.labelDelaySwitchOff.Text = resources.GetString("labelDelaySwitchOff.Text");
            this.labelDelaySwitchOff.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDelaySwitchOff.TextAlign")));
            this.labelDelaySwitchOff.Visible = ((bool)(resources.GetObject("labelDelaySwitchOff.Visible")));
            // 
            // labelDelaySwitchOn
            // 
            this.labelDelaySwitchOn.AccessibleDescription = resources.GetString("labelDelaySwitchOn.AccessibleDescription");
            this.labelDelaySwitchOn.AccessibleName = resources.GetString("labelDelaySwitchOn.AccessibleName");
            this.labelDelaySwitchOn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDelaySwitchOn.Anchor")));
            this.labelDelaySwitchOn.AutoSize = ((bool)(resources.GetObject("labelDelaySwitchOn.AutoSize")));
            this.labelDelaySwitchOn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDelaySwitchOn.Dock")));
            this.labelDelaySwitchOn.Enabled = ((bool)(resources.GetObject("labelDelaySwitchOn.Enabled")));
            this.labelDelaySwitchOn.Font = ((System.Drawing.Font)(resources.GetObject("labelDelaySwitchOn.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelDelaySwitchOn, resources.GetString("labelDelaySwitchOn.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelDelaySwitchOn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDelaySwitchOn.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelDelaySwitchOn, resources.GetString("labelDelaySwitchOn.HelpString"));
            this.labelDelaySwitchOn.Image = ((System.Drawing.Image)(resources.GetObject("labelDelaySwitchOn.Image")));
            this.labelDelaySwitchOn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDelaySwitchOn.ImageAlign")));
            this.labelDelaySwitchOn.ImageIndex = ((int)(resources.GetObject("labelDelaySwitchOn.ImageIndex")));
            this.labelDelaySwitchOn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDelaySwitchOn.ImeMode")));
            this.labelDelaySwitchOn.Location = ((System.Drawing.Point)(resources.GetObject("labelDelaySwitchOn.Location")));
            this.labelDelaySwitchOn.Name = "labelDelaySwitchOn";
            this.labelDelaySwitchOn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDelaySwitchOn.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelDelaySwitchOn, ((bool)(resources.GetObject("labelDelaySwitchOn.ShowHelp"))));
            this.labelDelaySwitchOn.Size = ((System.Drawing.Size)(resources.GetObject("labelDelaySwitchOn.Size")));
            this.labelDelaySwitchOn.TabIndex = ((int)(resources.GetObject("labelDelaySwitchOn.TabIndex")));
            this.labelDelaySwitchOn.Text = resources.GetString("labelDelaySwitchOn.Text");
            this.labelDelaySwitchOn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDelaySwitchOn.TextAlign")));
            this.labelDelaySwitchOn.Visible = ((bool)(resources.GetObject("labelDelaySwitchOn.Visible")));
            // 
            // labelFilter
            // 
            this.labelFilter.AccessibleDescription = resources.GetString("labelFilter.AccessibleDescription");
            this.labelFilter.AccessibleName = resources.GetString("labelFilter.AccessibleName");
            this.labelFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFilter.Anchor")));
            this.labelFilter.AutoSize = ((bool)(resources.GetObject("labelFilter.AutoSize")));
            this.labelFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFilter.Dock")));
            this.labelFilter.Enabled = ((bool)(resources.GetObject("labelFilter.Enabled")));
            this.labelFilter.Font = ((System.Drawing.Font)(resources.GetObject("labelFilter.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelFilter, resources.GetString("labelFilter.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFilter.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelFilter, resources.GetString("labelFilter.HelpString"));
            this.labelFilter.Image = ((System.Drawing.Image)(resources.GetObject("labelFilter.Image")));
            this.labelFilter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFilter.ImageAlign")));
            this.labelFilter.ImageIndex = ((int)(resources.GetObject("labelFilter.ImageIndex")));
            this.labelFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFilter.ImeMode")));
            this.labelFilter.Location = ((System.Drawing.Point)(resources.GetObject("labelFilter.Location")));
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFilter.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelFilter, ((bool)(resources.GetObject("labelFilter.ShowHelp"))));
            this.labelFilter.Size = ((System.Drawing.Size)(resources.GetObject("labelFilter.Size")));
            this.labelFilter.TabIndex = ((int)(resources.GetObject("labelFilter.TabIndex")));
            this.labelFilter.Text = resources.GetString("labelFilter.Text");
            this.labelFilter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFilter.TextAlign")));
            this.labelFilter.Visible = ((bool)(resources.GetObject("labelFilter.Visible")));
            // 
            // labelName
            // 
            this.labelName.AccessibleDescription = resources.GetString("labelName.AccessibleDescription");
            this.labelName.AccessibleName = resources.GetString("labelName.AccessibleName");
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelName.Anchor")));
            this.labelName.AutoSize = ((bool)(resources.GetObject("labelName.AutoSize")));
            this.labelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelName.Dock")));
            this.labelName.Enabled = ((bool)(resources.GetObject("labelName.Enabled")));
            this.labelName.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Font")));
            this.helpProvider1.SetHelpKeyword(this.labelName, resources.GetString("labelName.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.labelName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelName.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.labelName, resources.GetString("labelName.HelpString"));
            this.labelName.Image = ((System.Drawing.Image)(resources.GetObject("labelName.Image")));
            this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.ImageAlign")));
            this.labelName.ImageIndex = ((int)(resources.GetObject("labelName.ImageIndex")));
            this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelName.ImeMode")));
            this.labelName.Location = ((System.Drawing.Point)(resources.GetObject("labelName.Location")));
            this.labelName.Name = "labelName";
            this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelName.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.labelName, ((bool)(resources.GetObject("labelName.ShowHelp"))));
            this.labelName.Size = ((System.Drawing.Size)(resources.GetObject("labelName.Size")));
            this.labelName.TabIndex = ((int)(resources.GetObject("labelName.TabIndex")));
            this.labelName.Text = resources.GetString("labelName.Text");
            this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.TextAlign")));
            this.labelName.Visible = ((bool)(resources.GetObject("labelName.Visible")));
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = resources.GetString("btnOK.AccessibleDescription");
            this.btnOK.AccessibleName = resources.GetString("btnOK.AccessibleName");
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOK.Anchor")));
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOK.Dock")));
            this.btnOK.Enabled = ((bool)(resources.GetObject("btnOK.Enabled")));
            this.btnOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOK.FlatStyle")));
            this.btnOK.Font = ((System.Drawing.Font)(resources.GetObject("btnOK.Font")));
            this.helpProvider1.SetHelpKeyword(this.btnOK, resources.GetString("btnOK.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.btnOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOK.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.btnOK, resources.GetString("btnOK.HelpString"));
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.ImageAlign")));
            this.btnOK.ImageIndex = ((int)(resources.GetObject("btnOK.ImageIndex")));
            this.btnOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOK.ImeMode")));
            this.btnOK.Location = ((System.Drawing.Point)(resources.GetObject("btnOK.Location")));
            this.btnOK.Name = "btnOK";
            this.btnOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOK.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.Size = ((System.Drawing.Size)(resources.GetObject("btnOK.Size")));
            this.btnOK.TabIndex = ((int)(resources.GetObject("btnOK.TabIndex")));
            this.btnOK.Text = resources.GetString("btnOK.Text");
            this.btnOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.TextAlign")));
            this.btnOK.Visible = ((bool)(resources.GetObject("btnOK.Visible")));
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
            this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
            this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
            this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
            this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
            this.helpProvider1.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
            this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
            this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
            this.helpProvider1.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
            this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
            this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = resources.GetString("helpProvider1.HelpNamespace");
            // 
            // TimerParameterEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btnCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxParameter);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider1.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "TimerParameterEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.groupBoxParameter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondPulse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutePulse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHourPulse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondsOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutesOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondsOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinutesOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursOn)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads every control from the controller. For each numeric field the Value is set before
        /// its limits are set again, so the incoming value must already fit the designer limits of
        /// 0..24 hours and 0..59 minutes and seconds. For example, 30 hours would throw
        /// ArgumentOutOfRangeException before the controller's Maximum is applied.
        /// </summary>
        private void InitializeDialogFromElement()
        {
            textBoxName.Text = _controller.Name;

            // The same three locals are passed by ref to all three getters, one duration group
            // after another.
            int hours = 0, minutes = 0, seconds = 0;
            _controller.GetDelayOnValues(ref hours, ref minutes, ref seconds);
            numericUpDownHoursOn.Value = hours;
            numericUpDownHoursOn.Minimum = new Decimal(0);
            // The controller's limit replaces the designer's 24. If that limit is lower than the
            // Value just set, NumericUpDown lowers Value to the new Maximum.
            numericUpDownHoursOn.Maximum = (Decimal)_controller.GetMaximumAllowedHoursForDelay();
            numericUpDownMinutesOn.Value = minutes;
            numericUpDownMinutesOn.Minimum = new Decimal(0);
            numericUpDownMinutesOn.Maximum = new Decimal(59);
            numericUpDownSecondsOn.Value = seconds;
            numericUpDownSecondsOn.Minimum = new Decimal(0);
            numericUpDownSecondsOn.Maximum = new Decimal(59);

            _controller.GetDelayOffValues(ref hours, ref minutes, ref seconds);
            numericUpDownHoursOff.Value = hours;
            numericUpDownHoursOff.Minimum = new Decimal(0);
            numericUpDownHoursOff.Maximum = (Decimal)_controller.GetMaximumAllowedHoursForDelay();
            numericUpDownMinutesOff.Value = minutes;
            numericUpDownMinutesOff.Minimum = new Decimal(0);
            numericUpDownMinutesOff.Maximum = new Decimal(59);
            numericUpDownSecondsOff.Value = seconds;
            numericUpDownSecondsOff.Minimum = new Decimal(0);
            numericUpDownSecondsOff.Maximum = new Decimal(59);

            _controller.GetPulseDurationValues(ref hours, ref minutes, ref seconds);
            numericUpDownHourPulse.Value = hours;
            numericUpDownHourPulse.Minimum = new Decimal(0);
            // The pulse hours use the same hour limit as the two delays.
            numericUpDownHourPulse.Maximum = (Decimal)_controller.GetMaximumAllowedHoursForDelay();
            numericUpDownMinutePulse.Value = minutes;
            numericUpDownMinutePulse.Minimum = new Decimal(0);
            numericUpDownMinutePulse.Maximum = new Decimal(59);
            numericUpDownSecondPulse.Value = seconds;
            numericUpDownSecondPulse.Minimum = new Decimal(0);
            numericUpDownSecondPulse.Maximum = new Decimal(59);

            // If this changes the selection, SelectedIndexChanged calls OnFilterChanged, which
            // writes the same filter back to the controller.
            SelectFilterTypeInComboBox(_controller.GetFilterType());
            // Setting Checked raises CheckedChanged only when the value changes, and that echoes
            // the same value back into the controller.
            checkBoxNegateInput.Checked = _controller.IsInputNegated();
            checkBoxOutputNegated.Checked = _controller.IsOutputNegated();
            // The output negation box can be used only when the controller reports that the output
            // can be negated.
            checkBoxOutputNegated.Enabled = _controller.CanNegateOutPoint();
            checkBoxRetrigger.Checked = _controller.IsRetriggerActive();
            // The designer makes this box read-only, so the number is shown but never edited.
            textBoxNumber.Text = _controller.Number.ToString();
            textBoxNumber.Enabled = true;
        }

        /// <summary>
        /// Selects the first item whose FilterType matches. If no item matches, the current
        /// selection is left unchanged.
        /// </summary>
        private void SelectFilterTypeInComboBox(ParameterDefinitions.Output.AdditionalBooleanSendTypes type)
        {
            foreach(FilterTypeComboBoxItem cbItem in comboBoxFilter.Items)
            {
                if (cbItem.FilterType == type)
                {
                    comboBoxFilter.SelectedItem = cbItem;
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the durations, the filter goes to the controller as soon as the selection
        /// changes, not on OK.
        /// </summary>
        private void OnFilterChanged(object sender, System.EventArgs e)
        {
            FilterTypeComboBoxItem item = (FilterTypeComboBoxItem)comboBoxFilter.SelectedItem;
            _controller.SetFilterType(item.FilterType);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the modal form closes after this handler unless the
        /// handler sets DialogResult to None. Each duration group is written only if the controller
        /// accepts it, and a rejected group keeps its earlier value with no message. These writes
        /// happen before the name check, so they have already reached the controller even when the
        /// dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if(CurrentDelayOnIsValid)
            {
                _controller.SetDelayOnValue((int)numericUpDownHoursOn.Value, (int)numericUpDownMinutesOn.Value, (int)numericUpDownSecondsOn.Value);
            }

            if(CurrentDelayOffIsValid)
            {
                _controller.SetDelayOffValue((int)numericUpDownHoursOff.Value, (int)numericUpDownMinutesOff.Value, (int)numericUpDownSecondsOff.Value);
            }

            if(CurrentPulseDurationIsValid)
            {
                _controller.SetPulseDurationValue((int)numericUpDownHourPulse.Value, (int)numericUpDownMinutePulse.Value, (int)numericUpDownSecondPulse.Value);
            }

            // Only null or empty text is refused here; a name made only of spaces goes on to the
            // uniqueness check.
            if(!string.IsNullOrEmpty(textBoxName.Text))
            {
                if(NameManager.IsNameUnique(_controller.LogicElement, this.textBoxName.Text))
                {
                    _controller.Name = textBoxName.Text;
                    // Commit runs only on this path, after the name has been accepted.
                    _controller.Commit();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(this, string.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
                    // Puts a unique variant of the entered name into the box, so a second click on
                    // OK can pass the check.
                    textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text); 
                    textBoxName.Focus();
                    // Keeps the dialog open even though btnOK's own DialogResult is OK.
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            else
            {
                // An empty name keeps the dialog open without showing any message.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void OnChangedOutputNegated(object sender, System.EventArgs e)
        {
            // Output negation is sent to the controller when the box is toggled, not deferred to
            // OK.
            _controller.NegateOutput(checkBoxOutputNegated.Checked);
        }

        /// <summary>
        /// Asks the controller whether the three switch-on fields form an acceptable delay. The
        /// casts drop the fraction, and with the default DecimalPlaces of 0 the values are whole
        /// numbers anyway.
        /// </summary>
        bool CurrentDelayOnIsValid
        {
            get
            {
                return _controller.CanSetDelayOnToThis((int)numericUpDownHoursOn.Value, (int)numericUpDownMinutesOn.Value, (int)numericUpDownSecondsOn.Value);
            }
        }

        bool CurrentDelayOffIsValid
        {
            get
            {
                return _controller.CanSetDelayOffToThis((int)numericUpDownHoursOff.Value, (int)numericUpDownMinutesOff.Value, (int)numericUpDownSecondsOff.Value);
            }
        }

        bool CurrentPulseDurationIsValid
        {
            get
            {
                return _controller.CanSetPulseDurationToThis((int)numericUpDownHourPulse.Value, (int)numericUpDownMinutePulse.Value, (int)numericUpDownSecondPulse.Value);
            }
        }

        /// <summary>
        /// Creates a new controller for each call, so settings from an earlier showing are not
        /// carried over. The order matters: the controller must exist before the controls are
        /// filled, and they must be filled before ShowDialog. It returns OK after a successful
        /// commit and Cancel from the Cancel button.
        /// </summary>
        public DialogResult ShowFor(LorviTor.IElement theElement, LayoutGraphic layoutGraphic)
        {
            _controller = new TimerParameterEditorController(theElement);

            InitializeDialogFromElement();
            return ShowDialog();
        }

        private void groupBoxParameter_Enter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Retrigger mode is sent to the controller as soon as the box is toggled.
        /// </summary>
        private void checkBoxRetrigger_CheckedChanged(object sender, System.EventArgs e)
        {
            _controller.SetRetriggerMode(checkBoxRetrigger.Checked);
        }
		
        /// <summary>
        /// Input negation is sent to the controller as soon as the box is toggled.
        /// </summary>
        private void checkBoxNegateInput_CheckedChanged(object sender, System.EventArgs e)
        {
            _controller.NegateInput(checkBoxNegateInput.Checked);
        }
        /// <summary>
        /// Returns the dialog title, which InitializeComponent loads from the resources.
        /// </summary>
        public string Description
        {
            get
            {
                return this.Text;
            }
        }
    } // class
}

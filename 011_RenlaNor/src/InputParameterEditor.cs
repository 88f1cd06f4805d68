/*
 * Runs a modal dialog that edits one input parameter through an InputParameterController. ShowFor
 * creates the controller and shows the form. The Load handler fills the name, number, data type
 * and initialization choices from the controller. Each combo box change writes the choice back to
 * the controller and calls AdjustControlsAccordingToDataType, which shows whichever initial-value
 * control fits the data type. On OK the name is checked, the value is read back as a double and
 * Commit is called. Every handler reads _controller, so ShowFor has to run before the form loads.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NorneRel;
using LorviTor;
using System.Resources; 
using Definitions;
using SELDATRO.Editor;

namespace RenlaNor
{
		public class InputParameterEditor : System.Windows.Forms.Form, SELDATRO.Editor.IParameterEditor
		{

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.ComboBox comboBoxDataType;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.Label labelCurrentNumber;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxInitialization;
        private System.Windows.Forms.Label labelInitialization;
        private System.Windows.Forms.Label labelInitialValue;
        private System.Windows.Forms.ComboBox comboBoxBooleanInitialValue;
        private System.Windows.Forms.NumericUpDown numericUpDownInitialValue;
        private System.Windows.Forms.TextBox textBoxDoubleInitialValue;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stays null until ShowFor assigns it. The Load handler and every event handler
        /// dereference it without a check.
        /// </summary>
        private InputParameterController _controller = null;

        public InputParameterEditor()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so these settings replace the FixedDialog border and
            // the default control box set there.
            this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
            this.ControlBox = UIFramework.GetControlBoxSetting();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputParameterEditor));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.comboBoxDataType = new System.Windows.Forms.ComboBox();
            this.labelDataType = new System.Windows.Forms.Label();
            this.labelCurrentNumber = new System.Windows.Forms.Label();
            this.labelNumber = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxInitialization = new System.Windows.Forms.ComboBox();
            this.labelInitialization = new System.Windows.Forms.Label();
            this.labelInitialValue = new System.Windows.Forms.Label();
            this.comboBoxBooleanInitialValue = new System.Windows.Forms.ComboBox();
            this.numericUpDownInitialValue = new System.Windows.Forms.NumericUpDown();
            this.textBoxDoubleInitialValue = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInitialValue)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // comboBoxDataType
            // 
            resources.ApplyResources(this.comboBoxDataType, "comboBoxDataType");
            this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataType.Name = "comboBoxDataType";
            this.comboBoxDataType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataType_SelectedIndexChanged);
            // 
            // labelDataType
            // 
            resources.ApplyResources(this.labelDataType, "labelDataType");
            this.labelDataType.Name = "labelDataType";
            // 
            // labelCurrentNumber
            // 
            resources.ApplyResources(this.labelCurrentNumber, "labelCurrentNumber");
            this.labelCurrentNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentNumber.Name = "labelCurrentNumber";
            // 
            // labelNumber
            // 
            resources.ApplyResources(this.labelNumber, "labelNumber");
            this.labelNumber.Name = "labelNumber";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxInitialization
            // 
            resources.ApplyResources(this.comboBoxInitialization, "comboBoxInitialization");
            this.comboBoxInitialization.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInitialization.Name = "comboBoxInitialization";
            this.comboBoxInitialization.SelectedIndexChanged += new System.EventHandler(this.comboBoxInitialization_SelectedIndexChanged);
            // 
            // labelInitialization
            // 
            resources.ApplyResources(this.labelInitialization, "labelInitialization");
            this.labelInitialization.Name = "labelInitialization";
            // 
            // labelInitialValue
            // 
            resources.ApplyResources(this.labelInitialValue, "labelInitialValue");
            this.labelInitialValue.Name = "labelInitialValue";
            // 
            // comboBoxBooleanInitialValue
            // 
            resources.ApplyResources(this.comboBoxBooleanInitialValue, "comboBoxBooleanInitialValue");
            this.comboBoxBooleanInitialValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBooleanInitialValue.Name = "comboBoxBooleanInitialValue";
            // 
            // numericUpDownInitialValue
            // 
            resources.ApplyResources(this.numericUpDownInitialValue, "numericUpDownInitialValue");
            this.numericUpDownInitialValue.Name = "numericUpDownInitialValue";
            // 
            // textBoxDoubleInitialValue
            // 
            resources.ApplyResources(this.textBoxDoubleInitialValue, "textBoxDoubleInitialValue");
            this.textBoxDoubleInitialValue.Name = "textBoxDoubleInitialValue";
            // 
            // InputParameterEditor
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxDoubleInitialValue);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.numericUpDownInitialValue);
            this.Controls.Add(this.comboBoxBooleanInitialValue);
            this.Controls.Add(this.labelInitialValue);
            this.Controls.Add(this.comboBoxInitialization);
            this.Controls.Add(this.labelInitialization);
            this.Controls.Add(this.comboBoxDataType);
            this.Controls.Add(this.labelDataType);
            this.Controls.Add(this.labelCurrentNumber);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputParameterEditor";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.InputParameterEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInitialValue)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Returns the form caption, which InitializeComponent loads from the "$this" resources.
        /// </summary>
        public string Description
        {
            get { return Text; }
        }

        /// <summary>
        /// Builds a new controller on each call, so each showing starts from the element's current
        /// state. The return value is whatever DialogResult the OK or Cancel handler leaves when
        /// the modal loop ends.
        /// </summary>
        public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
        {
            _controller = new InputParameterController(theElement);

            return ShowDialog();
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // buttonOk carries DialogResult.OK, so a click would close the dialog. Each failure
            // path below resets DialogResult to None to keep it open. An empty name does this with
            // no message.
            if (!string.IsNullOrEmpty(textBoxName.Text))
            {
                if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
                {
                    // The name reaches the controller before the value is parsed. If parsing
                    // fails, Commit is skipped but the controller already holds the new name.
                    _controller.Name = textBoxName.Text;
                    try
                    {
                        // Only double.Parse in the Double/Single branch of
                        // GetInitialValueFromControl raises the two caught exceptions. That is why
                        // focus returns to the floating-point text box.
                        _controller.InitialValue = GetInitialValueFromControl();
                        _controller.Commit();
                        this.DialogResult = DialogResult.OK;
                        Close();
                    }
                    catch (FormatException)
                    {
                        MessageBox.Show(UserMessages.InvalidFloatingPointValue);
                        textBoxDoubleInitialValue.Focus();
                        this.DialogResult = DialogResult.None;
                    }
                    catch (OverflowException)
                    {
                        MessageBox.Show(UserMessages.InvalidFloatingPointValue);
                        textBoxDoubleInitialValue.Focus();
                        this.DialogResult = DialogResult.None;
                    }
                }
                else
                {
                    MessageBox.Show(this, string.Format(UserMessages.MessageNameNotUnique, textBoxName.Text),
                        this.Text);
                    // Replaces the entry with a unique suggestion, so the user must press OK again
                    // to accept it.
                    textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
                    textBoxName.Focus();
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The button's DialogResult is already Cancel, so closing reports Cancel to ShowFor.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void InputParameterEditor_Load(object sender, System.EventArgs e)
        {
            textBoxName.Text = _controller.Name;
            labelCurrentNumber.Text = _controller.Number.ToString();

            comboBoxDataType.Items.Clear();
            foreach (TypeCode dataType in ParameterDefinitions.SupportedDataTypes)
            {
                // The current type is always listed, even when the controller would refuse to
                // switch to it, so the existing selection can be shown.
                if (_controller.CanSetDataType(dataType) || dataType == _controller.DataType)
                {
                    int index = comboBoxDataType.Items.Add(new DataTypeComboBoxItem(dataType));
                    if (_controller.DataType == dataType)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged. The handler writes
                        // the same type back to the controller and adjusts the controls while the
                        // form is still loading.
                        comboBoxDataType.SelectedIndex = index;
                    }
                }
            }

            comboBoxInitialization.Items.Clear();
            foreach (ParameterDefinitions.Input.InitializationTypes item in Enum.GetValues(
                typeof(ParameterDefinitions.Input.InitializationTypes)))
            {
                int index = comboBoxInitialization.Items.Add(new InitTypeComboBoxItem(item));
                if (item == _controller.InitializationType)
                {
                    comboBoxInitialization.SelectedIndex = index;
                }
            }

            comboBoxBooleanInitialValue.Items.Clear();
            // The true/false items are added only here. The closing
            // AdjustControlsAccordingToDataType call runs after this point, so its Boolean
            // selection can find an item.
            comboBoxBooleanInitialValue.Items.Add(bool.FalseString);
            comboBoxBooleanInitialValue.Items.Add(bool.TrueString);

            // A disabled combo still shows the selected type, but the user cannot change it.
            comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;
            
            AdjustControlsAccordingToDataType();
        }

        private void AdjustControlsAccordingToDataType()
        {
            switch (_controller.DataType)
            {
                case TypeCode.Boolean:
                    comboBoxBooleanInitialValue.Visible = true;
                    numericUpDownInitialValue.Visible = false;
                    textBoxDoubleInitialValue.Visible = false;
                    // Any nonzero value shows True. For example, a stored 2.0 appears as True and
                    // is saved back as 1.0 by GetInitialValueFromControl.
                    if (_controller.InitialValue == 0.0)
                    {
                        comboBoxBooleanInitialValue.SelectedItem = bool.FalseString;
                    }
                    else
                    {
                        comboBoxBooleanInitialValue.SelectedItem = bool.TrueString;
                    }
                    break;
                case TypeCode.Double:
                case TypeCode.Single:
                    comboBoxBooleanInitialValue.Visible = false;
                    numericUpDownInitialValue.Visible = false;
                    textBoxDoubleInitialValue.Visible = true;
                    // Both ToString here and double.Parse when reading back use the current
                    // culture, so the text is written and parsed with the same decimal separator.
                    textBoxDoubleInitialValue.Text = _controller.InitialValue.ToString();
                    break;
                default:
                    comboBoxBooleanInitialValue.Visible = false;
                    numericUpDownInitialValue.Visible = true;
                    textBoxDoubleInitialValue.Visible = false;
                    // Minimum and Maximum are set before Value, so the initial value is checked
                    // against the range of the new type rather than the old one.
                    numericUpDownInitialValue.Minimum = new Decimal(ParameterDefinitions.GetMinValueOfDataType(_controller.DataType));
                    numericUpDownInitialValue.Maximum = new Decimal(ParameterDefinitions.GetMaxValueOfDataType(_controller.DataType));
                    numericUpDownInitialValue.Value = new Decimal(_controller.InitialValue);
                    break;
            }

            // All three controls get the same flag, and only the visible one matters to the user.
            comboBoxBooleanInitialValue.Enabled = _controller.IsInitialValueActive;
            numericUpDownInitialValue.Enabled = _controller.IsInitialValueActive;
            textBoxDoubleInitialValue.Enabled = _controller.IsInitialValueActive;
        }

        private double GetInitialValueFromControl()
        {
            switch (_controller.DataType)
            {
                case TypeCode.Boolean:
                    // The selection is compared as text against bool.FalseString. Anything else,
                    // meaning True, is stored as 1.0.
                    if (comboBoxBooleanInitialValue.SelectedItem.ToString() == bool.FalseString)
                    {
                        return 0.0;
                    }
                    else
                    {
                        return 1.0;
                    }
            
                case TypeCode.Double:
                case TypeCode.Single:
                    // This can throw FormatException or OverflowException, which buttonOk_Click
                    // catches.
                    return double.Parse(textBoxDoubleInitialValue.Text);

                default:
                    // The decimal is converted to double, the single storage type the controller
                    // uses for every data type.
                    return (double)numericUpDownInitialValue.Value;
            }
        }

        private void comboBoxDataType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each item in the list is a DataTypeComboBoxItem, so the cast recovers the TypeCode
            // behind the displayed text.
            _controller.DataType = (comboBoxDataType.SelectedItem as DataTypeComboBoxItem).DataType;
            AdjustControlsAccordingToDataType();
        }

        private void comboBoxInitialization_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changing the initialization type can change IsInitialValueActive, so the controls
            // are refreshed to update their Enabled state.
            _controller.InitializationType = (comboBoxInitialization.SelectedItem as InitTypeComboBoxItem).InitType;
            AdjustControlsAccordingToDataType();
        }

        /// <summary>
        /// Wraps an initialization type so the combo box shows its localized name through ToString
        /// while the handler can still read the enum value.
        /// </summary>
        class InitTypeComboBoxItem
        {
            private ParameterDefinitions.Input.InitializationTypes _type;

            public InitTypeComboBoxItem(ParameterDefinitions.Input.InitializationTypes type)
            {
                _type = type;
            }

            public override string ToString()
            {
                return ParameterDefinitions.Input.GetLocalizedInitializationType(_type);
            }

            public ParameterDefinitions.Input.InitializationTypes InitType
            {
                get { return _type; }
            }
        }
	}
}

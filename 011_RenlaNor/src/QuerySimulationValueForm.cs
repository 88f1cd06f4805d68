using System;
using System.Windows.Forms;
using System.Resources;
using LorviTor;
using Definitions;
using SELDATRO.RuntimeEngine;
using Definitions.Compilation;

namespace RenlaNor
{
	/// <summary>
	/// Lets the user enter a simulation value for an element.
	/// </summary>
	public class QuerySimulationValueForm : System.Windows.Forms.Form
	{
		#region Fields
		private System.Windows.Forms.Label labelNewValue;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// The container of the control that lets the user enter the value .
		/// </summary>
		private System.Windows.Forms.Panel panelValueControl;		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;			
		/// <summary>
		/// The control where the user entered the value.
		/// </summary>
		private System.Windows.Forms.Control _valueControl = null;	
		private System.Windows.Forms.Label labelComponent;

		/// <summary>
		/// The simulation value type.
		/// </summary>
		private TypeCode _type;
		/// <summary>
		/// Value entered by the user.
		/// </summary>
		private Value _enteredValue;
		#endregion Fields

		/// <summary>
		/// Picks the input control from forThisType; any type not handled below leaves the panel
		/// empty.
		/// </summary>
		public QuerySimulationValueForm(IElement element, TypeCode forThisType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_type = forThisType;
			CreateControlForTypeCode(forThisType);
			labelComponent.Text = element.GetName();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuerySimulationValueForm));
			this.labelNewValue = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelValueControl = new System.Windows.Forms.Panel();
			this.labelComponent = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelNewValue
			// 
			resources.ApplyResources(this.labelNewValue, "labelNewValue");
			this.labelNewValue.Name = "labelNewValue";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelValueControl
			// 
			resources.ApplyResources(this.panelValueControl, "panelValueControl");
			this.panelValueControl.Name = "panelValueControl";
			// 
			// labelComponent
			// 
			resources.ApplyResources(this.labelComponent, "labelComponent");
			this.labelComponent.Name = "labelComponent";
			// 
			// QuerySimulationValueForm
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.buttonOK;
			this.Controls.Add(this.labelComponent);
			this.Controls.Add(this.panelValueControl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelNewValue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "QuerySimulationValueForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Creates the control that will be used to request the new value to the user.
		/// </summary>
		private void CreateControlForTypeCode(TypeCode forThisType)
		{
			switch (forThisType)
			{
				case TypeCode.Boolean:
					ComboBox comboBox = new ComboBox();
					comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					// The Boolean values should be shown.
					comboBox.Items.Add(bool.TrueString);
					comboBox.Items.Add(bool.FalseString);
					// Preselect True so SelectedItem is never null when OK is pressed.
					comboBox.SelectedIndex = 0;
					_valueControl = comboBox;
					break;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					NumericUpDown numericUpDown = new NumericUpDown();
					// The limits go through double before decimal, so 64-bit bounds are rounded to
					// the nearest double.
					numericUpDown.Maximum = (decimal)Value.CreateDefault(forThisType).MaxValue.AsDouble;
					numericUpDown.Minimum = (decimal)Value.CreateDefault(forThisType).MinValue.AsDouble;
					numericUpDown.Value = 0;
					_valueControl = numericUpDown;
					break;
				case TypeCode.Single:
				case TypeCode.Double:
					TextBox textbox = new TextBox();
					// Uses the current culture's format so the same culture's double.Parse reads
					// it back.
					textbox.Text = Convert.ToString(0.0);
					_valueControl = textbox;
					break;
			}
			// Add the created control to the form.
			if (_valueControl != null)
			{
				panelValueControl.Controls.Add(_valueControl);
				// Fill sizes the control to the panel set up by the designer resources.
				_valueControl.Dock = DockStyle.Fill;
			}
		}
		
		#region Properties
		/// <summary>
		/// The value entered by the user.
		/// </summary>
		public Value EnteredValue
		{
			get
			{
				// Stays null when the dialog was closed without a successful OK.
				return _enteredValue;
			}
		}
		#endregion Properties

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Set OK first so a successful parse closes the dialog; the failure branches reset it
			// to None to keep the dialog open.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			// Uses the control added by CreateControlForTypeCode; for an unlisted type code it
			// is null, no value is entered and the dialog closes as cancelled.
			Control control = _valueControl;
			if (control == null)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else if (control is ComboBox)
			{
				_enteredValue = new Value(bool.Parse((control as ComboBox).SelectedItem as string));
			}
			else if (control is NumericUpDown)
			{
				_enteredValue = new Value(_type, Convert.ToDouble((control as NumericUpDown).Value));
			}
			else if (control is TextBox)
			{
				try
				{
					// NumberStyles.Any accepts currency symbols, thousands separators and
					// exponents in the current culture.
					double value = double.Parse((control as TextBox).Text, System.Globalization.NumberStyles.Any);
					_enteredValue = new Value(_type, value);
				}
				catch(OverflowException)
				{
					control.Focus();
					MessageBox.Show(this, UserMessages.InvalidFloatingPointValue, this.Text);
					// None cancels the close that the button's DialogResult.OK would otherwise
					// trigger, so the user can correct the text.
					this.DialogResult = DialogResult.None;
				}
				catch(FormatException)
				{
					control.Focus();
					MessageBox.Show(this, UserMessages.InvalidFloatingPointValue, this.Text);
					this.DialogResult = DialogResult.None;
				}
			}
		}
	}
}

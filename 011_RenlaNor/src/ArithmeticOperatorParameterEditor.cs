using System;
using System.Drawing;
using System.Windows.Forms;
using SELDATRO.Editor;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the operator, the data type, the error output inversion and the "use value 2 only if value 1 is new" flag of an arithmetic operation.
	/// </summary>
	public class ArithmeticOperatorParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelOperator;
		private ComboBox comboBoxOperator;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private CheckBox checkBoxInvertErrorOut;
		private CheckBox checkBoxUseValue2OnlyIfValue1IsNew;
		private Button buttonOk;
		private Button buttonCancel;
		private ArithmeticOperatorParameterController _controller;

		public ArithmeticOperatorParameterEditor()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which sets FixedDialog.
			this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
			this.ControlBox = UIFramework.GetControlBoxSetting();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelName = new Label();
			this.textBoxName = new TextBox();
			this.labelNumber = new Label();
			this.labelCurrentNumber = new Label();
			this.labelOperator = new Label();
			this.comboBoxOperator = new ComboBox();
			this.labelDataType = new Label();
			this.comboBoxDataType = new ComboBox();
			this.checkBoxInvertErrorOut = new CheckBox();
			this.checkBoxUseValue2OnlyIfValue1IsNew = new CheckBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new Size(130, 20);
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new Point(150, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new Size(220, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// labelNumber
			// 
			this.labelNumber.Location = new Point(12, 43);
			this.labelNumber.Name = "labelNumber";
			this.labelNumber.Size = new Size(130, 20);
			this.labelNumber.Text = "Number:";
			// 
			// labelCurrentNumber
			// 
			this.labelCurrentNumber.BorderStyle = BorderStyle.Fixed3D;
			this.labelCurrentNumber.Location = new Point(150, 40);
			this.labelCurrentNumber.Name = "labelCurrentNumber";
			this.labelCurrentNumber.Size = new Size(80, 20);
			// 
			// labelOperator
			// 
			this.labelOperator.Location = new Point(12, 71);
			this.labelOperator.Name = "labelOperator";
			this.labelOperator.Size = new Size(130, 20);
			this.labelOperator.Text = "Operator:";
			// 
			// comboBoxOperator
			// 
			this.comboBoxOperator.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxOperator.Location = new Point(150, 68);
			this.comboBoxOperator.Name = "comboBoxOperator";
			this.comboBoxOperator.Size = new Size(220, 21);
			this.comboBoxOperator.TabIndex = 1;
			// 
			// labelDataType
			// 
			this.labelDataType.Location = new Point(12, 99);
			this.labelDataType.Name = "labelDataType";
			this.labelDataType.Size = new Size(130, 20);
			this.labelDataType.Text = "Data type:";
			// 
			// comboBoxDataType
			// 
			this.comboBoxDataType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxDataType.Location = new Point(150, 96);
			this.comboBoxDataType.Name = "comboBoxDataType";
			this.comboBoxDataType.Size = new Size(220, 21);
			this.comboBoxDataType.TabIndex = 2;
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			// 
			// checkBoxInvertErrorOut
			// 
			this.checkBoxInvertErrorOut.Location = new Point(150, 124);
			this.checkBoxInvertErrorOut.Name = "checkBoxInvertErrorOut";
			this.checkBoxInvertErrorOut.Size = new Size(220, 20);
			this.checkBoxInvertErrorOut.TabIndex = 3;
			this.checkBoxInvertErrorOut.Text = "Invert error output";
			// 
			// checkBoxUseValue2OnlyIfValue1IsNew
			// 
			this.checkBoxUseValue2OnlyIfValue1IsNew.Location = new Point(150, 152);
			this.checkBoxUseValue2OnlyIfValue1IsNew.Name = "checkBoxUseValue2OnlyIfValue1IsNew";
			this.checkBoxUseValue2OnlyIfValue1IsNew.Size = new Size(220, 20);
			this.checkBoxUseValue2OnlyIfValue1IsNew.TabIndex = 4;
			this.checkBoxUseValue2OnlyIfValue1IsNew.Text = "Use value 2 only if value 1 is new";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(214, 190);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 20;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(295, 190);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// ArithmeticOperatorParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 225);
			this.Controls.Add(this.checkBoxUseValue2OnlyIfValue1IsNew);
			this.Controls.Add(this.checkBoxInvertErrorOut);
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.comboBoxOperator);
			this.Controls.Add(this.labelOperator);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArithmeticOperatorParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Arithmetic operation parameters";
			this.Load += new EventHandler(this.ArithmeticOperatorParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new ArithmeticOperatorParameterController(theElement);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void ArithmeticOperatorParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;
			labelCurrentNumber.Text = _controller.Number.ToString();

			comboBoxOperator.Items.Clear();
			foreach (ParameterDefinitions.ArithmeticOperator.OperatorTypes type in Enum.GetValues(typeof(ParameterDefinitions.ArithmeticOperator.OperatorTypes)))
			{
				int index = comboBoxOperator.Items.Add(new OperatorComboBoxItem(type));
				if (_controller.OperatorType == type)
					comboBoxOperator.SelectedIndex = index;
			}

			comboBoxDataType.Items.Clear();
			foreach (TypeCode dataType in ParameterDefinitions.SupportedDataTypes)
			{
				// The current type is listed even when it cannot be set, so the list can show it.
				if (_controller.CanSetDataType(dataType) || dataType == _controller.DataType)
				{
					int index = comboBoxDataType.Items.Add(new DataTypeComboBoxItem(dataType));
					if (_controller.DataType == dataType)
						comboBoxDataType.SelectedIndex = index;
				}
			}
			comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;
			checkBoxInvertErrorOut.Checked = _controller.ErrorOutInverted;
			checkBoxUseValue2OnlyIfValue1IsNew.Checked = _controller.UseValue2OnlyIfValue1IsNew;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				_controller.OperatorType = (comboBoxOperator.SelectedItem as OperatorComboBoxItem).OperatorType;
				_controller.ErrorOutInverted = checkBoxInvertErrorOut.Checked;
				_controller.UseValue2OnlyIfValue1IsNew = checkBoxUseValue2OnlyIfValue1IsNew.Checked;
				_controller.Name = textBoxName.Text;
				_controller.Commit();
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show(this, String.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
				// Proposes a unique variant of the rejected name and keeps the dialog open.
				textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
				textBoxName.Focus();
				DialogResult = DialogResult.None;
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void comboBoxDataType_SelectedIndexChanged(object sender, EventArgs e)
		{
			_controller.DataType = (comboBoxDataType.SelectedItem as DataTypeComboBoxItem).DataType;
		}

		/// <summary>
		/// ToString supplies the text the combo box displays.
		/// </summary>
		private class OperatorComboBoxItem
		{
			private ParameterDefinitions.ArithmeticOperator.OperatorTypes _type;

			public OperatorComboBoxItem(ParameterDefinitions.ArithmeticOperator.OperatorTypes type)
			{
				_type = type;
			}

			public ParameterDefinitions.ArithmeticOperator.OperatorTypes OperatorType
			{
				get { return _type; }
			}

			public override string ToString()
			{
				return ParameterDefinitions.ArithmeticOperator.GetOperatorTypeName(_type);
			}
		}
	}
}

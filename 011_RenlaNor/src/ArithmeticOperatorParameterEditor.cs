using System;
using System.Windows.Forms;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the operator, the data type, the error output inversion and the "use value 2 only if value 1 is new" flag of an arithmetic operation.
	/// </summary>
	public class ArithmeticOperatorParameterEditor : ControllerParameterEditor<ArithmeticOperatorParameterController>
	{
		private Label labelOperator;
		private ComboBox comboBoxOperator;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private CheckBox checkBoxInvertErrorOut;
		private CheckBox checkBoxUseValue2OnlyIfValue1IsNew;

		public ArithmeticOperatorParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelOperator = CreateRowLabel("labelOperator", "Operator:", 2);
			this.comboBoxOperator = CreateRowComboBox("comboBoxOperator", 2, 1);
			this.labelDataType = CreateRowLabel("labelDataType", "Data type:", 3);
			this.comboBoxDataType = CreateRowComboBox("comboBoxDataType", 3, 2);
			this.checkBoxInvertErrorOut = PlaceInRow(new CheckBox(), "checkBoxInvertErrorOut", 4, 220, 20, 3);
			this.checkBoxUseValue2OnlyIfValue1IsNew = PlaceInRow(new CheckBox(), "checkBoxUseValue2OnlyIfValue1IsNew", 5, 220, 20, 4);
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			this.checkBoxInvertErrorOut.Text = "Invert error output";
			this.checkBoxUseValue2OnlyIfValue1IsNew.Text = "Use value 2 only if value 1 is new";
			this.Name = "ArithmeticOperatorParameterEditor";
			this.Text = "Arithmetic operation parameters";
			this.AddControls(190, this.checkBoxUseValue2OnlyIfValue1IsNew, this.checkBoxInvertErrorOut, this.comboBoxDataType, this.labelDataType,
				this.comboBoxOperator, this.labelOperator);
		}
		#endregion

		protected override ArithmeticOperatorParameterController CreateController(IElement theElement)
		{
			return new ArithmeticOperatorParameterController(theElement);
		}

		protected override void ShowParameters()
		{
			FillValues(comboBoxOperator, _controller.OperatorType, ParameterDefinitions.ArithmeticOperator.GetOperatorTypeName);
			FillDataTypes(comboBoxDataType, _controller.DataType, _controller.CanSetDataType, _controller.IsDataTypeChangeAllowed);
			checkBoxInvertErrorOut.Checked = _controller.ErrorOutInverted;
			checkBoxUseValue2OnlyIfValue1IsNew.Checked = _controller.UseValue2OnlyIfValue1IsNew;
		}

		protected override bool ReadParameters()
		{
			_controller.OperatorType = GetSelectedValue<ParameterDefinitions.ArithmeticOperator.OperatorTypes>(comboBoxOperator);
			_controller.ErrorOutInverted = checkBoxInvertErrorOut.Checked;
			_controller.UseValue2OnlyIfValue1IsNew = checkBoxUseValue2OnlyIfValue1IsNew.Checked;
			return true;
		}

		protected override void Commit()
		{
			_controller.Commit();
		}

		private void comboBoxDataType_SelectedIndexChanged(object sender, EventArgs e)
		{
			_controller.DataType = GetSelectedDataType(comboBoxDataType);
		}
	}
}

using System;
using System.Windows.Forms;
using LorviTor;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the data type and the selector inversion of a switch.
	/// </summary>
	public class SwitchParameterEditor : ControllerParameterEditor<SwitchParameterController>
	{
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private CheckBox checkBoxInvertSelector;

		public SwitchParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelDataType = CreateRowLabel("labelDataType", "Data type:", 2);
			this.comboBoxDataType = CreateRowComboBox("comboBoxDataType", 2, 1);
			this.checkBoxInvertSelector = PlaceInRow(new CheckBox(), "checkBoxInvertSelector", 3, 220, 20, 2);
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			this.checkBoxInvertSelector.Text = "Invert selector input";
			this.Name = "SwitchParameterEditor";
			this.Text = "Switch parameters";
			this.AddControls(134, this.checkBoxInvertSelector, this.comboBoxDataType, this.labelDataType);
		}
		#endregion

		protected override SwitchParameterController CreateController(IElement theElement)
		{
			return new SwitchParameterController(theElement);
		}

		protected override void ShowParameters()
		{
			FillDataTypes(comboBoxDataType, _controller.DataType, _controller.CanSetDataType, _controller.IsDataTypeChangeAllowed);
			checkBoxInvertSelector.Checked = _controller.IsControlNegated();
		}

		protected override bool ReadParameters()
		{
			_controller.NegateControl(checkBoxInvertSelector.Checked);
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

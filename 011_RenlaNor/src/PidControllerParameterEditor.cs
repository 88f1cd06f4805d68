using System;
using System.Windows.Forms;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the data type, the controller type and the cycle time of a PID controller.
	/// </summary>
	public class PidControllerParameterEditor : ControllerParameterEditor<PidControllerController>
	{
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private Label labelControllerType;
		private ComboBox comboBoxControllerType;
		private Label labelCycleTime;
		private NumericUpDown numericUpDownCycleTime;

		public PidControllerParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelDataType = CreateRowLabel("labelDataType", "Data type:", 2);
			this.comboBoxDataType = CreateRowComboBox("comboBoxDataType", 2, 1);
			this.labelControllerType = CreateRowLabel("labelControllerType", "Controller type:", 3);
			this.comboBoxControllerType = CreateRowComboBox("comboBoxControllerType", 3, 2);
			this.labelCycleTime = CreateRowLabel("labelCycleTime", "Cycle time [ms]:", 4);
			this.numericUpDownCycleTime = PlaceInRow(new NumericUpDown(), "numericUpDownCycleTime", 4, 100, 20, 3);
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			this.numericUpDownCycleTime.Maximum = new decimal(86400000);
			this.Name = "PidControllerParameterEditor";
			this.Text = "PID controller parameters";
			this.AddControls(162, this.numericUpDownCycleTime, this.labelCycleTime, this.comboBoxControllerType, this.labelControllerType,
				this.comboBoxDataType, this.labelDataType);
		}
		#endregion

		protected override PidControllerController CreateController(IElement theElement)
		{
			return new PidControllerController(theElement);
		}

		protected override void ShowParameters()
		{
			FillDataTypes(comboBoxDataType, _controller.DataType, _controller.CanSetDataType, _controller.IsDataTypeInChangeAllowed);
			FillValues(comboBoxControllerType, _controller.ControllerType, ParameterDefinitions.PidController.GetLocalizedControllerTypeName);
			numericUpDownCycleTime.Value = (decimal)_controller.CycleTime.TotalMilliseconds;
		}

		protected override bool ReadParameters()
		{
			TimeSpan cycleTime = TimeSpan.FromMilliseconds((double)numericUpDownCycleTime.Value);
			string reason;
			if (!_controller.CanSetCycleTime(cycleTime, out reason))
			{
				MessageBox.Show(this, reason, this.Text);
				return false;
			}
			_controller.CycleTime = cycleTime;
			_controller.ControllerType = GetSelectedValue<ParameterDefinitions.PidController.ControllerType>(comboBoxControllerType);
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

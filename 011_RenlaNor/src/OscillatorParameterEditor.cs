using System.Windows.Forms;
using LorviTor;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the cycle time and the pulse width of an oscillator. The cycle time may not be shorter than the pulse width.
	/// </summary>
	public class OscillatorParameterEditor : ControllerParameterEditor<OscillatorParameterController>
	{
		private Label labelCycleTime;
		private NumericUpDown numericUpDownCycleTime;
		private Label labelPulseWidth;
		private NumericUpDown numericUpDownPulseWidth;

		public OscillatorParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelCycleTime = CreateRowLabel("labelCycleTime", "Cycle time:", 2);
			this.numericUpDownCycleTime = PlaceInRow(new NumericUpDown(), "numericUpDownCycleTime", 2, 100, 20, 1);
			this.labelPulseWidth = CreateRowLabel("labelPulseWidth", "Pulse width:", 3);
			this.numericUpDownPulseWidth = PlaceInRow(new NumericUpDown(), "numericUpDownPulseWidth", 3, 100, 20, 2);
			this.numericUpDownCycleTime.Maximum = new decimal(65535);
			this.numericUpDownPulseWidth.Maximum = new decimal(65535);
			this.Name = "OscillatorParameterEditor";
			this.Text = "Oscillator parameters";
			this.AddControls(134, this.numericUpDownPulseWidth, this.labelPulseWidth, this.numericUpDownCycleTime, this.labelCycleTime);
		}
		#endregion

		protected override OscillatorParameterController CreateController(IElement theElement)
		{
			return new OscillatorParameterController(theElement);
		}

		protected override void ShowParameters()
		{
			numericUpDownCycleTime.Value = _controller.CycleTime;
			numericUpDownPulseWidth.Value = _controller.PulseWidth;
		}

		protected override bool ReadParameters()
		{
			_controller.CycleTime = (ushort)numericUpDownCycleTime.Value;
			_controller.PulseWidth = (ushort)numericUpDownPulseWidth.Value;
			if (!_controller.CanCommitCycleTime)
			{
				MessageBox.Show(this, UserMessages.CycleTimePulseWidthMismatch, this.Text);
				return false;
			}
			return true;
		}

		protected override void Commit()
		{
			_controller.Commit();
		}
	}
}

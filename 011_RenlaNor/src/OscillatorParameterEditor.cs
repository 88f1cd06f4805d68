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
	/// Edits the name, the cycle time and the pulse width of an oscillator. The cycle time may not be shorter than the pulse width.
	/// </summary>
	public class OscillatorParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelCycleTime;
		private NumericUpDown numericUpDownCycleTime;
		private Label labelPulseWidth;
		private NumericUpDown numericUpDownPulseWidth;
		private Button buttonOk;
		private Button buttonCancel;
		private OscillatorParameterController _controller;

		public OscillatorParameterEditor()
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
			this.labelCycleTime = new Label();
			this.numericUpDownCycleTime = new NumericUpDown();
			this.labelPulseWidth = new Label();
			this.numericUpDownPulseWidth = new NumericUpDown();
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
			// labelCycleTime
			// 
			this.labelCycleTime.Location = new Point(12, 71);
			this.labelCycleTime.Name = "labelCycleTime";
			this.labelCycleTime.Size = new Size(130, 20);
			this.labelCycleTime.Text = "Cycle time:";
			// 
			// numericUpDownCycleTime
			// 
			this.numericUpDownCycleTime.Location = new Point(150, 68);
			this.numericUpDownCycleTime.Maximum = new decimal(65535);
			this.numericUpDownCycleTime.Name = "numericUpDownCycleTime";
			this.numericUpDownCycleTime.Size = new Size(100, 20);
			this.numericUpDownCycleTime.TabIndex = 1;
			// 
			// labelPulseWidth
			// 
			this.labelPulseWidth.Location = new Point(12, 99);
			this.labelPulseWidth.Name = "labelPulseWidth";
			this.labelPulseWidth.Size = new Size(130, 20);
			this.labelPulseWidth.Text = "Pulse width:";
			// 
			// numericUpDownPulseWidth
			// 
			this.numericUpDownPulseWidth.Location = new Point(150, 96);
			this.numericUpDownPulseWidth.Maximum = new decimal(65535);
			this.numericUpDownPulseWidth.Name = "numericUpDownPulseWidth";
			this.numericUpDownPulseWidth.Size = new Size(100, 20);
			this.numericUpDownPulseWidth.TabIndex = 2;
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(214, 134);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 20;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(295, 134);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// OscillatorParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 169);
			this.Controls.Add(this.numericUpDownPulseWidth);
			this.Controls.Add(this.labelPulseWidth);
			this.Controls.Add(this.numericUpDownCycleTime);
			this.Controls.Add(this.labelCycleTime);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OscillatorParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Oscillator parameters";
			this.Load += new EventHandler(this.OscillatorParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new OscillatorParameterController(theElement);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void OscillatorParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;
			labelCurrentNumber.Text = _controller.Number.ToString();
			numericUpDownCycleTime.Value = _controller.CycleTime;
			numericUpDownPulseWidth.Value = _controller.PulseWidth;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				_controller.CycleTime = (ushort)numericUpDownCycleTime.Value;
				_controller.PulseWidth = (ushort)numericUpDownPulseWidth.Value;
				if (!_controller.CanCommitCycleTime)
				{
					MessageBox.Show(this, UserMessages.CycleTimePulseWidthMismatch, this.Text);
					DialogResult = DialogResult.None;
					return;
				}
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
	}
}

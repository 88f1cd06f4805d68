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
	/// Edits the name, the data type, the controller type and the cycle time of a PID controller.
	/// </summary>
	public class PidControllerParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private Label labelControllerType;
		private ComboBox comboBoxControllerType;
		private Label labelCycleTime;
		private NumericUpDown numericUpDownCycleTime;
		private Button buttonOk;
		private Button buttonCancel;
		private PidControllerController _controller;

		public PidControllerParameterEditor()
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
			this.labelDataType = new Label();
			this.comboBoxDataType = new ComboBox();
			this.labelControllerType = new Label();
			this.comboBoxControllerType = new ComboBox();
			this.labelCycleTime = new Label();
			this.numericUpDownCycleTime = new NumericUpDown();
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
			// labelDataType
			// 
			this.labelDataType.Location = new Point(12, 71);
			this.labelDataType.Name = "labelDataType";
			this.labelDataType.Size = new Size(130, 20);
			this.labelDataType.Text = "Data type:";
			// 
			// comboBoxDataType
			// 
			this.comboBoxDataType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxDataType.Location = new Point(150, 68);
			this.comboBoxDataType.Name = "comboBoxDataType";
			this.comboBoxDataType.Size = new Size(220, 21);
			this.comboBoxDataType.TabIndex = 1;
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			// 
			// labelControllerType
			// 
			this.labelControllerType.Location = new Point(12, 99);
			this.labelControllerType.Name = "labelControllerType";
			this.labelControllerType.Size = new Size(130, 20);
			this.labelControllerType.Text = "Controller type:";
			// 
			// comboBoxControllerType
			// 
			this.comboBoxControllerType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxControllerType.Location = new Point(150, 96);
			this.comboBoxControllerType.Name = "comboBoxControllerType";
			this.comboBoxControllerType.Size = new Size(220, 21);
			this.comboBoxControllerType.TabIndex = 2;
			// 
			// labelCycleTime
			// 
			this.labelCycleTime.Location = new Point(12, 127);
			this.labelCycleTime.Name = "labelCycleTime";
			this.labelCycleTime.Size = new Size(130, 20);
			this.labelCycleTime.Text = "Cycle time [ms]:";
			// 
			// numericUpDownCycleTime
			// 
			this.numericUpDownCycleTime.Location = new Point(150, 124);
			this.numericUpDownCycleTime.Maximum = new decimal(86400000);
			this.numericUpDownCycleTime.Name = "numericUpDownCycleTime";
			this.numericUpDownCycleTime.Size = new Size(100, 20);
			this.numericUpDownCycleTime.TabIndex = 3;
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(214, 162);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 20;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(295, 162);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// PidControllerParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 197);
			this.Controls.Add(this.numericUpDownCycleTime);
			this.Controls.Add(this.labelCycleTime);
			this.Controls.Add(this.comboBoxControllerType);
			this.Controls.Add(this.labelControllerType);
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PidControllerParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "PID controller parameters";
			this.Load += new EventHandler(this.PidControllerParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new PidControllerController(theElement);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void PidControllerParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;
			labelCurrentNumber.Text = _controller.Number.ToString();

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
			comboBoxDataType.Enabled = _controller.IsDataTypeInChangeAllowed;

			comboBoxControllerType.Items.Clear();
			foreach (ParameterDefinitions.PidController.ControllerType type in Enum.GetValues(typeof(ParameterDefinitions.PidController.ControllerType)))
			{
				int index = comboBoxControllerType.Items.Add(new ControllerTypeComboBoxItem(type));
				if (_controller.ControllerType == type)
					comboBoxControllerType.SelectedIndex = index;
			}
			numericUpDownCycleTime.Value = (decimal)_controller.CycleTime.TotalMilliseconds;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				TimeSpan cycleTime = TimeSpan.FromMilliseconds((double)numericUpDownCycleTime.Value);
				string reason;
				if (!_controller.CanSetCycleTime(cycleTime, out reason))
				{
					MessageBox.Show(this, reason, this.Text);
					DialogResult = DialogResult.None;
					return;
				}
				_controller.CycleTime = cycleTime;
				_controller.ControllerType = (comboBoxControllerType.SelectedItem as ControllerTypeComboBoxItem).ControllerType;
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
		private class ControllerTypeComboBoxItem
		{
			private ParameterDefinitions.PidController.ControllerType _type;

			public ControllerTypeComboBoxItem(ParameterDefinitions.PidController.ControllerType type)
			{
				_type = type;
			}

			public ParameterDefinitions.PidController.ControllerType ControllerType
			{
				get { return _type; }
			}

			public override string ToString()
			{
				return ParameterDefinitions.PidController.GetLocalizedControllerTypeName(_type);
			}
		}
	}
}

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
	/// Edits the name, the data type and the selector inversion of a switch.
	/// </summary>
	public class SwitchParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private CheckBox checkBoxInvertSelector;
		private Button buttonOk;
		private Button buttonCancel;
		private SwitchParameterController _controller;

		public SwitchParameterEditor()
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
			this.checkBoxInvertSelector = new CheckBox();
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
			// checkBoxInvertSelector
			// 
			this.checkBoxInvertSelector.Location = new Point(150, 96);
			this.checkBoxInvertSelector.Name = "checkBoxInvertSelector";
			this.checkBoxInvertSelector.Size = new Size(220, 20);
			this.checkBoxInvertSelector.TabIndex = 2;
			this.checkBoxInvertSelector.Text = "Invert selector input";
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
			// SwitchParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 169);
			this.Controls.Add(this.checkBoxInvertSelector);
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
			this.Name = "SwitchParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Switch parameters";
			this.Load += new EventHandler(this.SwitchParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new SwitchParameterController(theElement);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void SwitchParameterEditor_Load(object sender, EventArgs e)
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
			comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;
			checkBoxInvertSelector.Checked = _controller.IsControlNegated();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				_controller.NegateControl(checkBoxInvertSelector.Checked);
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
	}
}

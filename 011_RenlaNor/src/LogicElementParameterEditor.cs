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
	/// Edits an AND, OR or XOR element: its name, its kind, the number of its inputs and the
	/// inversion of its inputs and its output. The controller may replace the element by one of
	/// another template when the kind or the input count changes.
	/// </summary>
	public class LogicElementParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelElementType;
		private ComboBox comboBoxElementType;
		private Label labelInputs;
		private CheckedListBox checkedListBoxInputs;
		private Button buttonAddInput;
		private Button buttonRemoveInput;
		private Button buttonRemoveUnlinkedInputs;
		private CheckBox checkBoxInvertOutput;
		private Button buttonOk;
		private Button buttonCancel;
		private LogicElementParameterController _controller;
		/// <summary>
		/// Set while the input list is filled, so that ItemCheck does not write back into the
		/// controller.
		/// </summary>
		private bool _fillingInputs;

		public LogicElementParameterEditor()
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
			this.labelElementType = new Label();
			this.comboBoxElementType = new ComboBox();
			this.labelInputs = new Label();
			this.checkedListBoxInputs = new CheckedListBox();
			this.buttonAddInput = new Button();
			this.buttonRemoveInput = new Button();
			this.buttonRemoveUnlinkedInputs = new Button();
			this.checkBoxInvertOutput = new CheckBox();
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
			// labelElementType
			// 
			this.labelElementType.Location = new Point(12, 71);
			this.labelElementType.Name = "labelElementType";
			this.labelElementType.Size = new Size(130, 20);
			this.labelElementType.Text = "Function:";
			// 
			// comboBoxElementType
			// 
			this.comboBoxElementType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxElementType.Location = new Point(150, 68);
			this.comboBoxElementType.Name = "comboBoxElementType";
			this.comboBoxElementType.Size = new Size(220, 21);
			this.comboBoxElementType.TabIndex = 1;
			// 
			// labelInputs
			// 
			this.labelInputs.Location = new Point(12, 99);
			this.labelInputs.Name = "labelInputs";
			this.labelInputs.Size = new Size(130, 20);
			this.labelInputs.Text = "Inverted inputs:";
			// 
			// checkedListBoxInputs
			// 
			this.checkedListBoxInputs.CheckOnClick = true;
			this.checkedListBoxInputs.Location = new Point(150, 96);
			this.checkedListBoxInputs.Name = "checkedListBoxInputs";
			this.checkedListBoxInputs.Size = new Size(220, 124);
			this.checkedListBoxInputs.TabIndex = 2;
			this.checkedListBoxInputs.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxInputs_ItemCheck);
			// 
			// buttonAddInput
			// 
			this.buttonAddInput.Location = new Point(12, 124);
			this.buttonAddInput.Name = "buttonAddInput";
			this.buttonAddInput.Size = new Size(130, 23);
			this.buttonAddInput.TabIndex = 3;
			this.buttonAddInput.Text = "Add input";
			this.buttonAddInput.Click += new EventHandler(this.buttonAddInput_Click);
			// 
			// buttonRemoveInput
			// 
			this.buttonRemoveInput.Location = new Point(12, 153);
			this.buttonRemoveInput.Name = "buttonRemoveInput";
			this.buttonRemoveInput.Size = new Size(130, 23);
			this.buttonRemoveInput.TabIndex = 4;
			this.buttonRemoveInput.Text = "Remove input";
			this.buttonRemoveInput.Click += new EventHandler(this.buttonRemoveInput_Click);
			// 
			// buttonRemoveUnlinkedInputs
			// 
			this.buttonRemoveUnlinkedInputs.Location = new Point(12, 182);
			this.buttonRemoveUnlinkedInputs.Name = "buttonRemoveUnlinkedInputs";
			this.buttonRemoveUnlinkedInputs.Size = new Size(130, 23);
			this.buttonRemoveUnlinkedInputs.TabIndex = 5;
			this.buttonRemoveUnlinkedInputs.Text = "Remove unlinked";
			this.buttonRemoveUnlinkedInputs.Click += new EventHandler(this.buttonRemoveUnlinkedInputs_Click);
			// 
			// checkBoxInvertOutput
			// 
			this.checkBoxInvertOutput.Location = new Point(150, 228);
			this.checkBoxInvertOutput.Name = "checkBoxInvertOutput";
			this.checkBoxInvertOutput.Size = new Size(220, 20);
			this.checkBoxInvertOutput.TabIndex = 6;
			this.checkBoxInvertOutput.Text = "Invert output";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(214, 258);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 20;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(295, 258);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// LogicElementParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 293);
			this.Controls.Add(this.checkBoxInvertOutput);
			this.Controls.Add(this.buttonRemoveUnlinkedInputs);
			this.Controls.Add(this.buttonRemoveInput);
			this.Controls.Add(this.buttonAddInput);
			this.Controls.Add(this.checkedListBoxInputs);
			this.Controls.Add(this.labelInputs);
			this.Controls.Add(this.comboBoxElementType);
			this.Controls.Add(this.labelElementType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogicElementParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Logic element parameters";
			this.Load += new EventHandler(this.LogicElementParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new LogicElementParameterController(theElement, layoutGraphic);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void LogicElementParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.GetName();
			labelCurrentNumber.Text = _controller.CurrentNumber.ToString();

			comboBoxElementType.Items.Clear();
			foreach (TemplateDefinitions.ElementTypes type in Enum.GetValues(typeof(TemplateDefinitions.ElementTypes)))
			{
				if (_controller.IsSupportedElementType(type))
				{
					int index = comboBoxElementType.Items.Add(new ElementTypeComboBoxItem(type));
					if (_controller.GetElementType() == type)
						comboBoxElementType.SelectedIndex = index;
				}
			}

			checkBoxInvertOutput.Checked = _controller.IsOutputNegated();
			checkBoxInvertOutput.Enabled = _controller.CanNegateOutput();
			FillInputs();
		}

		/// <summary>
		/// Lists the inputs in use as E1, E2, ...; a checked input is inverted, and linked inputs
		/// say so.
		/// </summary>
		private void FillInputs()
		{
			_fillingInputs = true;
			try
			{
				checkedListBoxInputs.Items.Clear();
				for (int i = 0; i < _controller.NumberOfUsedInputs; ++i)
				{
					string text = "E" + (i + 1).ToString();
					if (_controller.IsInputLinked(i))
						text += " (" + LogicElementParameterController.GetHumanReadableTextForLinkedInput() + ")";
					checkedListBoxInputs.Items.Add(text, _controller.IsInputNegated(i));
				}
			}
			finally
			{
				_fillingInputs = false;
			}
			buttonAddInput.Enabled = _controller.CanAddOneMoreInput();
		}

		/// <summary>
		/// Only linked inputs can be inverted; for the others the click is taken back.
		/// </summary>
		private void checkedListBoxInputs_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_fillingInputs)
				return;
			if (_controller.CanNegateInput(e.Index))
				_controller.NegateInput(e.Index, e.NewValue == CheckState.Checked);
			else
				e.NewValue = e.CurrentValue;
		}

		private void buttonAddInput_Click(object sender, EventArgs e)
		{
			if (_controller.CanAddOneMoreInput())
			{
				_controller.AddInput();
				FillInputs();
			}
		}

		/// <summary>
		/// Removes the selected input; linked inputs and the last input stay.
		/// </summary>
		private void buttonRemoveInput_Click(object sender, EventArgs e)
		{
			int index = checkedListBoxInputs.SelectedIndex;
			if (index >= 0 && _controller.CanDeleteInput(index))
			{
				_controller.RemoveInput(index);
				FillInputs();
			}
		}

		private void buttonRemoveUnlinkedInputs_Click(object sender, EventArgs e)
		{
			_controller.RemoveUnlinkedInPoints();
			FillInputs();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (textBoxName.Text != _controller.GetName())
			{
				if (!NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
				{
					MessageBox.Show(this, String.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
					// Proposes a unique variant of the rejected name and keeps the dialog open.
					textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
					textBoxName.Focus();
					DialogResult = DialogResult.None;
					return;
				}
				if (!_controller.CanSetName(textBoxName.Text))
				{
					MessageBox.Show(this, _controller.MessageTextNameCannotBeSet, this.Text);
					textBoxName.Focus();
					DialogResult = DialogResult.None;
					return;
				}
				_controller.SetElementName(textBoxName.Text);
			}
			_controller.ChangeElementType((comboBoxElementType.SelectedItem as ElementTypeComboBoxItem).ElementType);
			_controller.NegateOutput(checkBoxInvertOutput.Checked);
			_controller.CommitChanges();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// ToString supplies the text the combo box displays.
		/// </summary>
		private class ElementTypeComboBoxItem
		{
			private TemplateDefinitions.ElementTypes _type;

			public ElementTypeComboBoxItem(TemplateDefinitions.ElementTypes type)
			{
				_type = type;
			}

			public TemplateDefinitions.ElementTypes ElementType
			{
				get { return _type; }
			}

			public override string ToString()
			{
				return ParameterDefinitions.LogicElement.GetLogicElementTypeName(_type);
			}
		}
	}
}

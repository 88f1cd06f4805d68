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
	public class LogicElementParameterEditor : ParameterEditorForm
	{
		private Label labelElementType;
		private ComboBox comboBoxElementType;
		private Label labelInputs;
		private CheckedListBox checkedListBoxInputs;
		private Button buttonAddInput;
		private Button buttonRemoveInput;
		private Button buttonRemoveUnlinkedInputs;
		private CheckBox checkBoxInvertOutput;
		private LogicElementParameterController _controller;
		/// <summary>
		/// Set while the input list is filled, so that ItemCheck does not write back into the
		/// controller.
		/// </summary>
		private bool _fillingInputs;

		public LogicElementParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelElementType = CreateRowLabel("labelElementType", "Function:", 2);
			this.comboBoxElementType = CreateRowComboBox("comboBoxElementType", 2, 1);
			this.labelInputs = CreateRowLabel("labelInputs", "Inverted inputs:", 3);
			this.checkedListBoxInputs = new CheckedListBox();
			this.checkedListBoxInputs.CheckOnClick = true;
			PlaceInRow(this.checkedListBoxInputs, "checkedListBoxInputs", 3, 220, 124, 2);
			this.checkedListBoxInputs.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxInputs_ItemCheck);
			this.buttonAddInput = CreateInputButton("buttonAddInput", "Add input", 124, 3, this.buttonAddInput_Click);
			this.buttonRemoveInput = CreateInputButton("buttonRemoveInput", "Remove input", 153, 4, this.buttonRemoveInput_Click);
			this.buttonRemoveUnlinkedInputs = CreateInputButton("buttonRemoveUnlinkedInputs", "Remove unlinked", 182, 5, this.buttonRemoveUnlinkedInputs_Click);
			this.checkBoxInvertOutput = new CheckBox();
			this.checkBoxInvertOutput.Location = new Point(150, 228);
			this.checkBoxInvertOutput.Name = "checkBoxInvertOutput";
			this.checkBoxInvertOutput.Size = new Size(220, 20);
			this.checkBoxInvertOutput.TabIndex = 6;
			this.checkBoxInvertOutput.Text = "Invert output";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			this.Name = "LogicElementParameterEditor";
			this.Text = "Logic element parameters";
			this.AddControls(258, this.checkBoxInvertOutput, this.buttonRemoveUnlinkedInputs, this.buttonRemoveInput, this.buttonAddInput,
				this.checkedListBoxInputs, this.labelInputs, this.comboBoxElementType, this.labelElementType);
			this.Load += new EventHandler(this.LogicElementParameterEditor_Load);
		}

		/// <summary>
		/// A button of the input list, in the column of the labels.
		/// </summary>
		private static Button CreateInputButton(string name, string text, int top, int tabIndex, EventHandler click)
		{
			Button button = new Button();
			button.Location = new Point(12, top);
			button.Name = name;
			button.Size = new Size(130, 23);
			button.TabIndex = tabIndex;
			button.Text = text;
			button.Click += click;
			return button;
		}
		#endregion

		public override DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new LogicElementParameterController(theElement, layoutGraphic);
			return ShowDialog();
		}

		private void LogicElementParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.GetName();
			labelCurrentNumber.Text = _controller.CurrentNumber.ToString();
			FillValues(comboBoxElementType, _controller.GetElementType(), ParameterDefinitions.LogicElement.GetLogicElementTypeName,
				_controller.IsSupportedElementType);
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
					RejectName(_controller.LogicElement);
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
			_controller.ChangeElementType(GetSelectedValue<TemplateDefinitions.ElementTypes>(comboBoxElementType));
			_controller.NegateOutput(checkBoxInvertOutput.Checked);
			_controller.CommitChanges();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}

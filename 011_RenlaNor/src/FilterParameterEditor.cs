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
	/// Edits the name, the filter type, the data type and the range limits of a filter. Only the limits the filter type uses can be entered.
	/// </summary>
	public class FilterParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNumber;
		private Label labelCurrentNumber;
		private Label labelFilterType;
		private ComboBox comboBoxFilterType;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private Label labelLowRange;
		private TextBox textBoxLowRange;
		private Label labelHighRange;
		private TextBox textBoxHighRange;
		private Button buttonOk;
		private Button buttonCancel;
		private FilterParamaterController _controller;

		public FilterParameterEditor()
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
			this.labelFilterType = new Label();
			this.comboBoxFilterType = new ComboBox();
			this.labelDataType = new Label();
			this.comboBoxDataType = new ComboBox();
			this.labelLowRange = new Label();
			this.textBoxLowRange = new TextBox();
			this.labelHighRange = new Label();
			this.textBoxHighRange = new TextBox();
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
			// labelFilterType
			// 
			this.labelFilterType.Location = new Point(12, 71);
			this.labelFilterType.Name = "labelFilterType";
			this.labelFilterType.Size = new Size(130, 20);
			this.labelFilterType.Text = "Filter type:";
			// 
			// comboBoxFilterType
			// 
			this.comboBoxFilterType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxFilterType.Location = new Point(150, 68);
			this.comboBoxFilterType.Name = "comboBoxFilterType";
			this.comboBoxFilterType.Size = new Size(220, 21);
			this.comboBoxFilterType.TabIndex = 1;
			this.comboBoxFilterType.SelectedIndexChanged += new EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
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
			// labelLowRange
			// 
			this.labelLowRange.Location = new Point(12, 127);
			this.labelLowRange.Name = "labelLowRange";
			this.labelLowRange.Size = new Size(130, 20);
			this.labelLowRange.Text = "Lower limit:";
			// 
			// textBoxLowRange
			// 
			this.textBoxLowRange.Location = new Point(150, 124);
			this.textBoxLowRange.Name = "textBoxLowRange";
			this.textBoxLowRange.Size = new Size(100, 20);
			this.textBoxLowRange.TabIndex = 3;
			// 
			// labelHighRange
			// 
			this.labelHighRange.Location = new Point(12, 155);
			this.labelHighRange.Name = "labelHighRange";
			this.labelHighRange.Size = new Size(130, 20);
			this.labelHighRange.Text = "Upper limit:";
			// 
			// textBoxHighRange
			// 
			this.textBoxHighRange.Location = new Point(150, 152);
			this.textBoxHighRange.Name = "textBoxHighRange";
			this.textBoxHighRange.Size = new Size(100, 20);
			this.textBoxHighRange.TabIndex = 4;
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
			// FilterParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 225);
			this.Controls.Add(this.textBoxHighRange);
			this.Controls.Add(this.labelHighRange);
			this.Controls.Add(this.textBoxLowRange);
			this.Controls.Add(this.labelLowRange);
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.comboBoxFilterType);
			this.Controls.Add(this.labelFilterType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterParameterEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Filter parameters";
			this.Load += new EventHandler(this.FilterParameterEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = new FilterParamaterController(theElement);
			return ShowDialog();
		}

		public string Description
		{
			get { return Text; }
		}

		#endregion

		private void FilterParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;
			labelCurrentNumber.Text = _controller.Number.ToString();
			_controller.RangeInvalidated += new EventHandler(_controller_RangeInvalidated);
			comboBoxFilterType.Items.Clear();
			foreach (ParameterDefinitions.Filter.FilterTypes type in Enum.GetValues(typeof(ParameterDefinitions.Filter.FilterTypes)))
			{
				int index = comboBoxFilterType.Items.Add(new FilterTypeComboBoxItem(type));
				if (_controller.FilterType == type)
					comboBoxFilterType.SelectedIndex = index;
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
			ShowRanges();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				double lowRange, highRange;
				if (!ReadRange(textBoxLowRange, _controller.IsLowRangeAvailable, out lowRange) ||
					!ReadRange(textBoxHighRange, _controller.IsHighRangeAvailable, out highRange))
				{
					DialogResult = DialogResult.None;
					return;
				}
				if (_controller.IsLowRangeAvailable)
					_controller.LowRange = lowRange;
				if (_controller.IsHighRangeAvailable)
					_controller.HighRange = highRange;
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

		private void comboBoxFilterType_SelectedIndexChanged(object sender, EventArgs e)
		{
			_controller.FilterType = (comboBoxFilterType.SelectedItem as FilterTypeComboBoxItem).FilterType;
			ShowRanges();
		}

		private void _controller_RangeInvalidated(object sender, EventArgs e)
		{
			ShowRanges();
		}

		/// <summary>
		/// Shows both limits in XML number format, and enables only those the filter type uses.
		/// </summary>
		private void ShowRanges()
		{
			textBoxLowRange.Text = System.Xml.XmlConvert.ToString(_controller.LowRange);
			textBoxHighRange.Text = System.Xml.XmlConvert.ToString(_controller.HighRange);
			textBoxLowRange.Enabled = _controller.IsLowRangeAvailable;
			textBoxHighRange.Enabled = _controller.IsHighRangeAvailable;
		}

		/// <summary>
		/// A limit the filter type does not use is not read. A limit that is no number or that the
		/// controller refuses is reported, and false keeps the dialog open.
		/// </summary>
		private bool ReadRange(TextBox textBox, bool isAvailable, out double theValue)
		{
			theValue = 0;
			if (!isAvailable)
				return true;
			bool isValid;
			try
			{
				theValue = System.Xml.XmlConvert.ToDouble(textBox.Text);
				isValid = (textBox == textBoxLowRange) ? _controller.CanSetLowRange(theValue) : _controller.CanSetHighRange(theValue);
			}
			catch (FormatException)
			{
				isValid = false;
			}
			catch (OverflowException)
			{
				isValid = false;
			}
			if (!isValid)
			{
				MessageBox.Show(this, UserMessages.InvalidFloatingPointValue, this.Text);
				textBox.Focus();
			}
			return isValid;
		}

		/// <summary>
		/// ToString supplies the text the combo box displays.
		/// </summary>
		private class FilterTypeComboBoxItem
		{
			private ParameterDefinitions.Filter.FilterTypes _type;

			public FilterTypeComboBoxItem(ParameterDefinitions.Filter.FilterTypes type)
			{
				_type = type;
			}

			public ParameterDefinitions.Filter.FilterTypes FilterType
			{
				get { return _type; }
			}

			public override string ToString()
			{
				return ParameterDefinitions.Filter.GetFilterTypeName(_type);
			}
		}
	}
}

using System;
using System.Windows.Forms;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name, the filter type, the data type and the range limits of a filter. Only the limits the filter type uses can be entered.
	/// </summary>
	public class FilterParameterEditor : ControllerParameterEditor<FilterParamaterController>
	{
		private Label labelFilterType;
		private ComboBox comboBoxFilterType;
		private Label labelDataType;
		private ComboBox comboBoxDataType;
		private Label labelLowRange;
		private TextBox textBoxLowRange;
		private Label labelHighRange;
		private TextBox textBoxHighRange;

		public FilterParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFilterType = CreateRowLabel("labelFilterType", "Filter type:", 2);
			this.comboBoxFilterType = CreateRowComboBox("comboBoxFilterType", 2, 1);
			this.labelDataType = CreateRowLabel("labelDataType", "Data type:", 3);
			this.comboBoxDataType = CreateRowComboBox("comboBoxDataType", 3, 2);
			this.labelLowRange = CreateRowLabel("labelLowRange", "Lower limit:", 4);
			this.textBoxLowRange = PlaceInRow(new TextBox(), "textBoxLowRange", 4, 100, 20, 3);
			this.labelHighRange = CreateRowLabel("labelHighRange", "Upper limit:", 5);
			this.textBoxHighRange = PlaceInRow(new TextBox(), "textBoxHighRange", 5, 100, 20, 4);
			this.comboBoxFilterType.SelectedIndexChanged += new EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			this.Name = "FilterParameterEditor";
			this.Text = "Filter parameters";
			this.AddControls(190, this.textBoxHighRange, this.labelHighRange, this.textBoxLowRange, this.labelLowRange,
				this.comboBoxDataType, this.labelDataType, this.comboBoxFilterType, this.labelFilterType);
		}
		#endregion

		protected override FilterParamaterController CreateController(IElement theElement)
		{
			return new FilterParamaterController(theElement);
		}

		protected override void ShowParameters()
		{
			_controller.RangeInvalidated += new EventHandler(_controller_RangeInvalidated);
			FillValues(comboBoxFilterType, _controller.FilterType, ParameterDefinitions.Filter.GetFilterTypeName);
			FillDataTypes(comboBoxDataType, _controller.DataType, _controller.CanSetDataType, _controller.IsDataTypeChangeAllowed);
			ShowRanges();
		}

		protected override bool ReadParameters()
		{
			double lowRange, highRange;
			if (!ReadRange(textBoxLowRange, _controller.IsLowRangeAvailable, out lowRange) ||
				!ReadRange(textBoxHighRange, _controller.IsHighRangeAvailable, out highRange))
				return false;
			if (_controller.IsLowRangeAvailable)
				_controller.LowRange = lowRange;
			if (_controller.IsHighRangeAvailable)
				_controller.HighRange = highRange;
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

		private void comboBoxFilterType_SelectedIndexChanged(object sender, EventArgs e)
		{
			_controller.FilterType = GetSelectedValue<ParameterDefinitions.Filter.FilterTypes>(comboBoxFilterType);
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
	}
}

using System;
using System.Windows.Forms;
using LorviTor;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name and the data type of a minimum/maximum finder.
	/// </summary>
	public class MinMaxFinderParameterEditor : ControllerParameterEditor<MinMaxFinderParameterController>
	{
		private Label labelDataType;
		private ComboBox comboBoxDataType;

		public MinMaxFinderParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelDataType = CreateRowLabel("labelDataType", "Data type:", 2);
			this.comboBoxDataType = CreateRowComboBox("comboBoxDataType", 2, 1);
			this.comboBoxDataType.SelectedIndexChanged += new EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			this.Name = "MinMaxFinderParameterEditor";
			this.Text = "Minimum/maximum finder parameters";
			this.AddControls(106, this.comboBoxDataType, this.labelDataType);
		}
		#endregion

		protected override MinMaxFinderParameterController CreateController(IElement theElement)
		{
			return new MinMaxFinderParameterController(theElement);
		}

		protected override void ShowParameters()
		{
			FillDataTypes(comboBoxDataType, _controller.DataType, _controller.CanSetDataType, _controller.IsDataTypeChangeAllowed);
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

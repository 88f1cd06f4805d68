using System.Windows.Forms;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name and the default behaviour (locked or unlocked) of an activator.
	/// </summary>
	public class ActivatorParameterEditor : ControllerParameterEditor<ActivatorParameterController>
	{
		private Label labelDefaultBehaviour;
		private ComboBox comboBoxDefaultBehaviour;

		public ActivatorParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelDefaultBehaviour = CreateRowLabel("labelDefaultBehaviour", "Default behaviour:", 2);
			this.comboBoxDefaultBehaviour = CreateRowComboBox("comboBoxDefaultBehaviour", 2, 1);
			this.Name = "ActivatorParameterEditor";
			this.Text = "Activator parameters";
			this.AddControls(106, this.comboBoxDefaultBehaviour, this.labelDefaultBehaviour);
		}
		#endregion

		protected override ActivatorParameterController CreateController(IElement theElement)
		{
			return new ActivatorParameterController(theElement);
		}

		protected override void ShowParameters()
		{
			comboBoxDefaultBehaviour.Items.Clear();
			// Index 0 stands for false and index 1 for true.
			comboBoxDefaultBehaviour.Items.Add(ParameterDefinitions.Activator.GetDefaultBehaviour(false));
			comboBoxDefaultBehaviour.Items.Add(ParameterDefinitions.Activator.GetDefaultBehaviour(true));
			comboBoxDefaultBehaviour.SelectedIndex = _controller.DefaultBehaviour ? 1 : 0;
		}

		protected override bool ReadParameters()
		{
			_controller.DefaultBehaviour = comboBoxDefaultBehaviour.SelectedIndex == 1;
			return true;
		}

		protected override void Commit()
		{
			_controller.Commit();
		}
	}
}

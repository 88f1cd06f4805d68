using LorviTor;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name of an element without parameters, such as the inverter.
	/// </summary>
	public class ElementWithoutParameterEditor : ControllerParameterEditor<ParameterControllerBase>
	{
		public ElementWithoutParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.Name = "ElementWithoutParameterEditor";
			this.Text = "Element parameters";
			this.AddControls(78);
		}
		#endregion

		protected override ParameterControllerBase CreateController(IElement theElement)
		{
			return new ParameterControllerBase(theElement);
		}
	}
}

using System.Windows.Forms;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Edits the name and the displayed text of a text element.
	/// </summary>
	public class TextElementParameterEditor : ControllerParameterEditor<ParameterControllerBase>
	{
		private Label labelText;
		private TextBox textBoxText;

		public TextElementParameterEditor()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelText = CreateRowLabel("labelText", "Text:", 2);
			this.textBoxText = PlaceInRow(new TextBox(), "textBoxText", 2, 220, 80, 1);
			this.textBoxText.Multiline = true;
			this.textBoxText.ScrollBars = ScrollBars.Vertical;
			this.Name = "TextElementParameterEditor";
			this.Text = "Text parameters";
			this.AddControls(166, this.textBoxText, this.labelText);
		}
		#endregion

		protected override ParameterControllerBase CreateController(IElement theElement)
		{
			return new ParameterControllerBase(theElement);
		}

		protected override void ShowParameters()
		{
			textBoxText.Text = LogicElement.GetParameter(ParameterDefinitions.TextElement.ParameterTextName).Value;
		}

		protected override void Commit()
		{
			CommitText();
			_controller.CommitName();
		}

		private IElement LogicElement
		{
			get { return _controller.LogicElement; }
		}

		/// <summary>
		/// Writes the text through a set-parameter command, so the change can be undone; an unchanged
		/// text creates no command.
		/// </summary>
		private void CommitText()
		{
			IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.TextElement.ParameterTextName);
			if (parameter.Value != textBoxText.Text)
			{
				IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter, textBoxText.Text);
				ComandResult result = setCommand.Validate();
				if (result.Result != ComandResult.ResultEnum.ok)
					throw new ComandResultException(result);
				setCommand.Do();
			}
		}
	}
}

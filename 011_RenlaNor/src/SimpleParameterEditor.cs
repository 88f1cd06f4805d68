namespace RenlaNor
{
	/// <summary>
	/// Edits the name of an element that has no further parameters, such as the RS flip-flop: the
	/// editor of ElementWithoutParameterEditor, whose description takes the localized element type
	/// as argument {0}.
	/// </summary>
	public class SimpleParameterEditor : ElementWithoutParameterEditor
	{
		public SimpleParameterEditor()
		{
			this.Name = "SimpleParameterEditor";
			this.Text = "Parameters of {0}";
		}
	}
}

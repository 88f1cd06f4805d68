using System;
using System.Windows.Forms;
using SELDATRO.Editor;
using LorviTor;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// An editor whose controller keeps the element's name and number: each showing makes a new
	/// controller, Load shows the name and number before the editor's own parameters, and OK takes
	/// the name only when no other element has it, then lets the editor read and commit the rest.
	/// </summary>
	public abstract class ControllerParameterEditor<TController> : ParameterEditorForm where TController : ParameterControllerBase
	{
		protected TController _controller;

		protected ControllerParameterEditor()
		{
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			this.Load += new EventHandler(this.ControllerParameterEditor_Load);
		}

		public override DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
			// Load reads the controller, so it has to exist before ShowDialog is called.
			_controller = CreateController(theElement);
			return ShowDialog();
		}

		protected abstract TController CreateController(IElement theElement);

		/// <summary>
		/// Shows the editor's own parameters; Load calls it after showing the name and number.
		/// </summary>
		protected virtual void ShowParameters()
		{
		}

		/// <summary>
		/// Hands the editor's own parameters to the controller before the name. A value it refuses
		/// is reported here, and false keeps the dialog open.
		/// </summary>
		protected virtual bool ReadParameters()
		{
			return true;
		}

		/// <summary>
		/// Writes the changes back to the element; an editor of the name alone commits the name.
		/// </summary>
		protected virtual void Commit()
		{
			_controller.CommitName();
		}

		private void ControllerParameterEditor_Load(object sender, EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;
			labelCurrentNumber.Text = _controller.Number.ToString();
			ShowParameters();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				if (!ReadParameters())
				{
					DialogResult = DialogResult.None;
					return;
				}
				_controller.Name = textBoxName.Text;
				Commit();
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				RejectName(_controller.LogicElement);
			}
		}
	}
}

using SELDATRO.Editor.Interfaces;
using System.Windows.Forms;

namespace SELDATRO.Editor.Commands
{
	/// <summary>
	/// This class is a specialized version of ICommand.
	/// It is ought to support modal confirmation dialogs for commands which
	/// might have serious results like deleting all components.
	/// </summary>
	public class UserConfirmedCommand : ICommand
	{
		private ICommand _impl = null;
		private string _caption = null;
		private string _question = null;

 
		/// <summary>
		/// Initializes the confirmed command.
		/// </summary>
		/// <param name="actualCommand">the command to be modally confirmed by a user MessageBox</param>
		/// <param name="caption">the modal caption text</param>
		/// <param name="question">the modal question text</param>
		public UserConfirmedCommand(ICommand actualCommand, string caption, string question)
		{
			_impl = actualCommand;
            _caption = caption;
			_question = question;
		}



		#region ICommand Members

		/// <summary>
		/// Executes the command when the modal confirmation was positive.
		/// </summary>
		/// <returns>true if the operation was executed, otherwise false.</returns>
		public bool Execute()
		{
			DialogResult userConfirmed = MessageBox.Show(_question, _caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			if(userConfirmed == DialogResult.Yes)
			{
				_impl.Execute();
				return true;
			}
			return false;
		}


		#endregion
	}
}

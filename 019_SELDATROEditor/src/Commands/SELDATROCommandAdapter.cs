namespace SELDATRO.Editor.Commands
{
	/// <summary>
	/// Adapts a logic command to the editor's command interface.
	/// </summary>
	public class SELDATROCommandAdapter : SELDATRO.Editor.Interfaces.ICommand
	{
		public SELDATROCommandAdapter(LorviTor.IComand actualCommand)
		{
			_impl = actualCommand;
		}

		/// <summary>
		/// Always reports success, since the wrapped Do call returns nothing to check.
		/// </summary>
		public bool Execute()
		{
			_impl.Do();
			return true;
		}

		private LorviTor.IComand _impl;
	}
}

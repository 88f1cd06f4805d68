namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks for the name of a project, of the server it runs on and of its first page. OK is
	/// enabled once all three are given.
	/// </summary>
	public class InputProjectServerPageName : InputProjectAndPageName
	{
		public InputProjectServerPageName()
			: base(true)
		{
		}

		public string ServerName
		{
			get { return txtServerName.Text.Trim(); }
		}
	}
}

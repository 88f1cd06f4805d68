using Sydefen.Editors;
using Sydefen.Editors.CYTEZA;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZA
{
	public class CYTEZADataPointPlayerComponentEditorInfos
	{
		/// <summary>
		/// The key must match the player component's "CYTEZADataPointPlayerData" description for the
		/// custom editor to be used.
		/// </summary>
		public static void InitPropertyEditorInfos()
		{
			EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZADataPointPlayerComponent.CYTEZADataPointPlayerData", typeof(CYTEZADataPointPlayerDataEditorDescriptor));
		}
	}
}
